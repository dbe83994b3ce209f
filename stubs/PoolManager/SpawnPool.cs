// Stand-in for PoolManager's SpawnPool: keeps instances of prefabs under itself for reuse. A
// despawned instance is deactivated and kept; the next Spawn of its prefab takes it back.
// Particle systems and audio sources spawned as such go back to the pool by themselves once they
// are no longer alive / playing (an audio source is played on spawn).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        /// <summary>Registry key; the GameObject's name when left empty.</summary>
        public string poolName = "";

        readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();
        readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
        // Live instances, with a count that grows at each spawn so a delayed despawn meant for an
        // earlier spawn of the same instance does nothing.
        readonly Dictionary<Transform, int> spawned = new Dictionary<Transform, int>();
        int spawnCount;

        void Awake()
        {
            // An empty poolName becomes the GameObject's name as it stands in this stub, whereas
            // PoolManager's SpawnPool also removes "Pool" from that name.
            if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name;
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        public bool IsSpawned(Transform instance) { return instance != null && spawned.ContainsKey(instance); }

        public Transform Spawn(Transform prefab)
        {
            return Spawn(prefab, prefab.position, prefab.rotation);
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            Transform inst = null;
            List<Transform> free;
            if (despawned.TryGetValue(prefab, out free))
                while (inst == null && free.Count > 0)
                {
                    inst = free[free.Count - 1];
                    free.RemoveAt(free.Count - 1);
                }
            if (inst == null)
            {
                GameObject go = (GameObject)Instantiate(prefab.gameObject);
                go.name = prefab.name + (prefabOf.Count + 1).ToString("000");
                inst = go.transform;
                inst.SetParent(transform);
                prefabOf[inst] = prefab;
            }
            inst.position = pos;
            inst.rotation = rot;
            int id = ++spawnCount;
            spawned[inst] = id;
            inst.gameObject.SetActive(true);
            inst.gameObject.SendMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        public T Spawn<T>(T prefab) where T : Component
        {
            return Spawn(prefab, prefab.transform.position, prefab.transform.rotation);
        }

        public T Spawn<T>(T prefab, Vector3 pos, Quaternion rot) where T : Component
        {
            Transform inst = Spawn(prefab.transform, pos, rot);
            int id = spawned[inst];
            if (prefab is ParticleSystem)
                StartCoroutine(DespawnWhenDone(inst, id, inst.GetComponent<ParticleSystem>().IsAlive));
            else if (prefab is AudioSource)
            {
                var audio = inst.GetComponent<AudioSource>();
                audio.Play();
                StartCoroutine(DespawnWhenDone(inst, id, () => audio.isPlaying));
            }
            return inst.GetComponent<T>();
        }

        public void Despawn(Transform instance)
        {
            Transform prefab;
            if (!IsSpawned(instance) || !prefabOf.TryGetValue(instance, out prefab))
            {
                Debug.Log("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " is not a spawned instance of this pool");
                return;
            }
            spawned.Remove(instance);
            List<Transform> free;
            if (!despawned.TryGetValue(prefab, out free)) despawned[prefab] = free = new List<Transform>();
            free.Add(instance);
            instance.gameObject.SendMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
        }

        public void Despawn(Transform instance, float seconds)
        {
            if (IsSpawned(instance)) StartCoroutine(DespawnAfter(instance, seconds, spawned[instance]));
        }

        bool StillSpawned(Transform inst, int id)
        {
            int current;
            return inst != null && spawned.TryGetValue(inst, out current) && current == id;
        }

        IEnumerator DespawnAfter(Transform inst, float seconds, int id)
        {
            yield return new WaitForSeconds(seconds);
            if (StillSpawned(inst, id)) Despawn(inst);
        }

        IEnumerator DespawnWhenDone(Transform inst, int id, Func<bool> alive)
        {
            yield return null;
            while (StillSpawned(inst, id) && alive()) yield return null;
            if (StillSpawned(inst, id)) Despawn(inst);
        }
    }
}
