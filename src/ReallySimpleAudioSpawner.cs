using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ReallySimpleAudioSpawner : MonoBehaviour 
{
    public AudioSource prefab;
    public AudioSource musicPrefab;
    private SpawnPool pool;
    public float spawnInterval = 2f;
	
	private void Start()
	{
		// This needs a SpawnPool on the same GameObject. Without one, pool is null and the first
		// Spawn throws.
		pool = GetComponent<SpawnPool>();

		StartCoroutine(Spawner());

		if (musicPrefab != null) StartCoroutine(MusicSpawner());
	}

	/// <summary>
	/// Once we start this coroutine there are never instances that aren't live highlighted
	/// instances running off a prefab. We simply spawn watch them despawn themselves.
	/// </summary>
	IEnumerator MusicSpawner()
	{
		// It demonstrates how Spawning truely reuses them and why you shoulnd't call despawn
		// on a one shot emitter.
        AudioSource music = pool.Spawn(musicPrefab);
        // The music is despawned after two seconds, and the next Spawn takes back that same pooled
        // instance.
        yield return new WaitForSeconds(2);

        pool.Despawn(music.transform);
		
		// The music prefab will get reused
		yield return new WaitForSeconds(1);
        music = pool.Spawn(musicPrefab);

		// Allow to play longer
        yield return new WaitForSeconds(2);

		// Notice you can access the instance directly like a regular reference
		music.Stop();

		// Give the sound a chance to finish and show that they are pooled.
		yield return new WaitForSeconds(1);
		music = pool.Spawn(musicPrefab);

		// Allow to play longer
        yield return new WaitForSeconds(2);

		// Notice you can access the instance directly like a regular reference
		music.Stop();
	}
	
	IEnumerator Spawner()
	{
		while (true)
		{
            // Each loop spawns another instance and never despawns it, so the pool has to reclaim
            // finished sounds itself.
            AudioSource instance = pool.Spawn(prefab, this.transform.position, this.transform.rotation);
			instance.pitch = Random.Range(0.7f, 1.4f);
			
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
