// Stand-in for UnityEngine.Resolution.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        /// <summary>
        /// Leaves out Unity's refresh rate.
        /// </summary>
        public override string ToString() { return width + " x " + height; }
    }
}
