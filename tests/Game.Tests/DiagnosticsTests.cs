/*
 * Builds InputsLister and InputsListerSnaky screens from bare GameObjects, feeds joystick names,
 * axes and key presses through StandIn, steps one frame and reads back the Text each screen wrote.
 * BuildScreen keeps the object inactive while Label creates every Text child that a path names and
 * fills each public Text field from a child of the same name, so the component only wakes once all
 * of them exist. Shown then reads a child Text by its path.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The controller test screens are scenes of their own in the game, not in the example's scene: each test builds
/// its screen as a loader would, with a Text at every child path the screen reads and in each of its Text fields.
/// </summary>
public class DiagnosticsTests : GameTest
{
	/// <summary>
	/// Walks the slash-separated path one level at a time and creates any missing child with
	/// SetParent(t, false), so "Joystick 1/Axis 1 value" yields a "Joystick 1" child holding an
	/// "Axis 1 value" child. An existing Text is reused, so asking twice for one path never stacks
	/// two components.
	/// </summary>
	static Text Label(GameObject screen, string path)
	{
		Transform t = screen.transform;
		foreach (string part in path.Split('/'))
		{
			Transform next = t.Find(part);
			if (next == null) { next = new GameObject(part).transform; next.SetParent(t, false); }
			t = next;
		}
		return t.GetComponent<Text>() ?? t.gameObject.AddComponent<Text>();
	}

	static T BuildScreen<T>(params string[] paths) where T : MonoBehaviour
	{
		GameObject screen = new GameObject(typeof(T).Name);
		screen.SetActive(false);
		foreach (string p in paths) Label(screen, p);
		T lister = screen.AddComponent<T>();
		// Only public fields typed exactly Text are filled, each with a child named after the
		// field, such as connectedLabel.
		foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.FieldType == typeof(Text))) f.SetValue(lister, Label(screen, f.Name));
		screen.SetActive(true);
		return lister;
	}

	static string Shown(Component screen, string path) { return screen.transform.Find(path).GetComponent<Text>().text; }

	[Fact]
	public void TestScreenShowsTheConnectedControllersTheirAxesAndButtons()
	{
		// Two joysticks with 28 axes and 20 buttons each give 96 label paths.
		InputsLister lister = BuildScreen<InputsLister>(Enumerable.Range(1, 2).SelectMany(j =>
			Enumerable.Range(1, 28).Select(a => "Joystick " + j + "/Axis " + a + " value")
			.Concat(Enumerable.Range(0, 20).Select(b => "Joystick " + j + "/Button " + b + " value"))).ToArray());
		StandIn.SetJoystickNames("Pad A", "Pad B");
		StandIn.SetAxis("Axis 1", 0.5f);
		StandIn.SetAxis("J2 Axis 3", -1f);
		StandIn.PressKey(KeyCode.JoystickButton2);
		StandIn.Step();
		Assert.Equal("Joystick 1 Connected", lister.connectedLabel.text);
		Assert.Equal("Pad A", lister.connectedValue.text);
		Assert.Equal("Pad B", lister.connectedValue_j2.text);
		Assert.Equal(0.5f.ToString("F2"), Shown(lister, "Joystick 1/Axis 1 value"));
		Assert.Equal((-1f).ToString("F2"), Shown(lister, "Joystick 2/Axis 3 value"));
		Assert.Equal("down", Shown(lister, "Joystick 1/Button 2 value"));
		// Button 0 was never pressed, so it must read up while the pressed Button 2 reads down.
		Assert.Equal("up", Shown(lister, "Joystick 1/Button 0 value"));

		StandIn.SetJoystickNames();
		StandIn.Step();
		Assert.Equal("No Joysticks Connected", lister.connectedLabel.text);
		Assert.Equal("No Joysticks Connected", lister.connectedLabel_j2.text);
		Assert.Empty(Errors());
	}

	[Fact]
	public void SnakyTestScreenReadsTheRemoteAndTheGamepadEachByItsOwnName()
	{
		InputsListerSnaky lister = BuildScreen<InputsListerSnaky>(Enumerable.Range(0, 20).Select(b => "Buttons/Button " + b + " value")
			.Concat(new[] { "Remote Axis x (1)", "Remote Axis y (2)", "JoystickAxisXLeftStick", "JoystickAxisYLeftStick", "JoystickAxisXRightStick", "JoystickAxisYRightStick" }).ToArray());
		StandIn.SetJoystickNames("Siri Remote", "Gamepad");
		StandIn.SetAxis("Joystick 1 Horizontal Left Stick", 1f);
		StandIn.SetAxis("Joystick 2 Horizontal Left Stick", -0.5f);
		StandIn.Step();
		Assert.Equal("Found Remote", lister.debugStr5.text);
		// The value and its raw reading are both expected with two decimals, joined by two spaces
		// and "Raw:".
		Assert.Equal(1f.ToString("F2") + "  Raw:" + 1f.ToString("F2"), Shown(lister, "Remote Axis x (1)"));
		Assert.Equal((-0.5f).ToString("F2") + "  Raw:" + (-0.5f).ToString("F2"), Shown(lister, "JoystickAxisXLeftStick"));
	}
}
