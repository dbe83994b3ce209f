// Stand-in for PoolManager's SpawnPoolsDict: the pool registry keyed by pool name, with delegates
// that wait for a pool to be created.
using System;
using System.Collections.Generic;

namespace PathologicalGames
{
    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
        readonly Dictionary<string, Action<SpawnPool>> onCreated = new Dictionary<string, Action<SpawnPool>>();

        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (poolName != null && pools.TryGetValue(poolName, out pool) && pool != null) return pool;
                throw new KeyNotFoundException("No SpawnPool named '" + poolName + "'");
            }
        }

        public int Count { get { return pools.Count; } }

        public bool ContainsKey(string poolName)
        {
            SpawnPool pool;
            return poolName != null && pools.TryGetValue(poolName, out pool) && pool != null;
        }

        /// <summary>Runs del once with the pool named poolName: now if it exists, else when it is created.</summary>
        public void AddOnCreatedDelegate(string poolName, Action<SpawnPool> del)
        {
            if (ContainsKey(poolName)) { del(pools[poolName]); return; }
            Action<SpawnPool> existing;
            onCreated.TryGetValue(poolName, out existing);
            onCreated[poolName] = existing + del;
        }

        internal void Add(SpawnPool pool)
        {
            // A second pool with the same name replaces the first in this stub, whereas
            // PoolManager's SpawnPoolsDict logs an error and keeps the first.
            pools[pool.poolName] = pool;
            Action<SpawnPool> del;
            if (onCreated.TryGetValue(pool.poolName, out del))
            {
                onCreated.Remove(pool.poolName);
                del(pool);
            }
        }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool current;
            if (pools.TryGetValue(pool.poolName, out current) && ReferenceEquals(current, pool))
                pools.Remove(pool.poolName);
        }

        internal void Clear()
        {
            pools.Clear();
            onCreated.Clear();
        }
    }
}
