/*
 * Tests for the sign-in button, the achievements button and the leaderboard button, with NPBinding
 * recording sign-in state, reported progress, shown screens and alerts. The sign-in result is kept
 * as a 0 or 1 flag in plain PlayerPrefs, unlike the encrypted game data. Each button signs in on
 * demand, and while offline every tap raises an alert and sends nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ServicesTests : SceneTest
{
    readonly GoogleConnect connect;
    readonly GameObject achievements, leaderboard;

    public ServicesTests()
    {
        connect = Button("GoogleConnect", null, typeof(SpriteRenderer), typeof(GoogleConnect)).GetComponent<GoogleConnect>();
        connect.blackWhite = new Material();
        connect.pixelPerfect = new Material();
        achievements = Button("Achievements", Make("AchievementsGroup"), typeof(GoogleAchievementButton));
        leaderboard = Button("Leaderboard", Make("LeaderboardGroup"), typeof(GoogleLeaderboardButton));
    }

    /// <summary>
    /// The connect button's current material: pixel-perfect when signed in, black-and-white
    /// otherwise.
    /// </summary>
    Material Look => connect.GetComponent<SpriteRenderer>().sharedMaterial;

    [Fact]
    public void ConnectShowsTheSavedSignInAndATapSignsInThenOut()
    {
        Start();
        Assert.Same(connect.blackWhite, Look);
        Host.Tap(connect.gameObject);
        Assert.True(NPBinding.GameServices.LocalUser.IsAuthenticated);
        Assert.Equal(1, PlayerPrefs.GetInt("GoogleConnect"));
        Assert.Same(connect.pixelPerfect, Look);
        connect.enabled = false;
        connect.enabled = true;
        Assert.Same(connect.pixelPerfect, Look);

        Host.Tap(connect.gameObject);
        Assert.False(NPBinding.GameServices.LocalUser.IsAuthenticated);
        Assert.Equal(0, PlayerPrefs.GetInt("GoogleConnect"));
        Assert.Same(connect.blackWhite, Look);
    }

    [Fact]
    public void AFailedSignInLeavesTheButtonGreyAndTheFlag0()
    {
        NPBinding.GameServices.LocalUser.signInSucceeds = false;
        Start();
        Host.Tap(connect.gameObject);
        Assert.Same(connect.blackWhite, Look);
        Assert.Equal(0, PlayerPrefs.GetInt("GoogleConnect"));
        Assert.True(PlayerPrefs.HasKey("GoogleConnect"));

        EncryptedPlayerPrefs.SetInt("Tutorial", 9);
        Host.Tap(achievements);
        Host.Tap(leaderboard);
        Assert.Empty(NPBinding.GameServices.progress);
        Assert.Empty(NPBinding.GameServices.screensShown);
    }

    [Fact]
    public void AchievementsSignInReportOnlyWhatHoldsAndOpenTheScreen()
    {
        EncryptedPlayerPrefs.SetInt("Tutorial", 8);
        EncryptedPlayerPrefs.SetInt("ExtraSlot", 2);
        Start();
        Host.Tap(achievements);
        Assert.True(NPBinding.GameServices.LocalUser.IsAuthenticated);
        Assert.Equal(1, PlayerPrefs.GetInt("GoogleConnect"));
        Assert.Equal(new[] { "Finally a partner!", "The more the merrier!" }, NPBinding.GameServices.progress.Keys.OrderBy(k => k));
        Assert.All(NPBinding.GameServices.progress.Values, p => Assert.Equal(100.0, p));
        Assert.Equal(new[] { "achievements" }, NPBinding.GameServices.screensShown);

        NPBinding.GameServices.progress.Clear();
        EncryptedPlayerPrefs.SetInt("Tutorial", 9);
        EncryptedPlayerPrefs.SetInt("ExtraSlot", 1);
        Host.Tap(achievements);
        Assert.Equal(new[] { "Finally a partner!", "Tutorial done! now it’s my turn!" }, NPBinding.GameServices.progress.Keys.OrderBy(k => k));
    }

    [Fact]
    public void LeaderboardSignsInAndOpensCapturedFishes()
    {
        Start();
        Host.Tap(leaderboard);
        Assert.True(NPBinding.GameServices.LocalUser.IsAuthenticated);
        Assert.Equal(new[] { "leaderboard Captured Fishes" }, NPBinding.GameServices.screensShown);
        Host.Tap(leaderboard);
        Assert.Equal(2, NPBinding.GameServices.screensShown.Count);
    }

    [Fact]
    public void OfflineEachButtonAlertsAndSendsNothing()
    {
        PlayerPrefs.SetInt("GoogleConnect", 1);
        EncryptedPlayerPrefs.SetInt("Tutorial", 9);
        Application.internetReachability = NetworkReachability.NotReachable;
        Start();
        Assert.Same(connect.blackWhite, Look);
        foreach (var button in new[] { connect.gameObject, achievements, leaderboard }) Host.Tap(button);
        Assert.Equal(3, NPBinding.UI.alerts.Count);
        Assert.Equal(1, PlayerPrefs.GetInt("GoogleConnect"));
        Assert.False(NPBinding.GameServices.LocalUser.IsAuthenticated);
        Assert.Empty(NPBinding.GameServices.progress);
        Assert.Empty(NPBinding.GameServices.screensShown);
    }

    [Fact]
    public void OnIPhoneTheButtonsHide()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        Start();
        Assert.False(connect.gameObject.activeSelf);
        Assert.False(achievements.transform.parent.gameObject.activeSelf);
        Assert.False(leaderboard.transform.parent.gameObject.activeSelf);
    }
}
