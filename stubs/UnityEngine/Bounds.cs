// Stand-in for UnityEngine.Bounds: an axis-aligned box.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 min;
        public Vector3 max;

        /// <summary>
        /// center and size are read-only here, but settable in Unity.
        /// </summary>
        public Vector3 center { get { return (min + max) * 0.5f; } }

        public Vector3 size { get { return max - min; } }

        public bool Intersects(Bounds other)
        {
            return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y && min.z <= other.max.z && max.z >= other.min.z;
        }
    }
}
