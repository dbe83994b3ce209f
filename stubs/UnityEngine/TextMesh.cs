// Stand-in for UnityEngine.TextMesh: a text in the world; setting it prints it on the screen line.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        [SerializeField] string textValue = "";
        public Color color = Color.white;

        public string text
        {
            get { return textValue; }
            set
            {
                if (textValue == value) return;
                textValue = value;
                Engine.Print(gameObject, value);
            }
        }
    }
}
