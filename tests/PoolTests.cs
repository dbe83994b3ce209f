/*
 * Loads the pool example scene, runs it for six seconds and checks the examples' logged spawn and
 * despawn messages. It then counts the Audio pool's child instances to show they were reused
 * rather than multiplied.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PoolTests : GameTest
{
    [Fact]
    public void ThePoolExamplesSpawnAndReuseTheirInstancesAndSayWhatTheyDo()
    {
        SceneManager.LoadScene("pools");
        Run(6f);
        Assert.Contains("Delegate ran for pool Audio", Screen);
        Assert.Contains("OnSpawnedExample | OnSpawned running for 'Sound001' in pool 'Audio'.", Screen);
        // The expected strings match the examples' printed messages character for character.
        Assert.Contains("OnSpawnedExample | OnDespawned unning for 'Sound001' in pool 'Audio'.", Screen);
        Assert.Contains("OnSpawnedExample | OnDespawned unning for 'Sparks001' in pool 'Particles'.", Screen);
        // The first and last positions of this text differ only if Sparks001 was spawned at least
        // twice.
        Assert.True(Screen.IndexOf("OnSpawned running for 'Sparks001'") < Screen.LastIndexOf("OnSpawned running for 'Sparks001'"));

        SpawnPool audio = PoolManager.Pools["Audio"];
        int musics = 0, sounds = 0;
        // A pool's instances are children of its transform. One Music and one Sound after repeated
        // spawns means each instance was reused.
        foreach (Transform instance in audio.transform)
        {
            musics += instance.name.StartsWith("Music") ? 1 : 0;
            sounds += instance.name.StartsWith("Sound") ? 1 : 0;
        }
        Assert.Equal(1, musics);
        Assert.Equal(1, sounds);
        Assert.Empty(Engine.Exceptions);
    }
}
