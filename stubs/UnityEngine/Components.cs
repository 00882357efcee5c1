// Stand-in for the game engine (not the engine itself): physics, rendering and audio are not simulated;
// these components and assets keep their values so the game's scripts run.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;
	}
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(builtIn, layerName); }
	}

	public static class Physics
	{
		/// <summary>
		/// Always false with a default hit, where the engine casts against the scene's colliders.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always gives a new shader of that name, where the engine gives null for one it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Texture : Object
	{
		public int width { get; set; } = 1;
		public int height { get; set; } = 1;
	}
	public class Texture2D : Texture
	{
		Color[] pixels = new Color[1];
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public void Apply() { }
		/// <summary>
		/// Gives an empty array, not PNG bytes as in the engine.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
	}
	public static class ScreenCapture
	{
		public static Texture2D CaptureScreenshotAsTexture() { return new Texture2D(Screen.width, Screen.height) { name = "Screenshot" }; }
	}
	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture ? texture.name : "" }; }
	}
	public class Material : Object
	{
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
		public Texture mainTexture { get; set; }
		public Shader shader { get; set; }
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; name = source.name; }
		public void SetColor(string propertyName, Color c) { if (propertyName == "_Color") color = c; }
		/// <summary>
		/// Returns the main color whatever name is passed, where the engine gives the named
		/// property's value.
		/// </summary>
		public Color GetColor(string propertyName) { return color; }
		public void SetTexture(string propertyName, Texture texture) { if (propertyName == "_MainTex") mainTexture = texture; }
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[] { new Material() };
		bool instanced;
		public bool enabled { get; set; } = true;
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		public Material sharedMaterial { get { return shared.FirstOrDefault(); } set { shared = new[] { value }; instanced = false; } }
		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); instanced = false; } }
		// As in the engine, reading material(s) gives this renderer its own copies, named " (Instance)".
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					shared = shared.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
					instanced = true;
				}
				return (Material[])shared.Clone();
			}
			set { shared = (Material[])value.Clone(); instanced = true; }
		}
		public Material material { get { return materials.FirstOrDefault(); } set { materials = new[] { value }; } }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	}
	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public void Clear() { }
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { GameObject g = GameObject.FindGameObjectWithTag("MainCamera"); return g ? g.GetComponent<Camera>() : null; } }
		public float nearClipPlane { get; set; } = 0.3f;
		// No rendering: conversions pass screen and world coordinates through unchanged.
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
		public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
		public Vector3 ViewportToWorldPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(p, new Vector3(0f, 0f, 1f)); }
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Always 0, where the engine gives the clip's duration.
		/// </summary>
		public float length { get { return 0f; } }
		public bool LoadAudioData() { return true; }
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop or Pause, since nothing plays; in the engine it turns
		/// false when a clip that does not loop ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { StandIn.OneShots.Add(new System.Collections.Generic.KeyValuePair<AudioSource, AudioClip>(this, clip)); StandIn.OneShotVolumes.Add(volumeScale); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
	}
}
