// Stand-in for UnityEngine.Material: a colour and texture offsets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture2D mainTexture;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        /// <summary>
        /// Unity's Material has no parameterless constructor and needs a shader or a material to
        /// copy; here one starts white, with no texture.
        /// </summary>
        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            foreach (KeyValuePair<string, Vector2> o in source.offsets) offsets[o.Key] = o.Value;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }

        public Vector2 GetTextureOffset(string propertyName)
        {
            return offsets.TryGetValue(propertyName, out Vector2 o) ? o : Vector2.zero;
        }
    }
}
