/*
 * From Start, spawns the particle prefab at this object's position and rotation every
 * spawnInterval seconds, without end, through the pool named by poolName.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ReallySimpleParticleSpawner : MonoBehaviour 
{
	public string poolName;
    public ParticleSystem prefab;
	public float spawnInterval = 1f;
	
	
	private void Start()
	{
		StartCoroutine(ParticleSpawner());
	}
	
	IEnumerator ParticleSpawner()
	{
		while (true)
		{
            PathologicalGames.PoolManager.Pools[this.poolName].Spawn(prefab, this.transform.position, this.transform.rotation);
			
			yield return new WaitForSeconds(spawnInterval); 
		}
	}
}
