// Stand-in for UnityEngine.Sprite: a named image (blank: this build draws nothing).
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
