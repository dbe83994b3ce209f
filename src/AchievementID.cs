/// <summary>
/// Achievement identifiers; Count, the last member, equals the sixteen before it.
/// </summary>
public enum AchievementID
{
	WIN_10,
	WIN_30,
	WIN_100,
	DANCE_1,
	DANCE_5,
	DANCE_24,
	MASK_2,
	MASK_3,
	MASK_4,
	MASK_5,
	MASK_6,
	MASK_8,
	MASK_9,
	MASK_10,
	MASK_11,
	MASK_12,
	Count
}
