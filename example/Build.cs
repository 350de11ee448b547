using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Short hands for the scene builders: objects, children and placeholder art, as the editor would hold them.
/// </summary>
public static class Build
{
    /// <summary>A child object (or a root when parent is null), inactive when asked, with the given components.</summary>
    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static GameObject Obj(string name, GameObject parent, params Type[] components)
    {
        return Obj(name, parent == null ? null : parent.transform, components);
    }

    /// <summary>A child carrying one component, returned.</summary>
    public static T Comp<T>(string name, GameObject parent) where T : Component
    {
        return Obj(name, parent, typeof(T)).GetComponent<T>();
    }

    public static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    public static Text Text(string name, GameObject parent) { return Comp<Text>(name, parent); }

    /// <summary>The object's button (added when it has none), its click wired to the action.</summary>
    public static GameObject Click(GameObject go, UnityAction action)
    {
        Button button = go.GetComponent<Button>();
        if (button == null) button = go.AddComponent<Button>();
        button.onClick.AddListener(action);
        return go;
    }

    /// <summary>A button whose click is the graph's UI event: the event sent to the game FSM.</summary>
    public static GameObject EventButton(GameObject go, string eventName)
    {
        ButtonEvent e = go.AddComponent<ButtonEvent>();
        e.EventName = eventName;
        return Click(go, e.Send);
    }

    public static Image Image(string name, GameObject parent) { return Comp<Image>(name, parent); }

    /// <summary>A cost frame: a `Price` text and an `Icon` image.</summary>
    public static GameObject PriceFrame(string name, GameObject parent)
    {
        GameObject frame = Obj(name, parent);
        Text("Price", frame);
        Image("Icon", frame);
        return frame;
    }

    /// <summary>A blank placeholder sprite or clip, named for what it stands for.</summary>
    public static Sprite Sprite(string name) { return Assets.Find<Sprite>(name); }

    public static AudioClip Clip(string name) { return Assets.Find<AudioClip>(name); }

    public static SoundInfo Sound(string name) { return new SoundInfo { Sound = Clip(name) }; }
}
