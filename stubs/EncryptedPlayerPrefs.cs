// Stand-in for the EncryptedPlayerPrefs script: PlayerPrefs under a hashed key, value AES-encrypted, base64, HMAC-SHA256 check.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	static readonly byte[] aesKey = Hash("StarSpace.prefs.aes"), macKey = Hash("StarSpace.prefs.mac");
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	static byte[] Hash(string s) => SHA256.HashData(Encoding.UTF8.GetBytes(s));
	static string Mac(string key, string body) => Convert.ToBase64String(HMACSHA256.HashData(macKey, Encoding.UTF8.GetBytes(key + body)));
	static string Key(string key) => Convert.ToHexString(Hash(key + "StarSpace.prefs.salt")).ToLowerInvariant();

	public static void SetString(string key, string value)
	{
		string k = Key(key);
		using (Aes aes = Aes.Create())
		{
			aes.Key = aesKey;
			byte[] iv = aes.IV, c = aes.EncryptCbc(Encoding.UTF8.GetBytes(value ?? ""), iv);
			string body = Convert.ToBase64String(iv) + ":" + Convert.ToBase64String(c);
			PlayerPrefs.SetString(k, body + ":" + Mac(k, body));
		}
	}

	public static string GetString(string key, string defaultValue = "")
	{
		string k = Key(key);
		string[] p = PlayerPrefs.HasKey(k) ? PlayerPrefs.GetString(k).Split(':') : new string[0];
		if (p.Length != 3 || Mac(k, p[0] + ":" + p[1]) != p[2]) return defaultValue;
		try
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = aesKey;
				return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(p[1]), Convert.FromBase64String(p[0])));
			}
		}
		catch (Exception) { return defaultValue; }
	}

	public static void SetInt(string key, int value) { SetString(key, value.ToString(inv)); }
	public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", inv)); }

	public static int GetInt(string key, int defaultValue = 0)
	{
		int v;
		return int.TryParse(GetString(key, null), NumberStyles.Integer, inv, out v) ? v : defaultValue;
	}

	public static float GetFloat(string key, float defaultValue = 0f)
	{
		float v;
		return float.TryParse(GetString(key, null), NumberStyles.Float, inv, out v) ? v : defaultValue;
	}
}
