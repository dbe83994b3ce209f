/// <summary>
/// Platform statistic identifiers; Count, as the last member, equals four.
/// </summary>
public enum StatisticID
{
	TotalPlays,
	TotalDeaths,
	TotalCollected,
	TotalWins,
	Count
}
