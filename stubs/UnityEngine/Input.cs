// Stand-in for the game engine (not the engine itself): time, input and screen, set by the host and the tests
// through StandIn.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }
		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			frameCount++;
		}
		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public enum KeyCode
	{
		None = 0, Escape = 27, Semicolon = 59, Alpha1 = 49, Alpha2, Alpha3, Alpha4, J = 106, K, L,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
		JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
		JoystickButton18, JoystickButton19
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public float pressure, maximumPossiblePressure;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly bool[] mouse = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		internal static Touch[] touches = new Touch[0];
		internal static string[] joysticks = new string[0];

		public static Vector3 mousePosition { get; internal set; }
		public static bool touchPressureSupported { get; internal set; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		/// <summary>
		/// An axis that is not set up gives 0 here instead of throwing as in the engine, and
		/// nothing is smoothed, so GetAxis and GetAxisRaw give the same value.
		/// </summary>
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool GetMouseButton(int button) { return mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
		public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
		}
		internal static void Reset()
		{
			EndFrame();
			held.Clear();
			axes.Clear();
			for (int i = 0; i < 3; i++) mouse[i] = false;
			touches = new Touch[0];
			joysticks = new string[0];
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		/// <summary>
		/// The size changes at once and fullscreen is ignored, where the engine applies the change
		/// when the current frame ends.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen, int preferredRefreshRate = 0) { width = w; height = h; }
	}
}
