/*
 * Declares three enums: preference value types, unsigned long stat keys, and rumble triggers for
 * dying or a bad move.
 */
using System;
using UnityEngine;


public enum PrefType
{
    Int,
    Ulong,
    Float,
    String
}

public enum ULongKeys {
    DefaultULong,
    TotalCollectedMasks,
    TotalPlays,
    TotalDeaths,
    TotalJumps,
    TotalWins,
    TotalMultiPlays
}

public enum RumbleType
{
    OnDied,
    BadMove
}
