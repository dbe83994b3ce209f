/*
 * Registers a callback on the "Audio" pool that logs the name of the pool it receives.
 */
using UnityEngine;
using PathologicalGames;

public class OnCreatedDelegateExample : MonoBehaviour 
{
    private void Awake()
    {
        PoolManager.Pools.AddOnCreatedDelegate("Audio", RunMe);
    }

    public void RunMe(SpawnPool pool)
    {
        Debug.Log("Delegate ran for pool " + pool.poolName);
    }
}
