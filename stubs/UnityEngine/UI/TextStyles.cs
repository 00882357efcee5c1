// Stand-in for the game engine's text settings (not the engine itself): fonts, styles and a rough text measure for the game's scripts.
using System;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight,
		MiddleLeft, MiddleCenter, MiddleRight,
		LowerLeft, LowerCenter, LowerRight
	}

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	/// <summary>A font asset; Resources hands out a blank one named after its path.</summary>
	public class Font : Object
	{
		Material fontMaterial;

		public Font() { }
		public Font(string name) { this.name = name; }

		/// <summary>The font's own material, made when first asked for.</summary>
		public Material material
		{
			get { if (fontMaterial == null) fontMaterial = new Material { name = name + " Material" }; return fontMaterial; }
			set { fontMaterial = value; }
		}
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;

		/// <summary>
		/// A rough measure, as no font is loaded: a line is 1.2 font sizes high and a character
		/// half a font size wide (size 13 when fontSize is 0). With wordWrap each line of the text
		/// takes as many rows as its width needs: 40 characters at size 20 in 200 wide take 2 rows,
		/// so 48 high.
		/// </summary>
		public float CalcHeight(GUIContent content, float width)
		{
			float size = fontSize > 0 ? fontSize : 13f;
			string text = content == null || content.text == null ? "" : content.text;
			float charWidth = size * 0.5f;
			int rows = 0;
			foreach (string line in text.Split('\n'))
			{
				int lineRows = 1;
				if (wordWrap && width > 0f) lineRows = Math.Max(1, (int)Math.Ceiling(line.Length * charWidth / width));
				rows += lineRows;
			}
			return rows * size * 1.2f;
		}
	}
}
