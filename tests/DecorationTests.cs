using UnityEngine;
using Xunit;

public class DecorationTests : GameTest
{
    [Fact]
    public void TheLogoLightsItsLettersOneByOneThenBlinksAndALampSwingsForever()
    {
        AnimatedLogo logo = new GameObject("Logo").AddComponent<AnimatedLogo>();
        logo.sprites = new PackedSprite[5];
        for (int i = 0; i < 5; i++)
            logo.sprites[i] = SceneParts.Sprite("Letter " + i, logo.transform);
        logo.colors = new[] { Color.red, Color.yellow, Color.green, Color.cyan, Color.magenta };
        RotateTimeObject lamp = new GameObject("Lamp").AddComponent<RotateTimeObject>();

        Run(0.25f);
        Assert.Equal(Color.red, logo.sprites[0].color);
        Run(0.2f);
        Assert.Equal(Color.white, logo.sprites[0].color);
        Assert.Equal(Color.yellow, logo.sprites[1].color);
        RunUntil(() => logo.sprites[4].color == Color.magenta, 2f);
        RunUntil(() => logo.sprites[4].color == Color.white && logo.sprites[0].color == Color.white, 1f);
        RunUntil(() => logo.sprites[4].color == Color.magenta && logo.sprites[0].color == Color.red, 1f);

        RunUntil(() => Time.time >= 2.05f);
        Assert.InRange(lamp.transform.localEulerAngles.z, 19f, 21f);
        RunUntil(() => Time.time >= 4.05f);
        Assert.InRange(lamp.transform.localEulerAngles.z, 339f, 341f);
        RunUntil(() => Time.time >= 6.05f);
        Assert.InRange(lamp.transform.localEulerAngles.z, 19f, 21f);
    }

    [Fact]
    public void ARoundsBackgroundsArrowsTintsAndPixelMasksFollowTheGame()
    {
        Boot();
        Material menuBack = GUIController.Instance.backgroundRenderer.GetComponent<Renderer>().material;
        float offset = menuBack.GetTextureOffset("_MainTex").y;
        Run(0.5f);
        Assert.InRange(menuBack.GetTextureOffset("_MainTex").y - offset, 0.04f, 0.06f);
        Assert.True(Object.FindObjectOfType<LoadingScene>() == null);

        Press(KeyCode.Return, 1f);
        Person guest = null;
        RunUntil(() => (guest = Env.partyPeople.getTempPeople().Find(p => p.GetComponentInChildren<Arrow>() != null)) != null);
        Arrow arrow = guest.GetComponentInChildren<Arrow>();
        Run(0.2f);
        Assert.True((arrow.transform.position - (guest.rotateMask.position + Vector3.up * 0.7f + Vector3.back)).magnitude < 0.01f);
        RunUntil(() => { Balance(); return !guest.isMoving(); });
        for (int i = 0; i < 80; i++)
        {
            Balance();
            Engine.Step(Frame);
        }
        Assert.True(arrow == null);

        Color level = Env.getCurrentColor();
        Assert.Equal(Color.Lerp(Color.black, level, 0.5f), Env.currentWorld.topPart.transform.Find("Back").GetComponent<PackedSprite>().color);
        Assert.Equal(Color.Lerp(Color.black, level, 1f / 3f), Env.currentWorld.topPart.transform.Find("Lights").GetComponent<ParticleSystem>().startColor);

        Env.peopleGenerator.specialPrefabs = System.Array.FindAll(Env.peopleGenerator.specialPrefabs, p => p.specialAbility == Ability.PIXELATE);
        LinkGuestsUntil(() => Screen.Contains("[Player 1] PIXEL MASK"));
        Run(0.1f);
        EigMeshRendererChanger changer = Env.getPlayer().GetComponentInChildren<EigMeshRendererChanger>();
        Assert.True(changer.pixelMeshRenderersArray[0].enabled && !changer.normalMeshRenderersArray[0].enabled);
        for (int i = 0; i < 330; i++)
        {
            Balance();
            Engine.Step(Frame);
        }
        Assert.True(!changer.pixelMeshRenderersArray[0].enabled && changer.normalMeshRenderersArray[0].enabled);
    }
}
