using UnityEngine;

using System;
using System.Text;

using System.Security;
using System.Security.Cryptography;

/// <summary>
/// Stores whole numbers in PlayerPrefs as Base64 RSA ciphertext, using a key kept in a named CSP
/// container.
/// </summary>
public class EncryptedPlayerPref : MonoBehaviour 
{
	private static string ENC_KEY = "YOUR_KEY_CONTAINER_NAME";
	private static RSACryptoServiceProvider provider;
	private static CspParameters cspParams;
	private static bool initDone = false;

	/// <summary>
	/// Creates the provider once; every later call reuses the same key container.
	/// </summary>
	private static void Init()
	{
		if (initDone == true)
		{
			return;
		}

			cspParams = new CspParameters();
			cspParams.KeyContainerName = ENC_KEY;
			provider = new RSACryptoServiceProvider(cspParams);
			initDone = true;

	}


	public static void SetInt(string keyName, int iVal)
	{
		Init();
		string sText = iVal.ToString();
		// The true argument selects OAEP padding, so the same number gives different text each
		// time it is saved.
		byte[] bText = provider.Encrypt(Encoding.UTF8.GetBytes(sText), true);
		string sText2 = Convert.ToBase64String(bText);

		PlayerPrefs.SetString(keyName, sText2);
	}

	public static int GetInt(string keyName)
	{
		Init();

		// Return the default 0 unless the stored value can be read and parsed
		int iOut = 0;

		// A missing key reads as an empty string and returns 0; text that cannot be decoded,
		// decrypted with this key or parsed also leaves 0.
		if (PlayerPrefs.GetString(keyName) != String.Empty)
		{
			try
			{	string sOut = Encoding.UTF7.GetString(provider.Decrypt(Convert.FromBase64String(PlayerPrefs.GetString(keyName)), true));
				int.TryParse(sOut, out iOut);
			}
			catch (FormatException) {}
			catch (CryptographicException) {}
		}

		return iOut;
	}



}
