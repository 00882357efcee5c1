using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QualityTests : GameTest
{
	/// <summary>
	/// Looked up afresh each time: the first QualityController2 anywhere under the object tagged
	/// "Persistant".
	/// </summary>
	QualityController2 Quality { get { return GameObject.FindWithTag("Persistant").GetComponentInChildren<QualityController2>(); } }

	// Frames at the given frame rate until done, for at most the given seconds.
	static bool RunAt(int fps, Func<bool> done, float seconds = 25f)
	{
		// The condition is checked before every step and each step is 1/fps seconds long, so at 20
		// fps with the default 25 s the loop takes at most 500 steps.
		for (float t = 0; t < seconds && !done(); t += 1f / fps) StandIn.Step(1f / fps);
		// Checked once more, so a condition met on the very last step still counts.
		return done();
	}

	[Fact]
	public void LowFrameRateInPlayStepsTheQualityDownAndAHighOneStepsItBackUpWithTheFpsShown()
	{
		PlaySquare();
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		// At 20 frames a second the level falls from 2 to 1 well within the 25 s budget.
		Assert.True(RunAt(20, () => Quality.qualityLevel == 1));
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		// The step down is also saved, so a later start begins at level 1.
		Assert.Equal(1, PlayerPrefs.GetInt("QualityController-Mode4"));
		Text fps = gc.debugInfoGUI.transform.Find("FPS").GetComponent<Text>();
		Assert.Equal(string.Format("{0:F2} FPS", 24f), fps.text);
		Assert.Equal(Color.yellow, fps.color);

		// Back at 60 frames a second the controller climbs again to level 2.
		Assert.True(RunAt(60, () => Quality.qualityLevel == 2));
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Empty(Errors());
	}

	[Fact]
	public void AtTheLowestQualityALowFrameRateSwapsTheListedMaterialsForCheaperOnes()
	{
		// Saved before the fresh start below, so the controller begins at the lowest level, 0,
		// where material changes apply.
		PlayerPrefs.SetInt("QualityController-Mode4", 0);
		PlayerPrefs.Save();
		// Reset, the prefs path and Start stand for a new launch that reads the prefs just saved.
		StandIn.Reset();
		StandIn.PrefsPath = prefsFile;
		Start();
		// One changer: CheqFloor becomes CheqFloor-Cheap while the rate is under 30.
		Quality.materialChanges = new[] { new QualityController2.MaterialChanger {
			materialToFind = new Material { name = "CheqFloor" }, materialToChangeTo = new Material { name = "CheqFloor-Cheap" }, frameRateLowerThan = 30 } };
		// The floor sits under the Square's PlayArea, where the changer looks for the material.
		GameObject floor = new GameObject("Floor");
		floor.transform.SetParent(gc.levelsParentGO.transform.Find("01-TheSquare/PlayArea"), false);
		floor.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "CheqFloor" };

		PlaySquare();
		Assert.Equal("CheqFloor", floor.GetComponent<MeshRenderer>().sharedMaterial.name);
		// The swap is signalled by the "needsShaderChange" pref turning 1.
		Assert.True(RunAt(20, () => PlayerPrefs.GetInt("needsShaderChange") == 1));
		Assert.StartsWith("CheqFloor-Cheap", floor.GetComponent<MeshRenderer>().sharedMaterial.name);
		// The level cannot step below 0, so it stays there.
		Assert.Equal(0, Quality.qualityLevel);
	}

	[Fact]
	public void ObjectsMarkedForLowFrameRatesTurnOffWhileItIsLowAndBackOnWhenItIsHigh()
	{
		ToMainMenu();
		// The component is added after the child exists, so it has the decoration to switch.
		GameObject marked = new GameObject("TurnOffOnLowFPS");
		GameObject decoration = new GameObject("Decoration");
		decoration.transform.SetParent(marked.transform, false);
		marked.AddComponent<TurnOffOnLowFPS>();

		// Ten frames a second is low enough to turn the child off; fpsTen reads under 24 then.
		Assert.True(RunAt(10, () => !decoration.activeSelf));
		Assert.True(Quality.fpsTen < 24f);
		// At 60 frames a second the child comes back once fpsTen is above 45.
		Assert.True(RunAt(60, () => decoration.activeSelf));
		Assert.True(Quality.fpsTen > 45f);
	}

	[Fact]
	public void TheOlderQualityControllerStartsFromItsSavedChoicesStepsDownAfterTwoLowReadingsInPlayAndSavesThem()
	{
		// Saved before play, so the older controller starts at level 4 with the shader changer on.
		PlayerPrefs.SetInt("QualityController-Mode", 4);
		PlayerPrefs.SetInt("QualityController-ShaderChanger", 1);
		PlaySquare();
		Transform area = gc.levelsParentGO.transform.Find("01-TheSquare/PlayArea");
		MeshRenderer floor = new GameObject("Floor", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
		floor.transform.SetParent(area, false);
		floor.sharedMaterial = new Material { name = "CheqFloor" };
		GameObject holder = new GameObject("QualityController-Old");
		// Kept inactive while its fields are set, so they are in place when it wakes on
		// activation.
		holder.SetActive(false);
		QualityController quality = holder.AddComponent<QualityController>();
		quality.shaderChanger = new[] { new ShaderChanger { ParentObject = area.gameObject, shaderToChage = new Material { name = "CheqFloor" },
			changeToShader = new Material { name = "CheqFloor-Cheap" }, mobileOnly = false } };
		holder.SetActive(true);
		// One frame applies the saved level and swaps the floor's material straight away.
		StandIn.Step();
		Assert.Equal(4, QualitySettings.GetQualityLevel());
		Assert.StartsWith("CheqFloor-Cheap", floor.sharedMaterial.name);

		// 0.2 s warm-up, a first reading after 0.5 s, the next 1.5 s later.
		Assert.True(RunAt(20, () => quality.iQualityMode == 3, 2.5f));
		// Destroying the controller and taking a frame leaves the stepped-down mode saved as 3.
		UnityEngine.Object.Destroy(holder);
		StandIn.Step();
		Assert.Equal(3, PlayerPrefs.GetInt("QualityController-Mode"));
		Assert.Equal(1, PlayerPrefs.GetInt("QualityController-ShaderChanger"));
		Assert.Empty(Errors());
	}

	[Fact]
	public void TheOlderQualityControllersLowFrameRateTurnOffsComeBackOnWhenTheRateIsHighAtTopQuality()
	{
		PlaySquare();
		GameObject decoration = new GameObject("Decoration");
		// The older controller gets one TurnOffController for the decoration.
		Woken<QualityController>("QualityController-Old", q => q.turnOffObject = new[] { new TurnOffController { go = decoration } });
		// At 20 frames a second the decoration goes off within 5 s.
		Assert.True(RunAt(20, () => !decoration.activeSelf, 5f));
		// 40 s leaves room for the controller to climb back to top quality, where it turns the
		// decoration on again.
		Assert.True(RunAt(60, () => decoration.activeSelf, 40f));
		Assert.Empty(Errors());
	}

	[Fact]
	public void FpsCountersShowTheMeanRateOfEachHalfSecondInItsColourAndTurnOffWithoutAText()
	{
		// Two counters with a Text and two without, all run side by side.
		Text hud = new GameObject("HUDFPS", typeof(Text), typeof(HUDFPS)).GetComponent<Text>();
		Text display = new GameObject("FPSDisplay", typeof(Text), typeof(FPSDisplay)).GetComponent<Text>();
		Behaviour[] textless = { new GameObject("HUDFPS").AddComponent<HUDFPS>(), new GameObject("FPSDisplay").AddComponent<FPSDisplay>() };
		foreach (var rate in new[] { new { fps = 60, colour = Color.green }, new { fps = 20, colour = Color.yellow }, new { fps = 8, colour = Color.red } })
		{
			string shown = string.Format("{0:F2} FPS", (float)rate.fps);
			// 1.2 s covers more than two half-second periods, so at least one whole period at the
			// new rate is measured.
			Assert.True(RunAt(rate.fps, () => hud.text == shown && display.text == shown, 1.2f));
			Assert.Equal(rate.colour, hud.color);
			Assert.Equal(rate.colour, display.color);
		}
		// A counter with no Text on its object ends up disabled.
		Assert.All(textless, counter => Assert.False(counter.enabled));
		Assert.Empty(Errors());
	}
}
