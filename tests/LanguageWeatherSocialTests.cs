/*
 * These tests cover four small controls: the language switch, the weather panel with its daily
 * catch reset, the social buttons and the exit button. Each test builds only the objects its
 * control reads, wires the fields by hand, calls Start, then taps through the simulated host and
 * checks prefs, texts, colliders and calls recorded by the application.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class LanguageWeatherSocialTests : SceneTest
{
    [Fact]
    public void LanguageSwitchesBetweenEnglishAndSpanishAndRebuildsTheTaskLine()
    {
        // The label's Language key picks its text. The button relabels every label in
        // changeLocalization and rebuilds the task line from ActualTask.
        var button = Button("ChangeLanguage", null, typeof(ChangeLanguage)).GetComponent<ChangeLanguage>();
        var label = Make("Claim", null, typeof(EasyFontTextMesh), typeof(Language));
        label.GetComponent<Language>().key = "Claim";
        button.changeLocalization = new[] { label.GetComponent<Language>() };
        button.taskText = Add<EasyFontTextMesh>("TaskText");
        EncryptedPlayerPrefs.SetInt("ActualTask", 3);
        Start();
        Assert.Equal("Claim", label.GetComponent<EasyFontTextMesh>().Text);

        // Each tap toggles the language pref between 0 (English) and 1 (Spanish) and rebuilds the
        // task 3 text in Spanish.
        Host.Tap(button.gameObject);
        Assert.Equal(1, PlayerPrefs.GetInt("language"));
        Assert.Equal("Reclamar", label.GetComponent<EasyFontTextMesh>().Text);
        Assert.Equal("Haz 2 capturas", button.taskText.Text);

        // The task is changed before the second tap, so the rebuilt line comes from the current
        // ActualTask and not a cached one.
        EncryptedPlayerPrefs.SetInt("ActualTask", 4);
        Host.Tap(button.gameObject);
        Assert.Equal(0, PlayerPrefs.GetInt("language"));
        Assert.Equal("Claim", label.GetComponent<EasyFontTextMesh>().Text);
        Assert.Equal("Feed the fish 500 times", button.taskText.Text);
    }

    [Fact]
    public void WeatherButtonResetsTheDailyCatchOnANewDayOnlyAndOpensThePanelThatItsCloseButtonOrEscapeCloses()
    {
        MainCamera();
        Add<GameLogic>("GameLogic");
        var menu = Make("MainMenu");
        var weather = Button("WeatherButton", menu, typeof(WeatherButton)).GetComponent<WeatherButton>();
        var banner = Make("WeatherBanner", Make("Weather"), typeof(Animator));
        var cancel = Make("Close", banner, typeof(CircleCollider2D), typeof(CancelWeather)).GetComponent<CancelWeather>();
        // These colliders start off, so the check after opening proves the panel turns them on.
        cancel.GetComponent<CircleCollider2D>().enabled = false;
        Make("Change", banner, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().enabled = false;
        weather.weatherBanner = banner;
        weather.storeButton = Make("Store", null, typeof(BoxCollider2D));
        weather.storeButton.GetComponent<BoxCollider2D>().enabled = false;
        weather.fadeWeather = cancel.fadeWeather = Add<Animator>("Fade");
        cancel.mainMenu = menu;
        // The day is saved with the invariant culture, so it reads back the same under any device
        // culture. Putting it one day back makes the next tap a new day.
        string yesterday = DateTime.Now.Date.AddDays(-1).ToString(CultureInfo.InvariantCulture);
        EncryptedPlayerPrefs.SetString("DailyFishesDay", yesterday);
        for (int i = 0; i < 5; i++) EncryptedPlayerPrefs.SetInt("DailyFishes" + i, 4);
        Start();
        Assert.False(banner.transform.parent.gameObject.activeSelf);

        // The tap resets all five daily counters from 4 to 0 and opens the panel. The weather
        // button stays blocked until the 0.35 s animation ends.
        Host.Tap(weather.gameObject);
        for (int i = 0; i < 5; i++) Assert.Equal(0, EncryptedPlayerPrefs.GetInt("DailyFishes" + i));
        Assert.True(banner.transform.parent.gameObject.activeSelf);
        Assert.False(Tappable(weather));
        Host.Run(0.35f);
        Assert.True(Tappable(weather.storeButton) && Tappable(banner.transform.GetChild(0).gameObject) && Tappable(banner.transform.GetChild(1).gameObject));
        // The same close-and-reopen cycle runs once with the close button and once with Escape.
        // Host.Tap returns true when the tap hits a live collider.
        foreach (var close in new Action[] { () => Host.Tap(cancel.gameObject), () => Host.Key(KeyCode.Escape) })
        {
            close();
            Host.Run(0.35f);
            Assert.False(banner.transform.parent.gameObject.activeSelf);
            Assert.True(Host.Tap(weather.gameObject));
            Host.Run(0.35f);
        }

        // The reset already happened today, so CheckCaughtDaily leaves the new counter of 3 as it
        // is.
        EncryptedPlayerPrefs.SetInt("DailyFishes2", 3);
        GameLogic.Instance.CheckCaughtDaily();
        Assert.Equal(3, EncryptedPlayerPrefs.GetInt("DailyFishes2"));
    }

    [Fact]
    public void SocialButtonsOpenFacebookAndTwitterAndAnyOtherNumberNothing()
    {
        var buttons = new SocialMedia[3];
        for (int i = 0; i < 3; i++)
        {
            buttons[i] = Button("Social" + i, null, typeof(SocialMedia)).GetComponent<SocialMedia>();
            // Buttons numbered 1, 2 and 3. Only 1 and 2 open a page, so two URLs are recorded in
            // tap order.
            buttons[i].socialButton = new[] { 1, 2, 3 }[i];
        }
        Start();
        foreach (var button in buttons) Host.Tap(button.gameObject);
        Assert.Equal(2, Application.openedURLs.Count);
        Assert.Contains("facebook.com", Application.openedURLs[0]);
        Assert.Contains("twitter.com", Application.openedURLs[1]);
    }

    [Fact]
    public void YesExitPlaysTheClickAndQuits()
    {
        // SFX 1 turns the click sound on. Tapping plays it, requests quit, and leaves the button
        // at its normal scale.
        PlayerPrefs.SetInt("SFX", 1);
        var exit = Button("YesExit", null, typeof(YesExit));
        Start();
        Host.Tap(exit);
        Assert.True(exit.GetComponent<AudioSource>().isPlaying);
        Assert.True(Application.quit);
        Assert.Equal(Vector3.one, exit.transform.localScale);
    }
}
