// Stand-in for Camera Filter Pack's colour-invert image effect. No renderer here: the effect is
// only its enabled flag, which the game toggles.
using UnityEngine;

public class CameraFilterPack_Color_Invert : MonoBehaviour
{
}
