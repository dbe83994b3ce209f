/// <summary>
/// Mask states: locked behind coins, unlocked, or currently selected.
/// </summary>
public enum MaskState
{
    LOCKED_COINS,
    UNLOCKED,
    SELECTED
}
