using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    readonly GameObject menu, settings, banner, tips, about;
    readonly GameObject[] labels = new GameObject[4];
    readonly SettingsButton settingsButton;
    readonly CancelSettings cancel;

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
            labels[i] = Button("Label" + (i + 1), i < 2 ? musicTexts : sfxTexts, typeof(EasyFontTextMesh));
            labels[i].AddComponent<MusicSFX>().musicSfx = i + 1;
        }
        tips = Make("TipsBanner", Make("Tips"), typeof(Animator), typeof(Execute));
        about = Make("AboutBanner", Make("About"), typeof(Animator), typeof(Execute));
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
    }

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
        Assert.Equal(new[] { false, true, true, false }, System.Array.ConvertAll(labels, Tappable));
    }

    [Fact]
    public void SettingsClosesByTapAndGivesTheMenuItsCollidersBack()
    {
        Start();
        OpenSettings();
        Host.Tap(cancel.gameObject);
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
}
