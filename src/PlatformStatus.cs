/// <summary>
/// Where the platform layer is in its start-up. Initalized (spelled as the callers spell it) is
/// set by SteamPlatform.Initialize once Steam is up.
/// </summary>
public enum PlatformStatus
{
    NotInitialized,
    Initalized
}
