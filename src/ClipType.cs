/// <summary>
/// Audio clip categories; Connect through GoTick are pinned to 13–16, continuing the implicit
/// numbering.
/// </summary>
public enum ClipType
{
	MUSIC,
	DROP,
	DEAD,
	ZAMIESZANIE,
	SPECIAL,
	EFFECT,
	HAND,
	WEALTHY,
	STEPS,
	SWITCH,
	DOORS,
    TICKING,
    CLICK,
    Connect = 13,
    Disconnect = 14,
    CountTick = 15,
    GoTick = 16,
}
