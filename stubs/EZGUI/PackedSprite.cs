// Stand-in for EZ GUI's PackedSprite: a sprite whose tint the game sets. No renderer here, so the
// tint is only kept (readable as color).
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
    public Color color = Color.white;

    public void SetColor(Color c) { color = c; }
}
