/*
 * Handles a level backdrop: its top and bottom UI panels slide in after a short delay, and a chain
 * of ground pieces is built once. spawnInitialGrounds builds the ground chain and fills the
 * renderer and particle lists that checkSpawnGround reads, so it must run first. Initialize must
 * run before spawnInitialGrounds because the ground layer comes from the environment.
 */
using UnityEngine;
using System.Collections;using System.Collections.Generic;

public class World : MonoBehaviour
{
    public UIPanel topPart;
    public UIPanel bottomPart;
    public string worldName = "CASTLE";
    public Transform firstGroundPos;
    public GameObject groundPrefab;
    /// <summary>
    /// Number of ground pieces that spawnInitialGrounds chains end to end.
    /// </summary>
    protected int initialGrounds = 50;
    List<Renderer> groundsRenderers;
    protected List<ParticleSystem> particleSystems;

    public Transform initialTopPos;
    public Transform initialBottomPos;
    public int worldId;

    protected float showTimeout = 0.3f;

    Environment environment;
    
	// Use this for initialization
	public void Initialize(Environment env)
    {
        environment = env;
	}

    public void hide()
    {
        topPart.Dismiss();
        bottomPart.Dismiss();
    }

    public void show()
    {
        // Resets both panels to their start positions before bringing them in, so they always
        // slide in from the same place.
        topPart.transform.position = initialTopPos.position;
        bottomPart.transform.position = initialBottomPos.position;

        StartCoroutine(scheduledShow(showTimeout));
    }

    IEnumerator scheduledShow(float t)
    {
        yield return new WaitForSeconds(t);
        topPart.BringIn();
        bottomPart.BringIn();
    }

    public void checkSpawnGround(float camZ, Color minColor, Color maxColor)
    {
        for (int i = 0; i < groundsRenderers.Count; i++)
        {
            // Maps how far ahead of the camera an object is onto a colour blend. At 20 units, 20 /
            // 10 = 2 and 1 / 2 = 0.5, giving the midpoint colour. At 5 units the value is 2, which
            // clamps to 1 and gives maxColor. An object behind the camera gives a negative value,
            // which clamps to 0.01, close to minColor.
            float dist = groundsRenderers[i].transform.position.z - camZ;
            dist /= 10f;
            dist = 1f / dist;
            dist = Mathf.Clamp(dist, 0.01f, 1f);
            groundsRenderers[i].material.color = Color.Lerp(minColor, maxColor, dist);
        }

        for (int i = 0; i < particleSystems.Count; i++)
        {
            float dist = particleSystems[i].transform.position.z - camZ;
            dist /= 10f;
            dist = 1f / dist;
            dist = Mathf.Clamp(dist, 0.01f, 1f);
            Color col = Color.Lerp(minColor, maxColor, dist);
            // The same distance-to-colour mapping, applied to each particle system's start colour.
            particleSystems[i].startColor = col;
        }
    }

    public void spawnInitialGrounds(Transform leftTr, Transform rightTr)
    {
        groundsRenderers = new List<Renderer>();
        particleSystems = new List<ParticleSystem>();
        // Takes the particle systems already under this world before any ground is created; each
        // new ground's particle systems are added in the loop.
        particleSystems.AddRange(GetComponentsInChildren<ParticleSystem>());
        Vector3 pos = firstGroundPos.position;
        if (groundPrefab != null)
        {
            for (int i = 0; i < initialGrounds; i++)
            {
                GameObject newGround = (GameObject)Instantiate(groundPrefab, pos, Quaternion.identity);
                GroundObject ground = newGround.GetComponent<GroundObject>();
                // The next piece starts where this one ends, so the pieces form one continuous
                // strip.
                pos = ground.end.position;
                newGround.transform.parent = firstGroundPos.parent;
                groundsRenderers.AddRange(ground.currentRenderers);
                ParticleSystem[] ps = newGround.GetComponentsInChildren<ParticleSystem>();
                particleSystems.AddRange(ps);
                EnvironmentFactory.SetLayer(newGround, environment.LayerID);
            }
        }

        // Gives every moving object under this world the same left and right transforms.
        WorldMovingObject[] wmos = GetComponentsInChildren<WorldMovingObject>();
        for (int i = 0; i < wmos.Length; i++)
            wmos[i].init(leftTr, rightTr);
    }
}
