/// <summary>
/// A lobby timer delegate paired with an enum of three timer kinds.
/// </summary>
public delegate void OnLobbyTimer(LobbyTimerType type);

public enum LobbyTimerType
{
	SearchGame,
	KickTimer,
	CreatingGame
}
