/*
 * Flags enum of target platforms; PC, Mac and Linux each include the Standalone bit, and Steam
 * variants OR a desktop value with Steam.
 */
using System;


[Flags]
public enum GamePlatform
{
    Standalone  = 1 << 0,
    PC          = 1 << 1 | 1 << 0,
    Mac         = 1 << 2 | 1 << 0,
    Linux       = 1 << 3 | 1 << 0,

    Android     = 1 << 4,
    IOS         = 1 << 5,
    WP8         = 1 << 6,
    Windows8    = 1 << 7,

    Steam       = 1 << 8,
    AppleTV     = 1 << 9,

    SteamPC = PC | Steam,
    SteamMac = Mac | Steam,
    SteamLinux = Linux | Steam
}
