// Stand-in for EZ GUI's EZScreenPlacement: keeps an object at a fixed place on the screen, given as
// a point of the screen (viewportAnchor, 0..1 from the bottom left) plus a pixel offset, at a
// distance in front of the camera that renders it.
using UnityEngine;

public class EZScreenPlacement : MonoBehaviour
{
    /// <summary>The camera that shows the object; the first camera in the scene when unset.</summary>
    public Camera renderCamera;
    /// <summary>Point of the screen the object keeps to: (0,0) bottom left, (1,1) top right.</summary>
    public Vector2 viewportAnchor = new Vector2(0.5f, 0.5f);
    /// <summary>x, y: pixels from the anchor; z: distance in front of the camera.</summary>
    public Vector3 screenPos = new Vector3(0, 0, 1);

    void Start()
    {
        PositionOnScreen();
    }

    /// <summary>Moves the object to its screen place (call again after the screen or camera changes).</summary>
    public void PositionOnScreen()
    {
        Camera cam = renderCamera != null ? renderCamera : FindObjectOfType<Camera>();
        if (cam == null) return;
        transform.position = cam.ScreenToWorldPoint(new Vector3(
            Screen.width * viewportAnchor.x + screenPos.x, Screen.height * viewportAnchor.y + screenPos.y, screenPos.z));
    }
}
