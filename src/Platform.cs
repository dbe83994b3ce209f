using UnityEngine;

/// <summary>
/// The game's access to the IPlatform in use. It sits on the same GameObject as the platform
/// component (SteamPlatform): Awake publishes it as Current, and Start initializes it, after every
/// Awake (SteamManager's included) has run.
/// </summary>
public class Platform : MonoBehaviour
{
    public static IPlatform Current { get; private set; }

    IPlatform platform;

    void Awake()
    {
        platform = GetComponent<IPlatform>();
        Current = platform;
    }

    void Start()
    {
        // The platform component may have been added after this one's Awake ran.
        if (platform == null)
            Current = platform = GetComponent<IPlatform>();
        if (Current != null)
            Current.Initialize();
    }

    void OnDestroy()
    {
        if (Current == platform)
            Current = null;
    }
}
