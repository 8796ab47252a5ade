// Stand-in for PlayerPrefsX, a community helper that stores booleans and boolean arrays through
// PlayerPrefs; written here from its callers in src/.
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool GetBool(string name) => PlayerPrefs.GetInt(name) == 1;
    public static bool GetBool(string name, bool defaultValue) => PlayerPrefs.HasKey(name) ? GetBool(name) : defaultValue;
    public static void SetBool(string name, bool value) => PlayerPrefs.SetInt(name, value ? 1 : 0);

    public static bool[] GetBoolArray(string key)
    {
        string stored = PlayerPrefs.GetString(key);
        bool[] values = new bool[stored.Length];
        for (int i = 0; i < stored.Length; i++) values[i] = stored[i] == '1';
        return values;
    }

    public static bool SetBoolArray(string key, bool[] boolArray)
    {
        char[] stored = new char[boolArray.Length];
        for (int i = 0; i < boolArray.Length; i++) stored[i] = boolArray[i] ? '1' : '0';
        PlayerPrefs.SetString(key, new string(stored));
        return true;
    }
}
