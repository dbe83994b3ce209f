// Stand-in for UnityEngine.Camera: a viewport on the screen and the projection that maps world
// points to it (perspective by field of view, or orthographic by size).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public TransparencySortMode transparencySortMode;

        public float aspect { get { return rect.width * Screen.width / Mathf.Max(rect.height * Screen.height, 1f); } }

        float HalfHeight(float depth)
        {
            return orthographic ? orthographicSize : Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            float vx = (position.x / Screen.width - rect.x) / rect.width;
            float vy = (position.y / Screen.height - rect.y) / rect.height;
            Vector3 local = new Vector3((vx - 0.5f) * 2f * h * aspect, (vy - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            if (orthographic)
            {
                Vector3 start = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
                return new Ray(start, transform.forward);
            }
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            // The ray starts at the camera position here; Unity's ScreenPointToRay starts it on
            // the near clip plane.
            return new Ray(transform.position, far - transform.position);
        }
    }
}
