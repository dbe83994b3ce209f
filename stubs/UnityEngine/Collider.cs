// Stand-in for UnityEngine.Collider.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        public Bounds bounds { get { return WorldBounds(); } }

        internal bool IsLive() { return enabled && !destroyed && gameObject.activeInHierarchy; }

        internal virtual Bounds WorldBounds()
        {
            return new Bounds { min = transform.position, max = transform.position };
        }

        internal virtual bool Intersect(Ray ray, out float distance)
        {
            distance = 0f;
            return false;
        }
    }
}
