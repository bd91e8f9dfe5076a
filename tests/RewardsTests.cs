/*
 * Scene tests for the main-menu reward features: daily chests, the ad envelope, tasks, secret
 * codes, climate changes, promo purchases and cloud restore. Each class builds the GameObject
 * hierarchy its components look up by name or child index, fills their serialized fields by hand,
 * then calls Start and drives the scene with Host taps, key presses and timed runs. Saved state
 * goes through EncryptedPlayerPrefs. The test doubles Advertisement.result and ready,
 * Store.answerPaid and the NPBinding recorders are set before Start or between steps and read back
 * in the assertions.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class DailyRewardsTests : SceneTest
{
    readonly GameObject menu, banner, days;
    readonly DailyRewardsButton daily;
    readonly TreasureButton[] chests = new TreasureButton[3];
    /// <summary>
    /// Shared Material instances let the tests check which look a renderer shows by reference with
    /// Assert.Same.
    /// </summary>
    readonly Material pixelPerfect = new Material(), blackWhite = new Material();

    public DailyRewardsTests()
    {
        menu = Make("MainMenu");
        var dailyObject = Make("DailyRewards", menu, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(AudioFromAnim), typeof(AudioSource));
        banner = Make("DailyBanner", Make("Daily"), typeof(Animator));
        days = Make("Days");
        // Five day marks start hidden; the tap test expects one shown per claimed day, so two
        // claimed days give true, true, false, false, false.
        for (int i = 0; i < 5; i++) Make("Mark", Make("Day" + i, days), typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().enabled = false;
        for (int i = 0; i < 3; i++)
        {
            // Chest colliders start disabled; the tap test expects the chests to become tappable
            // only after the banner has opened and 0.35 s have run.
            var chest = Make("Chest" + (i + 1), banner, typeof(SpriteRenderer), typeof(Animator), typeof(CircleCollider2D), typeof(AudioFromAnim), typeof(AudioSource), typeof(AudioSource));
            chest.GetComponent<CircleCollider2D>().enabled = false;
            Make("Image", chest, typeof(SpriteRenderer));
            Make("Text", chest, typeof(EasyFontTextMesh));
            var extra = Make("Extra", chest);
            for (int j = 0; j < 4; j++) Make("Sprite", extra, typeof(SpriteRenderer));
            chests[i] = chest.AddComponent<TreasureButton>();
            // treasureNumber is 1-based and matches the ChestN name, while the chests array is
            // 0-based; Claim converts with chest - 1.
            chests[i].treasureNumber = i + 1;
            chests[i].mainMenu = menu;
            chests[i].dailyRewardButton = dailyObject;
            chests[i].dailyRewardBanner = banner;
            chests[i].storePlusImage = Add<SpriteRenderer>("StorePlus");
            chests[i].fadeDailyReward = Add<Animator>("Fade");
            chests[i].pixelPerfect = pixelPerfect;
            chests[i].blackWhite = blackWhite;
            // The expected payouts are exact (10 for chest 1, 20 for chest 3, 15 for chest 2), so
            // every day's roll range is held to 10..11.
            chests[i].treasureMinGive = new[] { 10, 10, 10, 10 };
            chests[i].treasureMaxGive = new[] { 11, 11, 11, 11 };
        }
        daily = dailyObject.AddComponent<DailyRewardsButton>();
        daily.daysParent = days;
        daily.dailyRewardsBanner = banner;
        // The button shares chest 1's store-plus image and fade animator rather than getting its
        // own.
        daily.storePlusImage = chests[0].storePlusImage;
        daily.fadeDailyRewards = chests[0].fadeDailyReward;
        daily.pixelPerfect = pixelPerfect;
        daily.vipText = Add<EasyFontTextMesh>("VipText");
        daily.claimLockedText = Add<EasyFontTextMesh>("ClaimLocked");
        daily.treasureVipImages = new[] { Add<SpriteRenderer>("VipImage") };
        // The idle animators are the three chests' Animators; the tap test reads the "Toing" flag
        // on chest 1's.
        daily.idleChests = new[] { chests[0].GetComponent<Animator>(), chests[1].GetComponent<Animator>(), chests[2].GetComponent<Animator>() };
    }

    /// <summary>
    /// Writes the cycle's first day as today minus daysAgo in invariant format, plus the number of
    /// days already claimed; SetCycle(2, 2) means a cycle that began two days ago with two claims.
    /// </summary>
    static void SetCycle(int daysAgo, int claimed)
    {
        EncryptedPlayerPrefs.SetString("FirstDayCicle", DateTime.Now.Date.AddDays(-daysAgo).ToString(CultureInfo.InvariantCulture));
        EncryptedPlayerPrefs.SetInt("DailyRewards", claimed);
    }

    [Fact]
    public void DailyCycleShowsTheChestWhenDueHidesItWhenClaimedAndRestartsTomorrowAfterAMissedDay()
    {
        Start();
        Assert.True(daily.gameObject.activeSelf);
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("DailyRewards"));

        SetCycle(1, 2);
        daily.ButtonChecker();
        Assert.False(daily.gameObject.activeSelf);

        SetCycle(2, 2);
        daily.ButtonChecker();
        Assert.True(daily.gameObject.activeSelf && daily.GetComponent<SpriteRenderer>().enabled);

        SetCycle(5, 2);
        daily.ButtonChecker();
        Assert.False(daily.gameObject.activeSelf);
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("DailyRewards"));
        Assert.Equal(DateTime.Now.Date.AddDays(1), DateTime.Parse(EncryptedPlayerPrefs.GetString("FirstDayCicle"), CultureInfo.InvariantCulture));
    }

    [Fact]
    public void TapOpensTheChestsWithClaimedDaysMarkedAndTheVipChestUnlockedFrom2000()
    {
        SetCycle(2, 2);
        EncryptedPlayerPrefs.SetInt("VIPMember", 2000);
        Start();
        Host.Tap(daily.gameObject);
        Assert.True(banner.transform.parent.gameObject.activeSelf);
        Assert.False(daily.GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(new[] { true, true, false, false, false }, Array.ConvertAll(days.GetComponentsInChildren<SpriteRenderer>(), r => r.enabled));
        Assert.Equal("Claim", daily.claimLockedText.Text);
        Assert.Same(pixelPerfect, daily.treasureVipImages[0].sharedMaterial);
        Host.Run(0.35f);
        Assert.True(Tappable(chests[0]) && Tappable(chests[1]) && Tappable(chests[2]));
        Assert.True(chests[0].GetComponent<Animator>().GetBool("Toing"));

        // One below the threshold, chest 3 must stay untappable. The colliders are turned off
        // first so the second tap alone decides their state.
        EncryptedPlayerPrefs.SetInt("VIPMember", 1999);
        foreach (var chest in chests) chest.GetComponent<CircleCollider2D>().enabled = false;
        Host.Tap(daily.gameObject);
        Host.Run(0.35f);
        Assert.False(Tappable(chests[2]));
    }

    /// <summary>
    /// Reopens the banner and button that the previous claim hid, sets the claimed count, enables
    /// the chosen chest's collider directly and taps it; chest is 1-based.
    /// </summary>
    void Claim(int chest, int claimed)
    {
        banner.transform.parent.gameObject.SetActive(true);
        daily.gameObject.SetActive(true);
        EncryptedPlayerPrefs.SetInt("DailyRewards", claimed);
        chests[chest - 1].GetComponent<CircleCollider2D>().enabled = true;
        Host.Tap(chests[chest - 1].gameObject);
    }

    [Fact]
    public void ChestsPayTheRollChest3TwiceChest2HalfAgainAfterAnAdAndTheBannerCloses()
    {
        SetCycle(0, 0);
        Start();
        foreach (var (chest, paid) in new[] { (1, 10), (3, 20), (2, 15) })
        {
            int before = Coins;
            Claim(chest, 1);
            Assert.Equal(before + paid, Coins);
            Assert.Equal(2, EncryptedPlayerPrefs.GetInt("DailyRewards"));
            Assert.Equal(1, EncryptedPlayerPrefs.GetInt("DailyCharge"));
            Assert.False(daily.gameObject.activeSelf);
            Host.Run(0.35f);
            Assert.False(banner.transform.parent.gameObject.activeSelf);
            Assert.False(daily.GetComponent<CircleCollider2D>().enabled);
        }
    }

    [Fact]
    public void FifthClaimPaysJewelsAndRestartsTheCycle()
    {
        SetCycle(4, 4);
        Start();
        foreach (var (chest, jewels) in new[] { (1, 3), (3, 6), (2, 5) })
        {
            int coins = Coins, before = Jewels;
            Claim(chest, 4);
            Assert.Equal(before + jewels, Jewels);
            Assert.Equal(coins, Coins);
            Assert.Equal(0, EncryptedPlayerPrefs.GetInt("DailyRewards"));
            Host.Run(0.35f);
            Assert.False(banner.transform.parent.gameObject.activeSelf);
        }
    }

    [Fact]
    public void SkippedOrFailedAdPaysNothingAndLeavesTheBannerOpen()
    {
        SetCycle(0, 0);
        Start();
        foreach (var result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.result = result;
            Claim(2, 1);
            Host.Run(0.35f);
            Assert.Equal(0, Coins);
            Assert.Equal(1, EncryptedPlayerPrefs.GetInt("DailyRewards"));
            Assert.True(banner.transform.parent.gameObject.activeSelf);
        }
    }

    [Fact]
    public void AdChestIsGreyedWhileNoAdIsReady()
    {
        Advertisement.ready = false;
        Start();
        Host.Tap(daily.gameObject);
        Assert.Same(blackWhite, chests[1].GetComponent<SpriteRenderer>().sharedMaterial);
        Assert.Null(chests[0].GetComponent<SpriteRenderer>().sharedMaterial);
    }
}

public class EnvelopeTests : SceneTest
{
    GameObject Envelope()
    {
        // The collider starts disabled so that Tappable after Start shows the envelope enabled
        // itself while an ad is ready.
        var button = Button("EnvelopeButton", Make("Envelope"), typeof(EnvelopeButton));
        button.GetComponent<BoxCollider2D>().enabled = false;
        button.GetComponent<EnvelopeButton>().banners = new[] { Add<Animator>("Banner") };
        return button;
    }

    [Fact]
    public void FinishedAdPays65CoinsAndHidesTheEnvelope()
    {
        var envelope = Envelope();
        Start();
        Assert.True(Tappable(envelope));
        Host.Tap(envelope);
        Assert.Equal(65, Coins);
        Assert.False(envelope.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void ASkippedOrFailedAdPaysNothingAndWithoutAReadyAdTheEnvelopeHides()
    {
        var envelope = Envelope();
        Start();
        // Each failed attempt must pay nothing and leave the envelope showing, so the loop can try
        // again.
        foreach (var result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.result = result;
            Host.Tap(envelope);
            Assert.Equal(0, Coins);
            Assert.True(envelope.transform.parent.gameObject.activeSelf);
        }
        // Toggling the button off and on fires Unity's disable and enable callbacks; with no ad
        // ready the test expects the envelope's parent to end up hidden.
        Advertisement.ready = false;
        envelope.SetActive(false);
        envelope.SetActive(true);
        Assert.False(envelope.transform.parent.gameObject.activeSelf);
    }
}

public class TaskTests : SceneTest
{
    readonly GameObject menu, banner;
    readonly TaskButton task;
    readonly CollectWatchTask collect;

    public TaskTests()
    {
        // Child order is relied on by index. On the task button, child 0 is Complete and child 1
        // is Text. On the banner, child 0 is Close, child 1 is CollectWatch, and Text2..Text10 sit
        // at indices 2..10, so BannerText(n) reads TextN.
        menu = Make("MainMenu");
        var taskObject = Button("TaskButton", menu);
        Make("Complete", taskObject, typeof(SpriteRenderer));
        Make("Text", taskObject, typeof(EasyFontTextMesh));
        banner = Make("TaskBanner", Make("Task"), typeof(Animator));
        var cancel = Make("Close", banner, typeof(CircleCollider2D), typeof(CancelTask)).GetComponent<CancelTask>();
        // The close collider starts off; the first-run test expects it enabled 0.35 s after the
        // banner opens.
        cancel.GetComponent<CircleCollider2D>().enabled = false;
        cancel.mainMenu = menu;
        cancel.fadeTask = Add<Animator>("FadeTask");
        collect = Button("CollectWatch", banner, typeof(SpriteRenderer), typeof(CollectWatchTask)).GetComponent<CollectWatchTask>();
        for (int i = 2; i < 11; i++) Make("Text" + i, banner, typeof(EasyFontTextMesh));
        collect.taskButton = taskObject;
        collect.cancelTask = cancel;
        collect.pixelPerfect = new Material();
        collect.blackWhite = new Material();
        // Rewards per task, 1-based by ActualTask: the banner shows "x" plus taskValue[task - 1],
        // and completing task 3 pays 70.
        collect.taskValue = new[] { 50, 60, 70, 80 };
        task = taskObject.AddComponent<TaskButton>();
        task.mainMenu = menu;
        task.taskBanner = banner;
        // TaskButton and CancelTask share one plus sprite, so the close test sees the sprite
        // CancelTask re-enables after TaskButton hid it.
        task.plusSprite = cancel.storePlusImage = Add<SpriteRenderer>("Plus");
        task.coinsImage = Add<Animator>("Coins");
        task.fadeTask = cancel.fadeTask;
        task.collectTask = collect;
        // The banner's parent starts inactive so each test can assert that a tap opened it.
        banner.transform.parent.gameObject.SetActive(false);
    }

    string BannerText(int child) => banner.transform.GetChild(child).GetComponent<EasyFontTextMesh>().Text;
    string TaskLine => task.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text;

    [Fact]
    public void FirstRunDrawsATaskWithItsGoalAndTheTapOpensTheBannerWithItsReward()
    {
        Start();
        int drawn = EncryptedPlayerPrefs.GetInt("ActualTask");
        Assert.InRange(drawn, 1, 3);
        Assert.Equal(new[] { 3, 100, 2 }[drawn - 1], EncryptedPlayerPrefs.GetInt("Steps"));
        Assert.Equal(LocalizationText.GetText("Mission" + drawn + "-1") + EncryptedPlayerPrefs.GetInt("Steps") + LocalizationText.GetText("Mission" + drawn + "-2"), TaskLine);

        Host.Tap(task.gameObject);
        Assert.True(banner.transform.parent.gameObject.activeSelf);
        Assert.False(Tappable(task));
        Assert.Equal("x" + collect.taskValue[drawn - 1], BannerText(10));
        Assert.Equal("Watch ad", BannerText(2));
        Host.Run(0.35f);
        Assert.True(banner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled);
    }

    [Fact]
    public void TheCloseButtonOrEscapeClosesTheBannerAndShowsTheStorePlusAgain()
    {
        Start();
        // Both closing routes run in turn: tapping Close (banner child 0) and pressing Escape.
        // Each pass reopens the banner and waits 0.35 s before and after closing.
        foreach (var close in new Action[] { () => Host.Tap(banner.transform.GetChild(0).gameObject), () => Host.Key(KeyCode.Escape) })
        {
            Host.Tap(task.gameObject);
            Assert.False(task.plusSprite.enabled);
            Host.Run(0.35f);
            close();
            Host.Run(0.35f);
            Assert.False(banner.transform.parent.gameObject.activeSelf);
            Assert.True(Tappable(task) && task.plusSprite.enabled);
        }
    }

    [Fact]
    public void CompleteTaskShowsCompleteAndCollectingPaysAndRollsAnotherTaskAndClosesTheBanner()
    {
        EncryptedPlayerPrefs.SetInt("ActualTask", 3);
        EncryptedPlayerPrefs.SetInt("Steps", 0);
        Start();
        Assert.Equal("Task complete!", TaskLine);
        Assert.True(task.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);
        Host.Tap(task.gameObject);
        Assert.Equal("Make 2 catches", BannerText(4));
        Host.Run(0.35f);

        Host.Tap(collect.gameObject);
        Assert.Equal(70, Coins);
        Assert.NotEqual(3, EncryptedPlayerPrefs.GetInt("ActualTask"));
        Assert.NotEqual(0, EncryptedPlayerPrefs.GetInt("Steps"));
        Host.Run(0.35f);
        Assert.False(banner.transform.parent.gameObject.activeSelf);
        Assert.True(Tappable(task));
    }

    [Fact]
    public void ARerollNeverGivesTheSameTaskAndOffersTask4OnlyAfter3RodLaunches()
    {
        EncryptedPlayerPrefs.SetInt("ActualTask", 1);
        EncryptedPlayerPrefs.SetInt("Steps", 3);
        Start();
        Host.Tap(task.gameObject);
        Host.Run(0.35f);
        UnityEngine.Random.InitState(7);
        foreach (var (launches, allowed) in new[] { (0, new[] { 1, 2, 3 }), (3, new[] { 1, 2, 3, 4 }) })
        {
            EncryptedPlayerPrefs.SetInt("RodLaunches", launches);
            var seen = new System.Collections.Generic.HashSet<int>();
            for (int i = 0; i < 40; i++)
            {
                int before = EncryptedPlayerPrefs.GetInt("ActualTask");
                Host.Tap(collect.gameObject);
                int now = EncryptedPlayerPrefs.GetInt("ActualTask");
                Assert.NotEqual(before, now);
                Assert.Equal(new[] { 3, 100, 2, 500 }[now - 1], EncryptedPlayerPrefs.GetInt("Steps"));
                seen.Add(now);
            }
            Assert.Equal(allowed, new System.Collections.Generic.SortedSet<int>(seen));
        }
        Assert.Equal(0, Coins);
        Assert.True(banner.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void OfflineTheAdButtonsAreGreyedAndTheTaskButtonAlertsAndChangesNothing()
    {
        EncryptedPlayerPrefs.SetInt("ActualTask", 2);
        EncryptedPlayerPrefs.SetInt("Steps", 100);
        Start();
        Host.Tap(task.gameObject);
        Host.Run(0.35f);
        Application.internetReachability = NetworkReachability.NotReachable;
        Host.Tap(collect.gameObject);
        Assert.Single(NPBinding.UI.alerts);
        Assert.Equal(2, EncryptedPlayerPrefs.GetInt("ActualTask"));

        collect.gameObject.SetActive(false);
        collect.gameObject.SetActive(true);
        Assert.False(Tappable(collect));
        Assert.Same(collect.blackWhite, collect.GetComponent<SpriteRenderer>().sharedMaterial);
    }
}

public class SecretCodeTests : SceneTest
{
    readonly SecretCodes codes;

    public SecretCodeTests()
    {
        // The InputField needs a Text Area child holding a Placeholder Text. Start runs here, so
        // each test only sets the field's text.
        codes = Make("SecretCodes", null, typeof(AudioFromAnim), typeof(AudioSource)).AddComponent<SecretCodes>();
        Make("Placeholder", Make("Text Area", codes.gameObject), typeof(UnityEngine.UI.Text));
        codes.codeText = Add<UnityEngine.UI.InputField>("CodeField");
        // A code's index in this array is its number: index 1 sets UsedCode1 and index 7 is the
        // code the VIP test enters.
        codes.codesWinner = new[] { "AAAA0000", "BBBB1111", "CCCC2222", "DDDD3333", "EEEE4444", "FFFF5555", "GGGG6666", "HHHH7777" };
        codes.catUnlocked = Add<AchievementButton>("CatAchievement");
        codes.catUnlocked.achievementID = "cats";
        codes.catUnlocked.countKey = "CatCollection";
        codes.gearUnlocked = Add<AchievementButton>("GearAchievement");
        codes.gearUnlocked.achievementID = "gear";
        codes.gearUnlocked.countKey = "GearUnlock";
        Start();
    }

    [Fact]
    public void ACodePaysItsRewardOnceAndIsMarkedUsed()
    {
        codes.codeText.text = "BBBB1111";
        Assert.Equal(1000, Coins);
        Assert.Equal(20, Jewels);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("UsedCode1"));
        Assert.Equal(":D", codes.codeText.text);

        codes.codeText.text = "";
        codes.codeText.text = "BBBB1111";
        Assert.Equal(":(", codes.codeText.text);
        Assert.Equal(1000, Coins);
        Host.Run(0.6f);
        Assert.Equal("", codes.codeText.text);
    }

    [Fact]
    public void OtherEntriesAndSevenCharactersAreNotChecked()
    {
        codes.codeText.text = "AAAA000";
        codes.codeText.text = "ZZZZ0000";
        Assert.Equal(0, Coins);
        Assert.Equal("ZZZZ0000", codes.codeText.text);
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("UsedCode0"));
    }

    [Fact]
    public void CodeSevenGivesVipTheNinthCatTopGearOnEverySlotAndReportsTheAchievements()
    {
        NPBinding.GameServices.steps["cats"] = 10;
        NPBinding.GameServices.steps["gear"] = 60;
        EncryptedPlayerPrefs.SetInt("CatCollection", 3);
        codes.codeText.text = "HHHH7777";
        Assert.Equal(2000, EncryptedPlayerPrefs.GetInt("VIPMember"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("CatCharacter9"));
        for (int slot = 1; slot <= 3; slot++)
            Assert.Equal(2, EncryptedPlayerPrefs.GetInt("Slot" + slot + "Rod6") + EncryptedPlayerPrefs.GetInt("Slot" + slot + "Line6"));
        Assert.Equal(40, NPBinding.GameServices.progress["cats"], 3);
        Assert.Equal(10, NPBinding.GameServices.progress["gear"], 3);
        Assert.Equal(0, Coins);
    }
}

public class ClimatePromoRestoreTests : SceneTest
{
    [Fact]
    public void AFreshInstallShowsTheDayOrNightClimateAndAFinishedAdMovesItByTheRulesAndClosesTheWeatherBanner()
    {
        Add<GameLogic>("GameLogic");
        var menu = Make("MainMenu", null, typeof(BoxCollider2D));
        menu.GetComponent<BoxCollider2D>().enabled = false;
        var banner = Make("WeatherBanner", Make("Weather"), typeof(Animator));
        banner.GetComponent<Animator>().SetBool("Grow", true);
        var climates = Make("Climates", null, typeof(ClimateLogic));
        for (int i = 0; i < 6; i++) Make("Climate" + (i + 1), climates);
        var cancel = Make("Close", banner, typeof(CircleCollider2D), typeof(CancelWeather)).GetComponent<CancelWeather>();
        cancel.mainMenu = menu;
        cancel.fadeWeather = Add<Animator>("Fade");
        cancel.climateLogic = climates.GetComponent<ClimateLogic>();
        var change = Button("ChangeClimate", banner, typeof(SpriteRenderer), typeof(ChangeClimate)).GetComponent<ChangeClimate>();
        change.pixelPerfect = new Material();
        change.blackWhite = new Material();
        change.climateLogic = cancel.climateLogic;
        change.cancelWeather = cancel;
        // Close is banner child 0 and ChangeClimate child 1, so Item2..Item8 land at indices 2..8
        // and GetChild(8) is Item8.
        for (int i = 2; i < 9; i++) Make("Item" + i, banner);
        Start();
        // The current time in HHmm form as an integer; 14:30 gives 1430, which counts as day.
        int hour = int.Parse(DateTime.Now.ToString("HHmm"));
        int first = hour >= 600 && hour <= 1759 ? 0 : 1;
        Assert.True(climates.transform.GetChild(first).gameObject.activeSelf);
        Assert.Same(change.pixelPerfect, change.GetComponent<SpriteRenderer>().sharedMaterial);

        Host.Tap(change.gameObject);
        int climate = EncryptedPlayerPrefs.GetInt("ActualClimate");
        // From the fresh climate, a finished ad moves to 3 or 5 by day and 4 or 6 by night. It
        // hides the change button and Item8, closes the banner after 0.35 s and makes the menu
        // tappable again.
        Assert.Contains(climate, hour >= 600 && hour <= 1759 ? new[] { 3, 5 } : new[] { 4, 6 });
        Assert.True(climates.transform.GetChild(climate - 1).gameObject.activeSelf);
        Assert.False(climates.transform.GetChild(first).gameObject.activeSelf);
        Assert.False(change.gameObject.activeSelf || banner.transform.GetChild(8).gameObject.activeSelf);
        Host.Run(0.35f);
        Assert.False(banner.transform.parent.gameObject.activeSelf);
        Assert.True(Tappable(menu));

        // Further moves depend on the current climate. From 3 they go to 1 or 5 by day and 2 or 6
        // by night. From 6 they go to 1 or 3 by day and 2 or 4 by night. The banner and button are
        // reactivated and the ad is shown directly, without a tap.
        foreach (var (from, day, night) in new[] { (3, new[] { 1, 5 }, new[] { 2, 6 }), (6, new[] { 1, 3 }, new[] { 2, 4 }) })
        {
            EncryptedPlayerPrefs.SetInt("ActualClimate", from);
            banner.transform.parent.gameObject.SetActive(true);
            change.gameObject.SetActive(true);
            change.ShowRewardedAd();
            Assert.Contains(EncryptedPlayerPrefs.GetInt("ActualClimate"), hour >= 600 && hour <= 1759 ? day : night);
        }
    }

    [Fact]
    public void ClimateButtonIsGreyedOfflineOrWithoutAnAd()
    {
        var change = Button("ChangeClimate", null, typeof(SpriteRenderer), typeof(ChangeClimate)).GetComponent<ChangeClimate>();
        change.pixelPerfect = new Material();
        change.blackWhite = new Material();
        Application.internetReachability = NetworkReachability.NotReachable;
        Start();
        Assert.Same(change.blackWhite, change.GetComponent<SpriteRenderer>().sharedMaterial);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Advertisement.ready = false;
        change.enabled = false;
        change.enabled = true;
        Assert.Same(change.blackWhite, change.GetComponent<SpriteRenderer>().sharedMaterial);
        Host.Tap(change.gameObject);
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("ActualClimate"));
    }

    [Fact]
    public void PromoPurchaseAnsweredUnpaidGivesNothingAndOnlyAPaidAnswerAddsThePack()
    {
        var store = Add<IAPManager>("IAPManager");
        store.productIds = new[] { "promo1_id", "promo2_id", "promo3_id", "promo4_id", "promo5_id" };
        store.coins = new[] { 100, 200, 300, 400, 500 };
        store.jewels = new[] { 1, 2, 3, 4, 5 };
        var promo2 = Make("Promo2", null, typeof(BoxCollider2D), typeof(BuyPromo)).GetComponent<BuyPromo>();
        promo2.promoNumber = 2;
        var promo5 = Make("Promo5", null, typeof(BoxCollider2D), typeof(BuyPromo)).GetComponent<BuyPromo>();
        promo5.promoNumber = 5;
        Start();
        Host.Tap(promo2.gameObject);
        Assert.Equal(0, Coins);

        Store.answerPaid = true;
        Host.Tap(promo2.gameObject);
        Assert.Equal(200, Coins);
        Assert.Equal(2, Jewels);
        Host.Tap(promo5.gameObject);
        Assert.Equal(200, Coins);
    }

    [Fact]
    public void RestoreCopiesWhatTheCloudHoldsKeepsWhatItLacksGivesUnlockedSlotsDefaultsAndReloads()
    {
        var restore = Button("Restore", null, typeof(RestoreButton));
        var cloud = NPBinding.CloudServices.values;
        cloud["FishNumbers"] = "3" + new string('0', 80);
        cloud["jewel_currency_ID"] = 12L;
        cloud["ExtraSlot"] = 1L;
        cloud["Slot2Rod3"] = 1L;
        cloud["Slot3Rod3"] = 1L;
        cloud["Slot1LineLife2"] = 1L;
        cloud["IdleTime1"] = "12/14/2026 10:00:00";
        EncryptedPlayerPrefs.SetInt("coin_currency_ID", 345);
        EncryptedPlayerPrefs.SetInt("Tutorial", 9);
        Start();
        Host.Tap(restore);

        Assert.Equal(0, Host.loadedScene);
        Assert.Equal(345, Coins);
        Assert.Equal(12, Jewels);
        Assert.Equal(9, EncryptedPlayerPrefs.GetInt("Tutorial"));
        Assert.Equal(cloud["FishNumbers"], EncryptedPlayerPrefs.GetString("FishNumbers"));
        Assert.Equal(cloud["IdleTime1"], EncryptedPlayerPrefs.GetString("IdleTime1"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Slot2Rod3"));
        Assert.False(EncryptedPlayerPrefs.HasKey("Slot3Rod3"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Slot1LineLife2"));
        Assert.Equal(3, EncryptedPlayerPrefs.GetInt("Slot2LineLife7"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("SlotSelectedLine2"));
        Assert.False(EncryptedPlayerPrefs.HasKey("SlotSelectedLine3") || EncryptedPlayerPrefs.HasKey("Slot3LineLife1"));
        Assert.InRange(DateTime.Parse(EncryptedPlayerPrefs.GetString("ChangeDayPromo")) - DateTime.Now, TimeSpan.FromDays(2.9), TimeSpan.FromDays(3));
    }
}
