// Stand-in for UnityEngine.Renderer: holds a material; there is no drawing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        Material ownMaterial;

        /// <summary>
        /// The first read gives this renderer its own copy of the shared material, as the engine does.
        /// </summary>
        public Material material
        {
            get
            {
                if (ownMaterial == null)
                {
                    ownMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                    sharedMaterial = ownMaterial;
                }
                return ownMaterial;
            }
            set { ownMaterial = value; sharedMaterial = value; }
        }
    }
}
