// Stand-in for the engine's scene file "loading": its objects built in code as the engine would
// load them (art is blank): the LoadingScene with its background, fade animation and parent.
using UnityEngine;

public static class LoadingSceneSetup
{
    public static void Build()
    {
        GameObject root = new GameObject("Loading");
        LoadingScene loading = root.AddComponent<LoadingScene>();
        loading.levelName = "game";
        loading.paretnObj = root;

        UIPanel background = SceneParts.Panel("Loading Background", root.transform);
        background.gameObject.AddComponent<MeshRenderer>();
        background.IsShown = true;
        loading.backgroundRenderer = background;

        GameObject fade = SceneParts.Go("Loading Fade", root.transform);
        Animation animation = fade.AddComponent<Animation>();
        animation.AddClip(new AnimationClip { name = "Fade_Loading", length = 0.3f }, "Fade_Loading");
        animation.AddClip(new AnimationClip { name = "FadeIn_Loading", length = 0.3f }, "FadeIn_Loading");
        loading.fadePanelAnim = animation;
    }
}
