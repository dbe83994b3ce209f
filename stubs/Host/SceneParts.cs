// Stand-in for the engine's scene and prefab files: small helpers that the scene setups use to
// build objects in code. Art is a blank placeholder throughout.
using System.Collections.Generic;
using UnityEngine;

public static class SceneParts
{
    public static GameObject Go(string name, Transform parent, Vector3 localPosition = default(Vector3))
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
            go.layer = parent.gameObject.layer;
        }
        go.transform.localPosition = localPosition;
        return go;
    }

    public static T Add<T>(string name, Transform parent, Vector3 localPosition = default(Vector3)) where T : Component
    {
        return Go(name, parent, localPosition).AddComponent<T>();
    }

    public static UIPanel Panel(string name, Transform parent)
    {
        return Add<UIPanel>(name, parent);
    }

    public static SpriteText Text(string name, Transform parent)
    {
        return Add<SpriteText>(name, parent);
    }

    public static PackedSprite Sprite(string name, Transform parent, Vector3 localPosition = default(Vector3))
    {
        return Add<PackedSprite>(name, parent, localPosition);
    }

    /// <summary>
    /// A menu button: pressing it invokes method on target; its highlight panel, named after the
    /// label, shows while it has the focus.
    /// </summary>
    public static FocusedButton Button(string label, Transform parent, MonoBehaviour target, string method, List<FocusedButton> list)
    {
        GameObject go = Go(label + " Button", parent);
        UIButton button = go.AddComponent<UIButton>();
        button.scriptWithMethodToInvoke = target;
        button.methodToInvoke = method;
        FocusedButton focused = go.AddComponent<FocusedButton>();
        focused.button = button;
        focused.panel = Panel(label + " (focused)", go.transform);
        if (list != null)
            list.Add(focused);
        return focused;
    }

    /// <summary>
    /// Up and down move between the buttons in order.
    /// </summary>
    public static void Column(params FocusedButton[] buttons)
    {
        for (int i = 0; i + 1 < buttons.Length; i++)
        {
            buttons[i].downButton = buttons[i + 1];
            buttons[i + 1].upButton = buttons[i];
        }
    }

    /// <summary>
    /// Left and right move between the buttons in order.
    /// </summary>
    public static void Row(params FocusedButton[] buttons)
    {
        for (int i = 0; i + 1 < buttons.Length; i++)
        {
            buttons[i].rightButton = buttons[i + 1];
            buttons[i + 1].leftButton = buttons[i];
        }
    }

    public static T Screen<T>(string name, Transform parent) where T : GameScreen
    {
        T screen = Add<T>(name, parent);
        screen.panels = new[] { screen.gameObject.AddComponent<UIPanel>() };
        screen.buttons = new List<FocusedButton>();
        return screen;
    }

    public static T Asset<T>(T part) where T : Component
    {
        Engine.MakeAsset(part.gameObject);
        return part;
    }

    public static AudioClip[] Clips(params string[] names)
    {
        AudioClip[] clips = new AudioClip[names.Length];
        for (int i = 0; i < names.Length; i++)
            clips[i] = new AudioClip { name = names[i], length = 1f };
        return clips;
    }
}
