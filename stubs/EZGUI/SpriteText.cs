// Stand-in for EZ GUI's SpriteText: a text label. No renderer here: setting Text prints
// "[name] <text>", which is what the player would see.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public Color color = Color.white;
    [SerializeField] string text = "";

    public string Text
    {
        get { return text; }
        set { text = value ?? ""; Engine.Print(gameObject, text); }
    }

    public Color Color { get { return color; } set { color = value; } }

    public void SetColor(Color c) { color = c; }
}
