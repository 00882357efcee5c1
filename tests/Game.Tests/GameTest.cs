using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host example does: the stand-in is reset, the prefs go to a file of the test's
/// own, and the scene is built by the example's loader.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "snake-test-" + Guid.NewGuid().ToString("N") + ".prefs");
	protected GameController gc;

	protected GameTest()
	{
		StandIn.Reset();
		StandIn.Quiet = true;
		StandIn.PrefsPath = prefsFile;
		SceneLoader.Register();
		Start();
	}

	protected void Start()
	{
		StandIn.LoadScene(SceneLoader.SceneName);
		gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}

	protected void ToMainMenu() { Assert.True(RunUntil(() => gc.GetState() == GameController.GameState.mainMenu)); }

	protected static T Find<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }

	protected static void Frames(int n) { for (int i = 0; i < n; i++) StandIn.Step(); }

	protected static bool RunUntil(Func<bool> done, float seconds = 20f)
	{
		for (float t = 0; t < seconds; t += 1f / 60f)
		{
			if (done()) return true;
			StandIn.Step();
		}
		return done();
	}

	protected static string[] Errors() { return StandIn.Log.Where(l => l.StartsWith("Exception") || l.StartsWith("Error")).ToArray(); }

	public void Dispose()
	{
		StandIn.Reset();
		File.Delete(prefsFile);
	}
}
