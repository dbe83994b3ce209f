/// <summary>
/// Leaderboard identifiers; Count, as the last member, equals two.
/// </summary>
public enum LeaderboardID
{
	BestScore,
	Skill,
	Count
}
