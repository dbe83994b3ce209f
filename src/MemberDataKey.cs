/// <summary>
/// Keys for per-member lobby data such as name, skill and readiness.
/// </summary>
public enum MemberDataKey
{
	Name,
	CharId,
	Skill,
	Rank,
	Level,
	Best,
	Wins,
	Ready
}
