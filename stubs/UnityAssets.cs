// Stand-ins for third-party Unity assets: ZPlayerPrefs (encrypted player prefs; here plain
// PlayerPrefs, no encryption), ProgressBar (a UI bar, empty) and TextMesh Pro (one placeholder type).
using UnityEngine;

public static class ZPlayerPrefs
{
    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }
}

public class ProgressBar : MonoBehaviour
{
}

namespace TMPro
{
    public class TextMeshProUGUI
    {
    }
}
