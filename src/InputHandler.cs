using UnityEngine;

/// <summary>
/// One source of the player's steering and menu moves: pressed is true on the frame a direction
/// starts, hold while it lasts.
/// </summary>
public abstract class InputHandler : MonoBehaviour
{
    public abstract bool leftPressed();

    public abstract bool leftHold();

    public abstract bool rightPressed();

    public abstract bool rightHold();

    public abstract bool upPressed();

    public abstract bool downPressed();
}
