/// <summary>
/// Client lifecycle states, covering lobby creation and search, connection, play, round end and
/// presentation.
/// </summary>
public enum ClientState
{
	None,
	CreatingLobby,
	CreatingPrivateLobby,
	EnteringLobby,
	SearchingLobby,
	WaitingForOpponent,
	WaitingForReady,
	Connecting,
	RestartingConnection,
	Connected,
	RestartingScene,
	Playing,
	Died,
	WarmupLevel,
	RoundFinished,
	GameFinished,
	Presentation
}
