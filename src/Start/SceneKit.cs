/*
 * The start: the engine's scene files are not here, so each scene the game loads by name is built
 * in code (Scenes.cs). These helpers make the GameObjects, the UI pieces and the buttons, wired
 * by name to their handlers as a scene file wires them. Missing art is a blank placeholder.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class SceneKit
{
    public static GameObject Go(string name, GameObject parent = null, string tag = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>A prefab: kept out of the scene, copied by Instantiate.</summary>
    public static GameObject Prefab(string name) => Engine.Asset(new GameObject(name));

    public static GameObject Ui(string name, GameObject parent)
    {
        GameObject go = Go(name, parent);
        go.AddComponent<RectTransform>();
        return go;
    }

    public static Text Label(string name, GameObject parent, string text = "")
    {
        var t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Img(string name, GameObject parent)
    {
        var i = Ui(name, parent).AddComponent<Image>();
        i.sprite = Blank(name);
        return i;
    }

    public static SpriteRenderer Sprite(string name, GameObject parent, string tag = null)
    {
        var r = Go(name, parent, tag).AddComponent<SpriteRenderer>();
        r.sprite = Blank(name);
        return r;
    }

    /// <summary>A button whose onClick calls target.method (with arg, if given), as a scene file holds it.</summary>
    public static Button Btn(string name, GameObject parent, UnityEngine.Object target, string method, object arg = null)
    {
        Image img = Img(name, parent);
        var b = img.gameObject.AddComponent<Button>();
        b.targetGraphic = img;
        if (target != null) b.onClick.AddPersistentListener(target, method, arg);
        return b;
    }

    public static UnityEngine.Sprite Blank(string name) => UnityEngine.Sprite.Blank(name);

    public static UnityEngine.Sprite[] Blanks(string name, int n)
    {
        var s = new UnityEngine.Sprite[n];
        for (int i = 0; i < n; i++) s[i] = Blank(name + i);
        return s;
    }

    public static AudioSource Audio(string name, GameObject parent, bool loop = false)
    {
        var a = Go(name, parent).AddComponent<AudioSource>();
        a.clip = AudioClip.Blank(name);
        a.loop = loop;
        return a;
    }
}
