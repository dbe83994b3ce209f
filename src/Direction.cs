/// <summary>
/// Four movement directions numbered from zero, with NONE set to -1 for no direction.
/// </summary>
public enum Direction
{
	NONE = -1,
	LEFT,
	DOWN,
	RIGHT,
	UP
}
