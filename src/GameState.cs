/// <summary>
/// Overall game flow states, from the main screen to single or multiplayer end.
/// </summary>
public enum GameState
{
    MAIN_SCREEN,
    WAITING_FOR_START,
    PLAYING,
    PAUSED,
    END_SINGLE,
    END_MULTI
}
