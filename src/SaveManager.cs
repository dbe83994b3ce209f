using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's saved values, one PlayerPrefs entry per value of IntKeys, ULongKeys, FloatKeys and
/// StringKeys, named after it. Save writes them to disk and to the platform's cloud file.
/// </summary>
public static class SaveManager
{
    /// <summary>
    /// Experience a level takes; level 1 starts at 0, so 250 experience is level 3.
    /// </summary>
    public const float ExperiencePerLevel = 100f;

    public static int GetIntValue(IntKeys key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key.ToString(), defaultValue);
    }

    public static void SetIntValue(IntKeys key, int value)
    {
        PlayerPrefs.SetInt(key.ToString(), value);
    }

    /// <summary>
    /// PlayerPrefs has no 64-bit numbers, so these are kept as text.
    /// </summary>
    public static ulong GetULongValue(ULongKeys key)
    {
        ulong value;
        return ulong.TryParse(PlayerPrefs.GetString(key.ToString()), out value) ? value : 0;
    }

    public static void SetULongValue(ULongKeys key, ulong value)
    {
        PlayerPrefs.SetString(key.ToString(), value.ToString());
    }

    public static float GetFloatValue(FloatKeys key)
    {
        return PlayerPrefs.GetFloat(key.ToString());
    }

    public static void SetFloatValue(FloatKeys key, float value)
    {
        PlayerPrefs.SetFloat(key.ToString(), value);
    }

    public static string GetStringValue(StringKeys key)
    {
        return PlayerPrefs.GetString(key.ToString());
    }

    public static void SetStringValue(StringKeys key, string value)
    {
        PlayerPrefs.SetString(key.ToString(), value);
    }

    public static int GetCurrentLevel()
    {
        return 1 + (int)(GetFloatValue(FloatKeys.Experience) / ExperiencePerLevel);
    }

    /// <summary>
    /// Unlocked mask ids are kept as one comma-separated text, e.g. "0,3,5".
    /// </summary>
    public static List<int> GetUnlockedMasks()
    {
        List<int> ids = new List<int>();
        foreach (string part in GetStringValue(StringKeys.UnlockedMasksIds).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int id;
            if (int.TryParse(part, out id))
                ids.Add(id);
        }
        return ids;
    }

    public static bool IsMaskUnlocked(int maskId)
    {
        return GetUnlockedMasks().Contains(maskId);
    }

    /// <summary>
    /// Returns false when the mask was already unlocked.
    /// </summary>
    public static bool UnlockMask(int maskId)
    {
        List<int> ids = GetUnlockedMasks();
        if (ids.Contains(maskId))
            return false;
        ids.Add(maskId);
        SetStringValue(StringKeys.UnlockedMasksIds, string.Join(",", ids));
        return true;
    }

    public static void Save()
    {
        MyPlayerPrefs.Save();
    }
}
