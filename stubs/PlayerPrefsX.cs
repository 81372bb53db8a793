// A replacement for the PlayerPrefsX helper script that Unity projects copy in: a bool is kept as
// the int 1 or 0 in PlayerPrefs.
using UnityEngine;

public class PlayerPrefsX
{
    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    public static bool GetBool(string name, bool defaultValue)
    {
        return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) == 1;
    }
}
