// Stand-in for the pool examples' scene file: the SpawnPools named as the example scripts expect
// ("Audio", "Particles") and their prefabs, blank placeholders; loaded by "dotnet run -- pools".
using UnityEngine;
using PathologicalGames;
using static SceneParts;

public static class PoolSceneSetup
{
    public static void Build()
    {
        AudioSource sound = Add<AudioSource>("Sound", null);
        sound.clip = new AudioClip { name = "Pop", length = 0.5f };
        sound.gameObject.AddComponent<OnSpawnedExample>();
        AudioSource music = Add<AudioSource>("Music", null);
        music.clip = new AudioClip { name = "Tune", length = 10f };
        ParticleSystem particles = Add<ParticleSystem>("Sparks", null);
        particles.gameObject.AddComponent<OnSpawnedExample>();
        Asset(sound);
        Asset(music);
        Asset(particles);

        Add<OnCreatedDelegateExample>("OnCreatedDelegateExample", null);
        GameObject audio = Go("Audio", null);
        audio.AddComponent<SpawnPool>().poolName = "Audio";
        ReallySimpleAudioSpawner audioSpawner = audio.AddComponent<ReallySimpleAudioSpawner>();
        audioSpawner.prefab = sound;
        audioSpawner.musicPrefab = music;

        GameObject particlePool = Go("Particles", null);
        particlePool.AddComponent<SpawnPool>().poolName = "Particles";
        ReallySimpleParticleSpawner particleSpawner = Add<ReallySimpleParticleSpawner>("ParticleSpawner", null);
        particleSpawner.poolName = "Particles";
        particleSpawner.prefab = particles;
        ParticleWaitTest waitTest = Add<ParticleWaitTest>("ParticleWaitTest", null);
        waitTest.particlesPoolName = "Particles";
        waitTest.particleSystemPrefab = particles;
    }
}
