using System.Reflection;
using UnityEngine;
using Xunit;

public class EncryptedPrefsTests : GameTest
{
	// A new run of the app: the player prefs are read again from their file and the key is taken again from its named
	// container (EncryptedPlayerPref keeps both the provider and its done flag in statics).
	void Relaunch()
	{
		PlayerPrefs.Save();
		StandIn.PrefsPath = prefsFile;
		typeof(EncryptedPlayerPref).GetField("initDone", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	}

	[Fact]
	public void AWholeNumberIsKeptEncryptedAndReadBackAfterARestart()
	{
		EncryptedPlayerPref.SetInt("bestStreak", 1234);
		string stored = PlayerPrefs.GetString("bestStreak");
		Assert.False(stored.Contains("1234"));
		EncryptedPlayerPref.SetInt("bestStreak2", 1234);
		Assert.NotEqual(stored, PlayerPrefs.GetString("bestStreak2"));

		Relaunch();
		Assert.Equal(stored, PlayerPrefs.GetString("bestStreak"));
		Assert.Equal(1234, EncryptedPlayerPref.GetInt("bestStreak"));
		Assert.Equal(0, EncryptedPlayerPref.GetInt("neverSaved"));
	}

	[Fact]
	public void AStoredValueThatIsNotThisKeysCipherTextReadsAsZero()
	{
		PlayerPrefs.SetString("notBase64", "1234!");
		PlayerPrefs.SetString("otherKey", System.Convert.ToBase64String(new byte[] { 1, 2, 3 }));
		Assert.Equal(0, EncryptedPlayerPref.GetInt("notBase64"));
		Assert.Equal(0, EncryptedPlayerPref.GetInt("otherKey"));
	}
}
