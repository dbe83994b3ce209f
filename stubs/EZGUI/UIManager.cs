// Stand-in for EZ GUI's UIManager: the scene-wide GUI singleton that holds the game's GUI
// controller (which buttons report mouse events to) and the flag that blocks GUI input.
using UnityEngine;

public class UIManager : MonoBehaviour
{
    static UIManager s_instance;

    static UIManager()
    {
        Engine.OnReset += () => s_instance = null;
    }

    /// <summary>The scene's UIManager, found or created on first use.</summary>
    public static UIManager instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<UIManager>();
                if (s_instance == null)
                    s_instance = new GameObject("UIManager").AddComponent<UIManager>();
            }
            return s_instance;
        }
    }

    public IGUIController guiInterface;
    public bool blockInput;

    void Awake()
    {
        if (s_instance == null) s_instance = this;
    }
}
