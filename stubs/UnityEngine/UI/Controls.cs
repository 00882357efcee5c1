// Stand-in for the game engine's UI (not the engine itself): value holders for the game's scripts; nothing is drawn or clicked by it.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>Base of the controls; image is the graphic that shows the control's state.</summary>
	public class Selectable : MonoBehaviour
	{
		[SerializeField] Image m_Image;

		/// <summary>With none set, the Image on the same object, which is what the editor picks.</summary>
		public Image image
		{
			get { return m_Image != null ? m_Image : GetComponent<Image>(); }
			set { m_Image = value; }
		}
	}

	public class Button : Selectable
	{
		// Not serialized: a copy made by Instantiate starts with no listeners of its own.
		readonly UnityEvent clicked = new UnityEvent();

		/// <summary>A click is onClick.Invoke(); the host or a test calls it where a tap would land.</summary>
		public UnityEvent onClick { get { return clicked; } }
	}

	/// <summary>Holds the value it is given; the range is not applied. A change of value is sent to onValueChanged.</summary>
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_Value;
		// Not serialized: a copy made by Instantiate starts with no listeners of its own.
		readonly SliderEvent changed = new SliderEvent();

		public SliderEvent onValueChanged { get { return changed; } }
		public float value { get { return m_Value; } set { if (m_Value == value) return; m_Value = value; changed.Invoke(value); } }
	}

	/// <summary>Holds the scroll position, (0, 0) bottom left to (1, 1) top right; nothing moves.</summary>
	public class ScrollRect : MonoBehaviour
	{
		[SerializeField] Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

		public Vector2 normalizedPosition { get { return m_NormalizedPosition; } set { m_NormalizedPosition = value; } }
	}

	/// <summary>Holds the factor that canvas units are multiplied by to give screen pixels.</summary>
	public class CanvasScaler : MonoBehaviour
	{
		[SerializeField] float m_ScaleFactor = 1f;

		public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = value; } }
	}
}
