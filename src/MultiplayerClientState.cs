/// <summary>
/// Holds the local client's phase in one static field, starting at None. IsPlaying covers Playing
/// and Died. IsLobbyState covers creating a public or private lobby and entering one.
/// </summary>
public static class MultiplayerClientState
{
    static ClientState clientState = ClientState.None;

    public static ClientState ClientState
    {
        get
        {
            return clientState;
        }
        set
        {
            clientState = value;
        }
    }

    public static bool IsPlaying
    {
        get
        {
            return ClientState == ClientState.Playing || ClientState == ClientState.Died;
        }
    }

    public static bool IsLobbyState
    {
        get
        {
            return ClientState == ClientState.CreatingLobby || ClientState == ClientState.CreatingPrivateLobby || ClientState == ClientState.EnteringLobby;
        }
    }
}
