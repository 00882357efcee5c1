// Stand-in for the game engine's UI (not the engine itself): value holders for the game's scripts; nothing is drawn.
using System;

namespace UnityEngine.UI
{
	/// <summary>Base of everything drawn on a canvas: a colour, a material and the rectangle it fills.</summary>
	public abstract class Graphic : MonoBehaviour
	{
		static Material defaultMaterial;

		[SerializeField] Color m_Color = Color.white;
		[SerializeField] Material m_Material;

		public Color color { get { return m_Color; } set { m_Color = value; } }

		/// <summary>
		/// With no material of its own every graphic reports one shared default material, so a
		/// change made through it shows on all of them, as in the engine.
		/// </summary>
		public Material material
		{
			get
			{
				if (m_Material != null) return m_Material;
				if (defaultMaterial == null) defaultMaterial = new Material { name = "Default UI Material" };
				return defaultMaterial;
			}
			set { m_Material = value; }
		}

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		[SerializeField] Font m_Font;
		[SerializeField] int m_FontSize = 14;
		[SerializeField] FontStyle m_FontStyle = FontStyle.Normal;
		[SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;

		/// <summary>Never null: setting null stores an empty string.</summary>
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get { return m_Font; } set { m_Font = value; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
		public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
	}

	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite m_Sprite;
		[NonSerialized] Sprite m_OverrideSprite;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

		/// <summary>Shown instead of sprite while set; reading it gives the sprite shown.</summary>
		public Sprite overrideSprite
		{
			get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
			set { m_OverrideSprite = value; }
		}
	}
}
