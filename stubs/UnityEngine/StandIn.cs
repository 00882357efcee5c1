// The stand-in's own entry for the host and the tests (not an engine member): registers scene loaders, runs
// frames, feeds input and the screen, and resets the stand-in between tests.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class StandIn
	{
		/// <summary>Every line logged through Debug since the last Reset.</summary>
		public static readonly List<string> Log = new List<string>();
		public static bool Quiet { get; set; }
		/// <summary>Every AudioSource.PlayOneShot since the last Reset (source and clip), as audio is not played.</summary>
		public static readonly List<KeyValuePair<AudioSource, AudioClip>> OneShots = new List<KeyValuePair<AudioSource, AudioClip>>();
		/// <summary>The volume scale of each of OneShots, in the same order.</summary>
		public static readonly List<float> OneShotVolumes = new List<float>();

		internal static void Write(string prefix, object message)
		{
			string line = prefix + message;
			Log.Add(line);
			if (!Quiet) Console.WriteLine(line);
		}

		public static void RegisterScene(string name, Action loader) { Engine.scenes[name] = loader; }
		public static void LoadScene(string name) { Engine.LoadScene(name); }
		public static void Step(float deltaTime = 1f / 60f) { Engine.Step(deltaTime); }
		public static void Run(float seconds, float deltaTime = 1f / 60f)
		{
			for (float t = 0f; t < seconds; t += deltaTime) Engine.Step(deltaTime);
		}

		/// <summary>Destroys every object, clears time and input (the screen back to 1280 x 720), and reads the player prefs again from their file.</summary>
		public static void Reset()
		{
			Engine.Reset();
			Log.Clear();
			OneShots.Clear();
			SetScreen(1280, 720);
			OneShotVolumes.Clear();
			Social.player = new SocialPlatforms.LocalPlayer();
			Application.quitRequested = false;
		}
		public static string PrefsPath { get { return PlayerPrefs.path; } set { PlayerPrefs.path = value; PlayerPrefs.Reload(); } }

		public static void PressKey(KeyCode key) { if (Input.held.Add(key)) Input.down.Add(key); }
		public static void ReleaseKey(KeyCode key) { if (Input.held.Remove(key)) Input.up.Add(key); }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void SetMouse(Vector3 position) { Input.mousePosition = position; }
		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed && !Input.mouse[button]) Input.mouseDown[button] = true;
			if (!pressed && Input.mouse[button]) Input.mouseUp[button] = true;
			Input.mouse[button] = pressed;
		}
		public static void SetTouches(params Touch[] touches) { Input.touches = touches; }
		public static void SetTouchPressureSupported(bool supported) { Input.touchPressureSupported = supported; }
		public static void SetJoystickNames(params string[] names) { Input.joysticks = names; }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
	}
}
