using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Keeps the saved values in two places: the PlayerPrefs file and, where the platform offers one,
/// its cloud file, which is read back once the platform is up.
/// </summary>
public static class MyPlayerPrefs
{
    const string CloudFileName = "prefs.sav";

    static readonly Type[] keyEnums = { typeof(IntKeys), typeof(ULongKeys), typeof(FloatKeys), typeof(StringKeys) };

    /// <summary>
    /// Values found in the cloud file replace the local ones, so progress follows the player.
    /// </summary>
    public static void Initialize()
    {
        byte[] data;
        if (!Platform.Current.IsFileExists(CloudFileName) || !Platform.Current.ReadFile(CloudFileName, out data))
            return;

        foreach (string line in Encoding.UTF8.GetString(data).Split('\n'))
        {
            // Each line is: type, key, value, separated by tabs; ulongs travel as text.
            string[] parts = line.Split('\t');
            if (parts.Length != 3)
                continue;
            switch ((PrefType)Enum.Parse(typeof(PrefType), parts[0]))
            {
                case PrefType.Int:
                    PlayerPrefs.SetInt(parts[1], int.Parse(parts[2]));
                    break;
                case PrefType.Float:
                    PlayerPrefs.SetFloat(parts[1], float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture));
                    break;
                default:
                    PlayerPrefs.SetString(parts[1], Encoding.UTF8.GetString(Convert.FromBase64String(parts[2])));
                    break;
            }
        }
    }

    public static void Save()
    {
        PlayerPrefs.Save();

        IPlatform platform = Platform.Current;
        if (platform == null || platform.Status != PlatformStatus.Initalized)
            return;

        StringBuilder text = new StringBuilder();
        for (int i = 0; i < keyEnums.Length; i++)
        {
            PrefType type = (PrefType)i;
            foreach (string key in Enum.GetNames(keyEnums[i]))
            {
                if (!PlayerPrefs.HasKey(key))
                    continue;
                string value;
                if (type == PrefType.Int)
                    value = PlayerPrefs.GetInt(key).ToString();
                else if (type == PrefType.Float)
                    value = PlayerPrefs.GetFloat(key).ToString("R", System.Globalization.CultureInfo.InvariantCulture);
                else
                    value = Convert.ToBase64String(Encoding.UTF8.GetBytes(PlayerPrefs.GetString(key)));
                text.Append(type).Append('\t').Append(key).Append('\t').Append(value).Append('\n');
            }
        }
        platform.WriteFile(CloudFileName, Encoding.UTF8.GetBytes(text.ToString()));
    }
}
