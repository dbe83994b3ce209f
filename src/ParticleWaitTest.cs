// Demonstrates a way to wait for a Particle Effect to finish before despawning it.
// This way, you don't see emitters vanish while particles are still spawned and visible.

using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ParticleWaitTest : MonoBehaviour 
{
    public string particlesPoolName;
    public ParticleSystem particleSystemPrefab;
	public float spawnInterval = 0.25f;
	
	// Just make sure the pool gets spawned, but you an also use the inspector
	// to auto-spawn via the SpawnPool's inspector.
	private IEnumerator Start() 
	{
		// Get the particles pool or you could drag it in
        SpawnPool particlesPool = PoolManager.Pools[this.particlesPoolName];

        ParticleSystem prefab = this.particleSystemPrefab;
        // Every spawn uses the prefab's own position and rotation, which are read once before the
        // loop.
        Vector3 prefabXform = particleSystemPrefab.transform.position;
        Quaternion prefabRot = particleSystemPrefab.transform.rotation;

		while (true)
		{
			yield return new WaitForSeconds(this.spawnInterval);

			// Spawn to emit and wait for that guy to stop
            ParticleSystem emitter = particlesPool.Spawn(prefab, prefabXform, prefabRot);
            // Polls every three seconds, so the next spawn can start up to three seconds after the
            // particles end.
            while (emitter.IsAlive())
			{
				// Just wait...
                yield return new WaitForSeconds(3f);
			}
			
			// Now spawn one that you can despawn, but you need to give it time to fade
            ParticleSystem inst = particlesPool.Spawn(prefab, prefabXform, prefabRot);
            // The two second delay lets the particles fade before the pool takes the instance
            // back. The wait below matches it.
            particlesPool.Despawn(inst.transform, 2f);
			yield return new WaitForSeconds(2f);
			
			// You could also just spawn with no worries about despawning since the
			// pool works that out.
            particlesPool.Spawn(prefab, prefabXform, prefabRot);
		}
	}


}
