/// <summary>
/// Kinds of feedback effects such as ticking, unlock, fail and click.
/// </summary>
public enum EffectType
{
    TICKING,
    UNLOCK,
    FAIL,
    CLICK,
    BALANCE_UP,
    CANNOT
}
