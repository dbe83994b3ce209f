/// <summary>
/// Switches for the debug log lines of each part of the game; all off in a normal run.
/// </summary>
public static class Debugger
{
    public static bool GUI;
    public static bool Multiplayer;
    public static bool MultiplayerMessages;
    public static bool MultiplayerTimers;
    public static bool Platform;
}
