/*
 * These tests cover the settings panel and its two sub-panels, tips and about, all built fresh for
 * each test by the constructor, since xunit creates a new instance per test. Labels 1 to 4 are
 * music on, music off, sound on and sound off. A label takes taps only while it is not the current
 * choice, so the tests compare those collider states against the saved music and SFX prefs.
 * Opening and closing animate for about 0.35 s, with colliders blocked until the animation ends.
 * The audio tests add a camera and GameLogic so the labels can start and stop the real sources.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    readonly GameObject menu, settings, banner, tips, about;
    readonly GameObject[] labels = new GameObject[4];
    readonly SettingsButton settingsButton;
    readonly CancelSettings cancel;
    readonly TipsSecret tipsButton;
    readonly CancelTips cancelTips;
    readonly CancelAboutUs cancelAbout;
    readonly InputField codeField;

    public MenuTests()
    {
        menu = Make("MainMenu");
        settings = Make("Settings");
        banner = Make("SettingsBanner", settings, typeof(Animator), typeof(Execute));
        cancel = Button("CancelSettings", banner, typeof(CancelSettings)).GetComponent<CancelSettings>();
        var musicTexts = Make("MusicTexts", banner);
        var sfxTexts = Make("SfxTexts", banner);
        for (int i = 0; i < 4; i++)
        {
            // Labels 1 and 2 go under musicTexts and labels 3 and 4 under sfxTexts. Their musicSfx
            // value is their 1-based number.
            labels[i] = Button("Label" + (i + 1), i < 2 ? musicTexts : sfxTexts, typeof(EasyFontTextMesh));
            labels[i].AddComponent<MusicSFX>().musicSfx = i + 1;
        }
        tips = Make("TipsBanner", Make("Tips"), typeof(Animator), typeof(Execute));
        about = Make("AboutBanner", Make("About"), typeof(Animator), typeof(Execute));
        // Tips and about start hidden. Escape closes settings only while both are hidden.
        tips.transform.parent.gameObject.SetActive(false);
        about.transform.parent.gameObject.SetActive(false);
        cancel.mainMenu = menu;
        cancel.tipSecretsBanner = tips;
        cancel.aboutusBanner = about;
        cancel.fadeSettings = Add<Animator>("FadeSettings");
        settingsButton = Button("SettingsButton", menu, typeof(SettingsButton)).GetComponent<SettingsButton>();
        settingsButton.mainMenu = menu;
        settingsButton.settingsBanner = banner;
        settingsButton.musicTexts = musicTexts;
        settingsButton.sfxTexts = sfxTexts;
        settingsButton.fadeSettings = cancel.fadeSettings;

        codeField = Add<InputField>("CodeField");
        // The code field starts locked so the tips test can show it unlocks only after the open
        // animation.
        codeField.interactable = false;
        tipsButton = Button("TipsButton", banner, typeof(TipsSecret)).GetComponent<TipsSecret>();
        tipsButton.tipsBanner = tips;
        tipsButton.secretCode = codeField;
        tipsButton.fadeTips = Add<Animator>("FadeTips");
        cancelTips = Button("CancelTips", tips, typeof(CancelTips)).GetComponent<CancelTips>();
        cancelTips.settingsBanner = banner;
        cancelTips.musicTexts = musicTexts;
        cancelTips.sfxTexts = sfxTexts;
        cancelTips.secretCodes = codeField;
        cancelTips.fadeTips = tipsButton.fadeTips;
        cancelAbout = Button("CancelAbout", about, typeof(CancelAboutUs)).GetComponent<CancelAboutUs>();
        cancelAbout.settingsBanner = banner;
        cancelAbout.musicTexts = musicTexts;
        cancelAbout.sfxTexts = sfxTexts;
        cancelAbout.fadeAboutUs = Add<Animator>("FadeAbout");
    }

    /// <summary>
    /// Whether each of the four labels takes taps, in label order.
    /// </summary>
    bool[] LabelsTappable => System.Array.ConvertAll(labels, Tappable);

    /// <summary>
    /// The 0.35 s wait lets the open animation finish, so the panel's colliders are live when the
    /// test goes on.
    /// </summary>
    void OpenSettings()
    {
        Host.Tap(settingsButton.gameObject);
        Host.Run(0.35f);
    }

    [Fact]
    public void SettingsOpensWithTheSavedMusicAndSoundLabelsLocked()
    {
        PlayerPrefs.SetInt("music", 1);
        PlayerPrefs.SetInt("SFX", 0);
        Start();
        Assert.False(settings.activeSelf);

        Host.Tap(settingsButton.gameObject);
        Assert.True(settings.activeSelf);
        Assert.False(Tappable(settingsButton));
        Assert.True(cancel.fadeSettings.GetBool("Fade") && banner.GetComponent<Animator>().GetBool("Grow"));
        Host.Run(0.35f);
        Assert.True(Tappable(cancel));
        // With music 1 and SFX 0, music-on and sound-off are the current choices and stay locked.
        // That gives {false, true, true, false}.
        Assert.Equal(new[] { false, true, true, false }, LabelsTappable);
    }

    [Fact]
    public void SettingsClosesByTapAndGivesTheMenuItsCollidersBack()
    {
        Start();
        OpenSettings();
        Host.Tap(cancel.gameObject);
        // Tapping cancel blocks it at once and starts the shrink. The menu button only takes taps
        // again once the 0.35 s close has finished.
        Assert.False(Tappable(cancel));
        Assert.False(banner.GetComponent<Animator>().GetBool("Grow"));
        Host.Run(0.35f);
        Assert.False(settings.activeSelf);
        Assert.True(Tappable(settingsButton));
    }

    [Fact]
    public void EscapeClosesSettingsOnlyWhileNeitherTipsNorAboutIsOpen()
    {
        Start();
        OpenSettings();
        // Each sub-panel is shown by hand to check that Escape leaves settings open while either
        // one is visible.
        tips.transform.parent.gameObject.SetActive(true);
        Host.Key(KeyCode.Escape);
        Host.Run(0.35f);
        Assert.True(settings.activeSelf);
        tips.transform.parent.gameObject.SetActive(false);
        about.transform.parent.gameObject.SetActive(true);
        Host.Key(KeyCode.Escape);
        Host.Run(0.35f);
        Assert.True(settings.activeSelf);
        about.transform.parent.gameObject.SetActive(false);

        Host.Key(KeyCode.Escape);
        Host.Run(0.35f);
        Assert.False(settings.activeSelf);
        Assert.True(Tappable(settingsButton));
    }

    [Fact]
    public void TipsOpenWithAUsableCodeFieldAndCloseRestoringTheSavedToggles()
    {
        PlayerPrefs.SetInt("music", 0);
        PlayerPrefs.SetInt("SFX", 1);
        Start();
        OpenSettings();
        Host.Tap(tipsButton.gameObject);
        Assert.True(tips.transform.parent.gameObject.activeSelf);
        // While tips is open, the settings cancel and labels stay blocked. The code field unlocks
        // only after 0.35 s.
        Assert.False(Tappable(cancel) || Tappable(labels[0]));
        Assert.False(codeField.interactable);
        Host.Run(0.35f);
        Assert.True(codeField.interactable && Tappable(cancelTips));

        Host.Tap(cancelTips.gameObject);
        Assert.False(codeField.interactable);
        Host.Run(0.35f);
        Assert.False(tips.transform.parent.gameObject.activeSelf);
        Assert.True(Tappable(cancel));
        // Closing tips restores the labels from the saved prefs. With music 0 and SFX 1 that gives
        // {true, false, false, true}.
        Assert.Equal(new[] { true, false, false, true }, LabelsTappable);
    }

    [Fact]
    public void AboutClosesByTapOrEscapeAndASavedValueOtherThan0Or1LeavesBothTogglesOpen()
    {
        // A music value of 2 matches neither choice, so both music labels stay open. SFX 1 locks
        // sound-on, giving {true, true, false, true}.
        PlayerPrefs.SetInt("music", 2);
        PlayerPrefs.SetInt("SFX", 1);
        Start();
        OpenSettings();
        foreach (var close in new System.Action[] { () => Host.Tap(cancelAbout.gameObject), () => Host.Key(KeyCode.Escape) })
        {
            about.transform.parent.gameObject.SetActive(true);
            about.GetComponent<Animator>().SetBool("Grow", true);
            // All labels are switched off first, so the check shows that closing about turns them
            // back on from the prefs.
            foreach (var label in labels) label.GetComponent<BoxCollider2D>().enabled = false;
            close();
            Host.Run(0.35f);
            Assert.False(about.transform.parent.gameObject.activeSelf);
            Assert.True(settings.activeSelf);
            Assert.Equal(new[] { true, true, false, true }, LabelsTappable);
        }
    }

    /// <summary>
    /// The camera and GameLogic hold the music and ambience sources the labels switch.
    /// </summary>
    GameLogic MusicScene()
    {
        MainCamera();
        var logic = Add<GameLogic>("GameLogic");
        Start();
        OpenSettings();
        return logic;
    }

    [Fact]
    public void MusicOnLoopsTheMusicEvery98SecondsAndMusicOffStopsIt()
    {
        PlayerPrefs.SetInt("music", 0);
        MusicScene();
        var music = Camera.main.transform.GetChild(0).GetComponent<AudioSource>();
        Assert.False(music.isPlaying);

        Host.Tap(labels[0]);
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.True(music.isPlaying);
        // After music is turned on, the on label is locked and the off label takes taps and is
        // tinted gray.
        Assert.Equal(new[] { false, true }, new[] { Tappable(labels[0]), Tappable(labels[1]) });
        Assert.Equal(Color.gray, labels[1].GetComponent<EasyFontTextMesh>().FontColorTop);
        Assert.NotEqual(Color.gray, labels[0].GetComponent<EasyFontTextMesh>().FontColorTop);
        // Stopping the music by hand shows the loop restarts it. It is still silent after 97 s and
        // playing again by 98.5 s.
        music.Stop();
        Host.Run(97f, 0.5f);
        Assert.False(music.isPlaying);
        Host.Run(1.5f, 0.5f);
        Assert.True(music.isPlaying);

        Host.Tap(labels[1]);
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
        Assert.False(music.isPlaying);
        Assert.Equal(new[] { true, false }, new[] { Tappable(labels[0]), Tappable(labels[1]) });
        // With music off, 100 s pass and the music never restarts.
        Host.Run(100f, 0.5f);
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void SoundOnPlaysTheAmbienceLouderInClimate3AndSoundOffStopsIt()
    {
        MusicScene();
        var ambience = Camera.main.GetComponents<AudioSource>();
        // Each row is (ActualClimate, expected ambience volume). Climate 3 plays the first source
        // at 0.7 and climate 1 plays it at 0.3.
        foreach (var (climate, volume) in new[] { (3, 0.7f), (1, 0.3f) })
        {
            EncryptedPlayerPrefs.SetInt("ActualClimate", climate);
            Host.Tap(labels[2]);
            Assert.Equal(1, PlayerPrefs.GetInt("SFX"));
            Assert.True(ambience[0].isPlaying && ambience[1].isPlaying);
            Assert.Equal(volume, ambience[0].volume);
            Assert.True(Tappable(labels[3]));

            Host.Tap(labels[3]);
            Assert.Equal(0, PlayerPrefs.GetInt("SFX"));
            Assert.False(ambience[0].isPlaying || ambience[1].isPlaying);
            Assert.True(Tappable(labels[2]) && !Tappable(labels[3]));
        }
    }
}
