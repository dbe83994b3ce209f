using UnityEngine;
using Steamworks;

/// <summary>
/// Starts the Steam API once (the first instance is kept across scenes, later ones destroy
/// themselves), runs its callbacks every frame and shuts it down on quit or destroy.
/// </summary>
public class SteamManager : MonoBehaviour
{
    static SteamManager s_instance;

    bool m_bInitialized;

    public static bool Initialized { get { return s_instance != null && s_instance.m_bInitialized; } }

    void Awake()
    {
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        // Steam stays up across scene loads.
        DontDestroyOnLoad(gameObject);

        m_bInitialized = SteamAPI.Init();
        if (!m_bInitialized)
            Debug.LogWarning("SteamManager: SteamAPI.Init() failed.");
    }

    void Update()
    {
        if (m_bInitialized)
            SteamAPI.RunCallbacks();
    }

    void OnApplicationQuit()
    {
        Shutdown();
    }

    void OnDestroy()
    {
        if (s_instance != this)
            return;
        Shutdown();
        s_instance = null;
    }

    void Shutdown()
    {
        if (!m_bInitialized)
            return;
        m_bInitialized = false;
        SteamAPI.Shutdown();
    }
}
