// Stand-in for UnityEngine.Texture2D: a size and raw pixel bytes.
namespace UnityEngine
{
    public class Texture2D : Object
    {
        public readonly int width;
        public readonly int height;
        public readonly TextureFormat format;
        byte[] data;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            data = new byte[width * height * 4];
        }

        public void LoadRawTextureData(byte[] bytes)
        {
            if (bytes.Length < width * height * 4) throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            data = (byte[])bytes.Clone();
        }

        /// <summary>
        /// Empty; Unity's Apply uploads pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
    }
}
