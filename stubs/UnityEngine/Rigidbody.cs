// Stand-in for UnityEngine.Rigidbody: marks a body for trigger events; there is no simulation.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
    }
}
