using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Saved values kept in PlayerPrefs encrypted, so the save does not show them in plain text.
/// </summary>
public static class EncryptedPlayerPrefs
{
    static Aes cipher;

    /// <summary>
    /// Prepares the cipher; every other call prepares it too if it is not ready yet.
    /// </summary>
    public static void Init()
    {
        if (cipher != null) return;
        cipher = Aes.Create();
        cipher.Key = SHA256.HashData(Encoding.UTF8.GetBytes("CatFish.EncryptedPlayerPrefs"));
    }

    // Each key gets its own IV, so equal values saved under different keys do not look alike.
    static byte[] IV(string key) => MD5.HashData(Encoding.UTF8.GetBytes(key));

    static string Encrypt(string key, string value)
    {
        Init();
        return Convert.ToBase64String(cipher.EncryptCbc(Encoding.UTF8.GetBytes(value), IV(key)));
    }

    static string Decrypt(string key)
    {
        Init();
        return Encoding.UTF8.GetString(cipher.DecryptCbc(Convert.FromBase64String(PlayerPrefs.GetString(key)), IV(key)));
    }

    public static bool HasKey(string key) => PlayerPrefs.HasKey(key);
    public static int GetInt(string key) => HasKey(key) ? int.Parse(Decrypt(key)) : 0;
    public static void SetInt(string key, int value) => PlayerPrefs.SetString(key, Encrypt(key, value.ToString()));
    public static string GetString(string key) => HasKey(key) ? Decrypt(key) : "";
    public static void SetString(string key, string value) => PlayerPrefs.SetString(key, Encrypt(key, value));
    public static void DeleteKey(string key) => PlayerPrefs.DeleteKey(key);
}
