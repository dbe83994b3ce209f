// Stand-in for PoolManager's PoolManager: the static entry point holding the registry of spawn pools.
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        /// <summary>Every live SpawnPool by poolName; emptied when the engine resets.</summary>
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

        static PoolManager()
        {
            Engine.OnReset += Pools.Clear;
        }
    }
}
