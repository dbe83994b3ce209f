// Stand-in for UnityEngine.LayerMask with the project's layer names.
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Sides";
            names[9] = "Krzeslo";
            for (int i = 0; i < 4; i++) names[15 + i] = "Player" + (i + 1);
        }

        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(names, layerName);
        }

    }
}
