/// <summary>
/// Keys for stored strings such as unlocked mask IDs and mask powers.
/// </summary>
public enum StringKeys
{
    DefaultString,
    UnlockedMasksIds,
    MasksPower
}
