// Stand-in for PlayerPrefsX (ArrayPrefs2): booleans and boolean arrays kept in PlayerPrefs.
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name) == 1;
    }

    public static bool GetBool(string name, bool defaultValue)
    {
        return PlayerPrefs.HasKey(name) ? GetBool(name) : defaultValue;
    }

    /// <summary>Kept as a string of '1' and '0', one character an element.</summary>
    public static void SetBoolArray(string key, bool[] boolArray)
    {
        PlayerPrefs.SetString(key, new string(boolArray.Select(b => b ? '1' : '0').ToArray()));
    }

    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Select(c => c == '1').ToArray();
        }
        return Enumerable.Repeat(defaultValue, defaultSize).ToArray();
    }
}
