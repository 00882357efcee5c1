using UnityEngine;
using UnityEngine.UI;

public class autoscroll : MonoBehaviour {

		private UnityEngine.UI.ScrollRect sRect;
		private float textHeight,normalisedScrollSpeed;
		public float scrollSpeed = 0.01f;      // Adjust this as you want.
		private float yScrollPosition = 1.0f;  // Global variable to count the current Y scroll position.
		private UnityEngine.UI.Text[] textchild = new UnityEngine.UI.Text[2];
	private UnityEngine.UI.Image image;

		/// <summary>
		/// Measures the first Text child wrapped to the Image width, sizes the text to fit, and
		/// derives a speed from the distance left to scroll. For example, 2000 high in a 500 panel
		/// gives 1500 / 50000 * 0.01 = 0.0003 per second.
		/// </summary>
		void Start () {
			sRect = this.GetComponent<ScrollRect>();
			textchild = GetComponentsInChildren<Text> ();
			image = GetComponent<Image>();

			Rect rect = image.rectTransform.rect;

			var textContent = new GUIContent ( textchild[0].text );
			var textStyle = new GUIStyle();

			// Define text setting as you do with UI Text.
			textStyle.font      = textchild[0].font;
			textStyle.fontSize  = textchild[0].fontSize;
			textStyle.fontStyle = textchild[0].fontStyle;
			textStyle.alignment = textchild[0].alignment; 
			textStyle.wordWrap  = true;

			float width = rect.width ;
			float height = rect.height ;

			textHeight = textStyle.CalcHeight(textContent , width);

			textchild [0].rectTransform.sizeDelta = new Vector2 (0,textHeight);

			textHeight -= height; //subtract out the inital height since we're expecting to scroll this
			normalisedScrollSpeed = textHeight / 50000.0f;
			normalisedScrollSpeed *= scrollSpeed;
		}

	void Update () {
			yScrollPosition -= normalisedScrollSpeed * Time.deltaTime;    // Scroll using time

			// Position 1 is the top, and scrolling stops at 0. Only that bound is held, so text
			// shorter than the panel gives a negative speed and moves the position above 1.
			if (yScrollPosition < 0.0f) {
				yScrollPosition = 0.0f;
			}

			sRect.normalizedPosition = new Vector2 (0.0f, yScrollPosition);  // Apply value to your scrollbar through the new normalizedPosition.
		}
}
