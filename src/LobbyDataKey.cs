/// <summary>
/// Keys for values stored on a lobby: Steam ID, seed, version and play-now.
/// </summary>
public enum LobbyDataKey
{
	SteamID,
	Seed,
	Version,
	PlayNow
}
