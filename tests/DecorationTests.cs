/*
 * Runs simulated time and checks the decorations: the start-screen logo's letter colors and the
 * lamp's swing, then, in a round, the scrolling menu background, a guest's arrow, level-tinted
 * scenery and the pixelate mask's renderer swap.
 */
using UnityEngine;
using Xunit;

public class DecorationTests : GameTest
{
    [Fact]
    public void TheStartScreensLogoLightsItsLettersOneByOneThenBlinksAndItsLampSwingsForever()
    {
        Boot();
        Transform start = GUIController.Instance.startPanel.transform;
        AnimatedLogo logo = start.Find("Logo").GetComponent<AnimatedLogo>();
        Transform lamp = start.Find("Swinging Lamp");

        // Letter 0 is lit red while letter 1 is still white; within 0.3 s letter 1 turns yellow as
        // letter 0 goes back to white, so one letter is lit at a time.
        RunUntil(() => logo.sprites[0].color == Color.red && logo.sprites[1].color == Color.white, 5f);
        RunUntil(() => logo.sprites[1].color == Color.yellow, 0.3f);
        Assert.Equal(Color.white, logo.sprites[0].color);
        RunUntil(() => logo.sprites[4].color == Color.magenta, 2f);
        RunUntil(() => logo.sprites[4].color == Color.white && logo.sprites[0].color == Color.white, 1f);
        RunUntil(() => logo.sprites[4].color == Color.magenta && logo.sprites[0].color == Color.red, 1f);

        // localEulerAngles.z wraps into 0–360, so a swing to −20 degrees reads near 340; the lamp
        // goes +20, −20, then +20 again.
        RunUntil(() => lamp.localEulerAngles.z > 19f && lamp.localEulerAngles.z < 21f, 4.5f);
        RunUntil(() => lamp.localEulerAngles.z > 339f && lamp.localEulerAngles.z < 341f, 2.5f);
        RunUntil(() => lamp.localEulerAngles.z > 19f && lamp.localEulerAngles.z < 21f, 2.5f);
    }

    [Fact]
    public void ARoundsBackgroundsArrowsTintsAndPixelMasksFollowTheGame()
    {
        Boot();
        Material menuBack = GUIController.Instance.backgroundRenderer.GetComponent<Renderer>().material;
        float offset = menuBack.GetTextureOffset("_MainTex").y;
        Run(0.5f);
        // The background texture scrolls about 0.1 UV per second, which is 0.04 to 0.06 over half
        // a second.
        Assert.InRange(menuBack.GetTextureOffset("_MainTex").y - offset, 0.04f, 0.06f);
        Assert.True(Object.FindObjectOfType<LoadingScene>() == null);

        Press(KeyCode.Return, 1f);
        Person guest = null;
        RunUntil(() => (guest = Env.partyPeople.getTempPeople().Find(p => p.GetComponentInChildren<Arrow>() != null)) != null);
        Arrow arrow = guest.GetComponentInChildren<Arrow>();
        Run(0.2f);
        Assert.True((arrow.transform.position - (guest.rotateMask.position + Vector3.up * 0.7f + Vector3.back)).magnitude < 0.01f);
        RunUntil(() => { Balance(); return !guest.isMoving(); });
        // 80 frames at 1/60 s is about 1.33 s after the guest stops, and by then the arrow must be
        // gone.
        for (int i = 0; i < 80; i++)
        {
            Balance();
            Engine.Step(Frame);
        }
        Assert.True(arrow == null);

        Color level = Env.getCurrentColor();
        // Scenery is tinted from black toward the level color: the Back sprite half way, and the
        // Lights particles a third of the way.
        Assert.Equal(Color.Lerp(Color.black, level, 0.5f), Env.currentWorld.topPart.transform.Find("Back").GetComponent<PackedSprite>().color);
        Assert.Equal(Color.Lerp(Color.black, level, 1f / 3f), Env.currentWorld.topPart.transform.Find("Lights").GetComponent<ParticleSystem>().startColor);

        // With only PIXELATE special prefabs left, any special guest linked gives the pixel mask.
        Env.peopleGenerator.specialPrefabs = System.Array.FindAll(Env.peopleGenerator.specialPrefabs, p => p.specialAbility == Ability.PIXELATE);
        LinkGuestsUntil(() => Screen.Contains("[Player 1] PIXEL MASK"));
        Run(0.1f);
        EigMeshRendererChanger changer = Env.getPlayer().GetComponentInChildren<EigMeshRendererChanger>();
        Assert.True(changer.pixelMeshRenderersArray[0].enabled && !changer.normalMeshRenderersArray[0].enabled);
        // 330 frames is 5.5 s, by which point the pixel effect has ended and the normal renderers
        // are back.
        for (int i = 0; i < 330; i++)
        {
            Balance();
            Engine.Step(Frame);
        }
        Assert.True(!changer.pixelMeshRenderersArray[0].enabled && changer.normalMeshRenderersArray[0].enabled);
    }
}
