// The start: plays the engine's part. It builds a small scene of the game's real classes, runs
// frames, taps and presses keys, and prints what changed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Creates a GameObject under parent and adds one component per given type, in order, so a type
    /// listed twice gives two components.
    /// </summary>
    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    /// <summary>
    /// A Make object plus a BoxCollider2D to take taps and an AudioFromAnim with the AudioSource at
    /// index 0 that its PlayAudioSFX uses.
    /// </summary>
    static GameObject Button(string name, GameObject parent, params Type[] components)
    {
        var go = Make(name, parent, components);
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<AudioFromAnim>();
        go.AddComponent<AudioSource>();
        return go;
    }

    static void Main()
    {
        var scene = new GameObject("Scene");
        // The scene stays inactive until every reference below is wired, so, as in Unity, no Awake
        // or OnEnable runs against half-built objects.
        scene.SetActive(false);

        // Two AudioSources because AudioFromAnim.PlayAudioBackground1 takes index 1 of the main
        // camera's sources; the MainCamera tag lets Camera.main find this object.
        var camera = Make("Main Camera", scene, typeof(Camera), typeof(AudioSource), typeof(AudioSource));
        camera.tag = "MainCamera";
        // Music must be the camera's child 0: GameLogic.MusicLoop plays that child's AudioSource,
        // and the music check below reads the same one.
        Make("Music", camera, typeof(AudioSource), typeof(AudioReverbFilter), typeof(AudioLowPassFilter));

        // The part arrays run in parallel, one entry per part, so all four hold two entries.
        var fish = new Fishes
        {
            fishID = 0, climateNumber = 1, partName = new[] { "Body", "FinRight" },
            assetsPositions = new[] { Vector3.zero, new Vector3(0.3f, 0.1f) }, sprites = new[] { new Sprite(), new Sprite() },
            sortLayer = new[] { 0, 1 },
        };
        var logicObject = Make("GameLogic", scene);
        // Kept inactive, so GameLogic's Awake and Start never run here: Instance is not set,
        // FishNumbers is not seeded and it starts no music loop.
        logicObject.SetActive(false);
        var gameLogic = logicObject.AddComponent<GameLogic>();
        gameLogic.fishes = new List<Fishes> { fish };

        var background = Make("Background", scene);
        background.SetActive(false);
        var mainMenu = Make("MainMenu", scene);
        mainMenu.SetActive(false);

        // Title screen: one tank slot holding a fish of three parts.
        var title = Make("Title", scene);
        var tank = Make("Tank", Make("TitleTank", title), typeof(AudioSource));
        var slot = Make("Slot0", tank);
        // The slot starts hidden; the first print reports whether it is shown after the first
        // frame.
        slot.SetActive(false);
        var slotFish = Make("Fish", slot, typeof(Animator));
        var body = Make("Body", slotFish, typeof(Animator));
        // Body gets three renderer children, Part0 to Part2, and the first print lists their names
        // as they stand after the first frame.
        for (int i = 0; i < 3; i++) Make("Part" + i, body, typeof(SpriteRenderer));
        var fade = Make("Fade", scene, typeof(Animator)).GetComponent<Animator>();
        var fishBuild = tank.AddComponent<FishBuild>();
        fishBuild.fade = fade;
        fishBuild.gameLogic = gameLogic;
        fishBuild.backGround = background;
        fishBuild.mainMenu = mainMenu;

        // Settings panel, with the tips and about panels closed.
        var settings = Make("Settings", scene);
        var banner = Make("SettingsBanner", settings, typeof(Animator), typeof(Execute));
        var cancel = Button("CancelSettings", banner, typeof(CancelSettings)).GetComponent<CancelSettings>();
        var musicTexts = Make("MusicTexts", banner);
        var sfxTexts = Make("SfxTexts", banner);
        var labels = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Labels in order MusicOn, MusicOff, SfxOn and SfxOff: indices 0 and 1 go under
            // musicTexts, 2 and 3 under sfxTexts.
            labels[i] = Button(new[] { "MusicOn", "MusicOff", "SfxOn", "SfxOff" }[i], i < 2 ? musicTexts : sfxTexts, typeof(EasyFontTextMesh));
            // musicSfx runs from 1 to 4 in that order; for example, i = 1 gives MusicOff the value
            // 2.
            labels[i].AddComponent<MusicSFX>().musicSfx = i + 1;
        }
        var tips = Make("TipsBanner", scene, typeof(Execute));
        // The tips and about panels start inactive, so their Execute.execute stays false, as its
        // OnEnable has not run.
        tips.SetActive(false);
        var about = Make("AboutBanner", scene, typeof(Execute));
        about.SetActive(false);
        cancel.mainMenu = mainMenu;
        cancel.tipSecretsBanner = tips;
        cancel.aboutusBanner = about;
        // The same animator goes to SettingsButton below, so opening and closing settings share
        // one fade object.
        cancel.fadeSettings = Make("FadeSettings", scene, typeof(Animator)).GetComponent<Animator>();

        var settingsButton = Button("SettingsButton", mainMenu, typeof(SettingsButton)).GetComponent<SettingsButton>();
        settingsButton.mainMenu = mainMenu;
        settingsButton.settingsBanner = banner;
        settingsButton.musicTexts = musicTexts;
        settingsButton.sfxTexts = sfxTexts;
        settingsButton.fadeSettings = cancel.fadeSettings;

        // The code field: SecretCodes with the code this scene hands in.
        var codes = Make("SecretCodes", scene, typeof(AudioFromAnim), typeof(AudioSource));
        Make("Placeholder", Make("Text Area", codes), typeof(Text));
        var secretCodes = codes.AddComponent<SecretCodes>();
        // Setting this field's text to a new value raises onValueChanged, so the CATFISH1
        // assignment below fires any listener on it.
        secretCodes.codeText = Make("CodeField", scene, typeof(InputField)).GetComponent<InputField>();
        secretCodes.codesWinner = new[] { "CATFISH1" };

        // The fish of slot 0 has been caught at size 2.
        EncryptedPlayerPrefs.SetString("FishNumbers", "2" + new string('0', 80));

        Console.WriteLine("== start");
        scene.SetActive(true);
        Host.Frame();
        Console.WriteLine("title shown: " + title.activeInHierarchy + ", tank slot shown: " + slot.activeSelf
            + ", fish scale: " + slotFish.transform.localScale.x + ", parts: " + body.transform.GetChild(0).name + ", "
            + body.transform.GetChild(1).name + ", " + body.transform.GetChild(2).name);
        Host.Run(4.3f);
        Console.WriteLine("after 4.3 s: title shown: " + title.activeInHierarchy + ", main menu shown: " + mainMenu.activeSelf
            + ", settings shown: " + settings.activeSelf + ", music saved: " + PlayerPrefs.GetInt("music"));

        Console.WriteLine("== tap settings");
        Host.Tap(settingsButton.gameObject);
        Host.Run(0.4f);
        Console.WriteLine("settings shown: " + settings.activeSelf + ", menu button tappable: " + settingsButton.GetComponent<BoxCollider2D>().enabled
            + ", music on label locked: " + !labels[0].GetComponent<BoxCollider2D>().enabled);

        Console.WriteLine("== tap music off, then music on");
        // Child 0 of the camera is the Music object; its AudioSource's isPlaying shows whether
        // music is on.
        var music = camera.transform.GetChild(0).GetComponent<AudioSource>();
        Host.Tap(labels[1]);
        Console.WriteLine("music saved: " + PlayerPrefs.GetInt("music") + ", music playing: " + music.isPlaying);
        Host.Tap(labels[0]);
        Console.WriteLine("music saved: " + PlayerPrefs.GetInt("music") + ", music playing: " + music.isPlaying);

        Console.WriteLine("== press Escape");
        Host.Key(KeyCode.Escape);
        Host.Run(0.4f);
        Console.WriteLine("settings shown: " + settings.activeSelf + ", menu button tappable: " + settingsButton.GetComponent<BoxCollider2D>().enabled);

        Console.WriteLine("== enter the code CATFISH1");
        secretCodes.codeText.text = "CATFISH1";
        // EncryptedPlayerPrefs.GetInt decrypts and parses the saved value, giving 0 for a key
        // never saved.
        Console.WriteLine("coins: " + EncryptedPlayerPrefs.GetInt("coin_currency_ID") + ", jewels: " + EncryptedPlayerPrefs.GetInt("jewel_currency_ID")
            + ", code used: " + EncryptedPlayerPrefs.GetInt("UsedCode0") + ", field: " + secretCodes.codeText.text);
        // Read as a plain string, the saved coins show the Base64 ciphertext that
        // EncryptedPlayerPrefs stores, not the number.
        Console.WriteLine("saved coins as stored: " + PlayerPrefs.GetString("coin_currency_ID"));
    }
}
