/*
 * Creates game objects and sets up their components so each part of a scene builder takes one
 * line. Obj creates and places an object, Add attaches a component, and Text, Img, Btn and Sphere
 * set up the common components on top of that. Sprite and Clip cache placeholder assets by name in
 * static dictionaries, so every call with the same name returns the same instance for as long as
 * the program runs. State and Anim turn clip descriptions and transition strings into an
 * Animator's controller.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helpers that keep the scene builders short: objects, texts, images, buttons, placeholder assets
/// named after their role, and animator data.
/// </summary>
static class Build
{
    /// <summary>
    /// The parent is set before the local position, so x, y and z are relative to the parent, or to
    /// the world when there is none. Activation comes last.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        if (parent != null)
        {
            g.transform.parent = parent.transform;
        }
        g.transform.localPosition = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    public static T Add<T>(GameObject g) where T : Component, new() => g.AddComponent<T>();

    public static TextMeshProUGUI Text(string name, GameObject parent, string text = "", bool active = true)
    {
        var t = Add<TextMeshProUGUI>(Obj(name, parent, active));
        t.text = text;
        return t;
    }

    /// <summary>
    /// A null sprite name leaves the image without a sprite. The default fill of 1 is full.
    /// </summary>
    public static Image Img(string name, GameObject parent, string sprite = null, bool active = true, float fill = 1f)
    {
        var image = Add<Image>(Obj(name, parent, active));
        image.sprite = sprite == null ? null : Sprite(sprite);
        image.fillAmount = fill;
        return image;
    }

    /// <summary>
    /// The button's image uses the sprite named after the button itself, so Btn("GunSelect", …)
    /// looks up the sprite "GunSelect".
    /// </summary>
    public static Button Btn(string name, GameObject parent, bool active = true)
    {
        var image = Img(name, parent, name, active);
        return Add<Button>(image.gameObject);
    }

    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    // Blank placeholders, one per role.
    public static Sprite Sprite(string name) => sprites.TryGetValue(name, out var s) ? s : sprites[name] = new Sprite(name);
    /// <summary>
    /// Keeps the order of the names, so index 0 is the first name. A repeated name gives the same
    /// cached instance twice.
    /// </summary>
    public static Sprite[] Sprites(params string[] names) => names.Select(Sprite).ToArray();
    public static AudioClip Clip(string name) => clips.TryGetValue(name, out var c) ? c : clips[name] = new AudioClip(name);
    /// <summary>
    /// Each name gets its index from 0 as a suffix: Clips("coin", 2) gives coin0 and coin1.
    /// </summary>
    public static AudioClip[] Clips(string name, int count) => Enumerable.Range(0, count).Select(i => Clip(name + i)).ToArray();

    public static AnimationClip State(string name, float length, bool loop, params (float time, string method)[] events) => new AnimationClip
    {
        name = name,
        length = length,
        isLooping = loop,
        events = events.Select(e => new AnimationEvent { time = e.time, functionName = e.method }).ToArray(),
    };

    // transitions: "trigger>state" or "param=value>state"; a trigger without one leads to the state of its name
    public static Animator Anim(GameObject g, AnimationClip[] states, params string[] transitions)
    {
        // states must not be empty, because the first one is the default. Each transition is split
        // at '>', so "isShield=true>open" maps the key "isShield=true" to the state "open". A
        // string with no '>' throws IndexOutOfRangeException, and two strings with the same key
        // make ToDictionary throw.
        var animator = Add<Animator>(g);
        animator.runtimeAnimatorController = new RuntimeAnimatorController
        {
            defaultState = states[0].name,
            animationClips = states,
            transitions = transitions.Select(t => t.Split('>')).ToDictionary(t => t[0], t => t[1]),
        };
        return animator;
    }

    public static AudioSource Source(GameObject g) => Add<AudioSource>(g);

    public static SphereCollider Sphere(GameObject g, float radius, bool trigger = false)
    {
        var c = Add<SphereCollider>(g);
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// Searches direct children only and returns the first one whose name matches, or null when
    /// none does.
    /// </summary>
    public static Transform Child(GameObject g, string name)
    {
        for (int i = 0; i < g.transform.childCount; i++)
        {
            if (g.transform.GetChild(i).name == name)
            {
                return g.transform.GetChild(i);
            }
        }
        return null;
    }

    /// <summary>
    /// Returns its argument, so the call can wrap the object it registers, as in
    /// Prefab(Obj("Explosion")).
    /// </summary>
    public static GameObject Prefab(GameObject g)
    {
        Engine.MakePrefab(g);
        return g;
    }
}
