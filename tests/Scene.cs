using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: the engine and the services start from their defaults, the scene is built
/// under an inactive root (as a scene file holds it), then started as the engine would.
/// </summary>
public abstract class SceneTest
{
    protected readonly GameObject root;

    protected SceneTest()
    {
        Host.Reset();
        LocalizationText.SetLanguage(null);
        root = new GameObject("Scene");
        root.SetActive(false);
    }

    protected GameObject Make(string name, GameObject parent = null, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.parent = (parent ?? root).transform;
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    protected T Add<T>(string name, GameObject parent = null) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

    /// <summary>A tappable object: a box collider, sound effects and its script.</summary>
    protected GameObject Button(string name, GameObject parent, params Type[] components)
    {
        var go = Make(name, parent, typeof(BoxCollider2D), typeof(AudioFromAnim), typeof(AudioSource), typeof(AudioSource));
        go.GetComponent<AudioFromAnim>().sound = new AudioClip[8];
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    /// <summary>The main camera: six sources (ambient, background, catch loop) and the music child.</summary>
    protected GameObject MainCamera()
    {
        var camera = Make("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        for (int i = 0; i < 6; i++) camera.AddComponent<AudioSource>();
        Make("Music", camera, typeof(AudioSource), typeof(AudioReverbFilter), typeof(AudioLowPassFilter));
        return camera;
    }

    protected void Start()
    {
        root.SetActive(true);
        Host.Frame();
    }

    protected static int Coins => EncryptedPlayerPrefs.GetInt("coin_currency_ID");
    protected static int Jewels => EncryptedPlayerPrefs.GetInt("jewel_currency_ID");
    protected static bool Tappable(GameObject go) => go.GetComponent<Collider2D>().enabled;
    protected static bool Tappable(Component c) => Tappable(c.gameObject);
}
