// Stand-in for UnityEngine.TransparencySortMode.
namespace UnityEngine
{
    /// <summary>
    /// Unity's enum also has a CustomAxis member; this stub does not.
    /// </summary>
    public enum TransparencySortMode
    {
        Default,
        Perspective,
        Orthographic
    }
}
