/// <summary>
/// Screens the interface can show, with NONE first, followed by start, options, in-game, pause, end
/// and character screens.
/// </summary>
public enum ScreenType
{
    NONE,
    START_SCREEN,
    OPTIONS_SCREEN,
    IN_GAME,
    PAUSE_SCREEN,
    END_SCREEN,
    CHARACTER_SCREEN,
    HELP_SCREEN,
    LOCAL_END_SCREEN,
    ONLINE_END_SCREEN,
    MULTI_CHARACTER_SCREEN,
    STATS_SCREEN,
    LOCAL_CHARACTER_SCREEN
}
