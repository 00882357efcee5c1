// Stand-in for the game engine's UI (not the engine itself): rectangle transform and canvas value holders for the game's scripts.
namespace UnityEngine
{
	/// <summary>
	/// A Transform with a size and a pivot. Anchors are taken as meeting at one point, so the
	/// size is sizeDelta and rect is that size placed around the pivot.
	/// </summary>
	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		[SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);
		[SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

		/// <summary>For example a 200 x 50 size with the pivot in the middle gives (-100, -25, 200, 50).</summary>
		public Rect rect
		{
			get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); }
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal) m_SizeDelta.x = size;
			else m_SizeDelta.y = size;
		}
	}

	/// <summary>Marks the root of a UI tree; nothing is drawn.</summary>
	public class Canvas : Behaviour
	{
	}

	/// <summary>Holds the colour that fades multiply the graphic with; white unless set.</summary>
	public class CanvasRenderer : Component
	{
		[SerializeField] Color m_Color = Color.white;

		public Color GetColor() { return m_Color; }
		public void SetColor(Color color) { m_Color = color; }
	}
}
