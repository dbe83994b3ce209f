/// <summary>
/// String constants for ten achievement IDs and two leaderboard IDs, total dancers and best score.
/// Each constant is a literal identifier string that can be passed wherever an achievement or
/// leaderboard ID is needed. Because they are const, their values are compiled into any code that
/// uses them, so changing one needs that code rebuilt.
/// </summary>
public static class GPGSIds
{
	public const string achievement_catalis = "ACHIEVEMENT_CATALIS_ID";

	public const string achievement_graven = "ACHIEVEMENT_GRAVEN_ID";

	public const string achievement_woodorn = "ACHIEVEMENT_WOODORN_ID";

	public const string achievement_hospitalion = "ACHIEVEMENT_HOSPITALION_ID";

	public const string achievement_cosmoid = "ACHIEVEMENT_COSMOID_ID";

	public const string leaderboard_masky_total_dancers = "LEADERBOARD_TOTAL_DANCERS_ID";

	public const string achievement_wetto = "ACHIEVEMENT_WETTO_ID";

	public const string achievement_laboratous = "ACHIEVEMENT_LABORATOUS_ID";

	public const string leaderboard_masky_best_score = "LEADERBOARD_BEST_SCORE_ID";

	public const string achievement_traino = "ACHIEVEMENT_TRAINO_ID";

	public const string achievement_hellatin = "ACHIEVEMENT_HELLATIN_ID";

	public const string achievement_candycox = "ACHIEVEMENT_CANDYCOX_ID";
}
