using UnityEngine;

/// <summary>Sets a PlayerPrefs value and saves at once.</summary>
public static class PPKeys
{
    public static void SaveInt(string Key, int Value)
    {
        PlayerPrefs.SetInt(Key, Value);
        PlayerPrefs.Save();
    }

    public static void SaveString(string Key, string Value)
    {
        PlayerPrefs.SetString(Key, Value);
        PlayerPrefs.Save();
    }
}
