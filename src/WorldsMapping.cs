using UnityEngine;

/// <summary>
/// Which worlds the doors of each world lead to: ids holds idsPerWorld entries per world, world 0
/// first.
/// </summary>
public class WorldsMapping : MonoBehaviour
{
    public int[] ids;
    public int idsPerWorld = 2;

    public int[] getIds(int worldIndex)
    {
        int worlds = ids.Length / idsPerWorld;
        int[] result = new int[idsPerWorld];
        System.Array.Copy(ids, (worldIndex % worlds) * idsPerWorld, result, 0, idsPerWorld);
        return result;
    }
}
