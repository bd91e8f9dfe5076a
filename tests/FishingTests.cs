/*
 * These tests drive the fishing scene's cat slots through a simulated host. Each test seeds
 * EncryptedPlayerPrefs, calls Start to build the slots from those prefs, then advances time with
 * Host.Run and checks slot phases, colliders, animators and pending notifications. Across the
 * tests, phase 0 is a locked slot, 1 an open idle slot, 2 a cast in progress and 3 a catch
 * waiting. SetCastEnd pre-sets a saved cast so the slot resumes it, while ActivateIdle starts a
 * fresh cast whose wait and gem price come from the RodLaunches, PowerUp3 and per-slot launch
 * counters. The last class tests the cat-picker arrows in a separate scene.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test writes its prefs before Start, because the slots read their state from them while the
/// scene starts.
/// </summary>
public class CatSlotTests : FishingScene
{
    [Fact]
    public void SlotsOpenByExtraSlotAndASavedCastResumes()
    {
        // ExtraSlot 1 opens slot 2 next to slot 1 and leaves slot 3 locked. Slot 2 is also given a
        // cast that ends 100 s from now, which gives the expected phases {1, 2, 0}.
        EncryptedPlayerPrefs.SetInt("ExtraSlot", 1);
        SetCastEnd(2, 100);
        Start();
        Assert.Equal(new[] { 1, 2, 0 }, cats.Select(c => c.phase));
        Assert.True(cats[0].catSlot.activeSelf && cats[1].catSlot.activeSelf);
        // A slot that is casting gets a 2.6 by 3.4 collider. The locked slot keeps a 1 by 1
        // collider and its own animator runs.
        Assert.Equal(new Vector2(2.6f, 3.4f), cats[1].GetComponent<BoxCollider2D>().size);
        Assert.False(slots.transform.GetChild(1).GetChild(1).gameObject.activeSelf);
        Assert.Equal(new Vector2(1f, 1f), cats[2].GetComponent<BoxCollider2D>().size);
        Assert.True(slots.transform.GetChild(2).GetComponent<Animator>().enabled);
        // The resumed cast shows slot 2's fish with child 4 active.
        Assert.True(Fish(2).gameObject.activeSelf && Fish(2).GetChild(4).gameObject.activeSelf);
        // Runs 21.5 s of scene time in 0.1 s steps.
        Host.Run(21.5f, 0.1f);
        // By this time both idle signals of the locked slot 3 have their Toing flag set.
        Assert.True(cats[2].idleSignals[0].GetBool("Toing") && cats[2].idleSignals[1].GetBool("Toing"));
        // The balloon text is the seconds left followed by "s". From 100 − 21.5 = 78.5 it reads 78
        // or slightly less, depending on rounding and step timing.
        Assert.InRange(int.Parse(Text(cats[1].timerBallon.transform.GetChild(0).GetChild(0).gameObject).TrimEnd('s')), 70, 78);
    }

    [Fact]
    public void ANewCastSavesItsEndSchedulesOneNotificationCountsDownAndEndsCaught()
    {
        // A culture with a decimal comma checks that the saved cast times are written and read
        // back the same way under any device culture. The finally block restores the culture so
        // later tests are not affected.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        try { ANewCastUnderTheDevicesCulture(); } finally { CultureInfo.CurrentCulture = culture; }
    }

    void ANewCastUnderTheDevicesCulture()
    {
        Start();
        cats[0].ActivateIdle();
        Assert.Equal(2, cats[0].phase);
        // RodLaunches is unset here, so the wait is about 6 s. That is double the 3 s the power-up
        // gives in the next test.
        Assert.InRange(SecondsLeft(1), 5, 7);
        var pending = NPBinding.NotificationService.pending;
        // The single notification is keyed by the id that the slot saved under notif1.
        Assert.Equal("Your cat caught something!", pending[EncryptedPlayerPrefs.GetString("notif1")].AlertBody);
        // After 4.05 s the timer balloon grows and the payment tag becomes tappable, priced at 1
        // gem.
        Host.Run(4.05f);
        Assert.True(cats[0].timerBallon.GetComponent<Animator>().GetBool("Grow") && Tappable(cats[0].paymentTag));
        Assert.Equal(1, cats[0].paymentTag.GetComponent<PayCountDown>().jewelCost);
        // Seven more seconds take the clock past the 6 s end. The slot turns to caught, shows fish
        // child 2 and the arrow's warning sprite, and its end time has just passed (−2 to 0 s).
        Host.Run(7f);
        Assert.Equal(3, cats[0].phase);
        Assert.True(Fish(1).GetChild(2).gameObject.activeSelf);
        Assert.Same(cats[0].warningSprite, cats[0].arrowPuppet.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite);
        Assert.InRange(SecondsLeft(1), -2, 0);
        // Reaching the catch adds no second notification.
        Assert.Single(pending);
    }

    [Fact]
    public void TheWaitGrowsWithRodLaunchesIsHalvedByPowerUp3AndFrom14LaunchesDependsOnTheRod()
    {
        // Slot 1's rod matters only once 14 or more launches have been made.
        EncryptedPlayerPrefs.SetInt("SlotSelectedRod1", 2);
        Start();
        // Each row is (RodLaunches, PowerUp3, expected seconds). 0 launches with the power-up
        // gives 3 s. 1 launch without it gives 15 s. 13 launches with it gives 1350 s, half of
        // 2700. From 14 launches the rod decides: 2700 s without the power-up, and 1320 s with it,
        // which is not half of 2700.
        foreach (var (launches, powerUp, seconds) in new[] { (0, 1, 3), (1, 0, 15), (13, 1, 1350), (14, 0, 2700), (14, 1, 1320) })
        {
            // Removing the saved cast lets each row start a fresh cast on the same slot.
            EncryptedPlayerPrefs.DeleteKey("IdleTime1");
            EncryptedPlayerPrefs.SetInt("RodLaunches", launches);
            EncryptedPlayerPrefs.SetInt("PowerUp3", powerUp);
            cats[0].ActivateIdle();
            // The lower bound of seconds − 2 allows for the time that passes between the cast and
            // the check.
            Assert.InRange(SecondsLeft(1), seconds - 2, seconds);
        }
    }

    [Fact]
    public void TheGemPriceFollowsTheTimeLeftAndEveryThirdLaunchOffersAnAd()
    {
        Start();
        var tag = cats[0].paymentTag.transform;
        // Each row is (RodLaunches, RodLaunchCat1, ad ready, gem price, ad shown). 13 launches
        // prices at 3 gems and 12 at 2. With RodLaunchCat1 at 2 and an ad ready the tag offers the
        // ad. With the ad not ready it shows the 1-gem price instead.
        foreach (var (launches, slotLaunches, ready, price, ad) in new[] { (13, 0, true, 3, false), (12, 2, true, 2, true), (0, 2, false, 1, false) })
        {
            Advertisement(ready);
            EncryptedPlayerPrefs.DeleteKey("IdleTime1");
            EncryptedPlayerPrefs.SetInt("RodLaunches", launches);
            EncryptedPlayerPrefs.SetInt("RodLaunchCat1", slotLaunches);
            cats[0].ActivateIdle();
            // The tag appears only after 4.05 s of waiting, as in the previous test.
            Host.Run(4.05f);
            Assert.Equal(price, cats[0].paymentTag.GetComponent<PayCountDown>().jewelCost);
            Assert.Equal(price.ToString(), Text(tag.GetChild(0).GetChild(0).gameObject));
            // Child 1 (the ad) and child 0 (the price) are never active together.
            Assert.Equal(ad, tag.GetChild(1).gameObject.activeSelf);
            Assert.Equal(!ad, tag.GetChild(0).gameObject.activeSelf);
        }
    }

    /// <summary>
    /// Sets the static ready flag that the slot checks before it offers an ad.
    /// </summary>
    static void Advertisement(bool ready) => UnityEngine.Advertisements.Advertisement.ready = ready;

    [Fact]
    public void ACastAlreadyPastItsTimeComesBackCaughtOnEnableAndOnResume()
    {
        // A cast that ended 60 s ago puts the slot straight into phase 3 on Start. The Caught
        // animation is set and the sixth camera audio source is pitched to 1.5.
        SetCastEnd(1, -60);
        Start();
        Assert.Equal(3, cats[0].phase);
        Assert.True(cats[0].catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().GetBool("Caught"));
        Assert.Equal(1.5f, Camera.main.GetComponents<AudioSource>()[5].pitch);

        EncryptedPlayerPrefs.SetInt("ExtraSlot", 1);
        // Turning the slots off and on again reruns their enable step. That step reads slot 2's
        // new cast, which ends 100 s ahead.
        slots.SetActive(false);
        SetCastEnd(2, 100);
        slots.SetActive(true);
        Assert.Equal(2, cats[1].phase);
        // With the end moved 1 s into the past, resuming from a pause turns slot 2 to caught
        // without any time passing.
        SetCastEnd(2, -1);
        Host.Pause(false);
        Assert.Equal(3, cats[1].phase);
    }

    [Fact]
    public void EachSlotKeepsOnePendingNotificationThroughRecastPauseQuitAndDisable()
    {
        Start();
        cats[0].ActivateIdle();
        var pending = NPBinding.NotificationService.pending;
        // Starting a second cast replaces the first notification instead of adding one.
        EncryptedPlayerPrefs.DeleteKey("IdleTime1");
        cats[0].ActivateIdle();
        Assert.Single(pending);
        string first = EncryptedPlayerPrefs.GetString("notif1");
        // Pause, quit and disable each reschedule the slot's notification. After all three there
        // is still exactly one, under a new id that notif1 now holds.
        Host.Pause(true);
        Host.Quit();
        slots.SetActive(false);
        Assert.Single(pending);
        Assert.NotEqual(first, EncryptedPlayerPrefs.GetString("notif1"));
        Assert.Equal(EncryptedPlayerPrefs.GetString("notif1"), pending.Keys.Single());
    }

    [Fact]
    public void FinishDuringTheTutorialHandsOverToTheTutorial()
    {
        // At tutorial step 6, Finish keeps the slot in phase 2 with its fish shown. It opens the
        // tutorial and moves the step to 7.
        EncryptedPlayerPrefs.SetInt("Tutorial", 6);
        Start();
        cats[0].ActivateIdle();
        cats[0].Finish();
        Assert.Equal(2, cats[0].phase);
        Assert.True(tutorial.gameObject.activeSelf);
        Assert.Equal(7, EncryptedPlayerPrefs.GetInt("Tutorial"));
        Assert.True(Fish(1).GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void ALockedSlotOpensTheSlotPurchaseAt50Then80()
    {
        Start();
        // With no ExtraSlot, slot 2 is locked. Touching it opens the slot purchase at 50 gems and
        // blocks cat 1 until the banner's 0.35 s animation is done.
        TouchSlot(2);
        Assert.True(spotBanner.transform.parent.gameObject.activeSelf);
        Assert.Equal("50", cats[1].priceGemSlot.Text);
        Assert.False(Tappable(cats[0]));
        Host.Run(0.35f);
        Assert.True(Tappable(spotBanner.transform.GetChild(1).gameObject) && Tappable(cats[0].storeButton));
        // Once one extra slot is bought, slot 3 is the next to buy. Its collider is turned on by
        // hand so it can be touched, and it is priced at 80.
        EncryptedPlayerPrefs.SetInt("ExtraSlot", 1);
        cats[2].GetComponent<BoxCollider2D>().enabled = true;
        TouchSlot(3);
        Assert.Equal("80", cats[2].priceGemSlot.Text);
    }

    [Fact]
    public void AnOpenSlotOpensTheGearBannerPointedAtItWithOnlyTheTutorialStepsTabUnlocked()
    {
        // At tutorial step 1 only the third gear tab (child 3's first child) has its collider
        // turned on.
        EncryptedPlayerPrefs.SetInt("Tutorial", 1);
        Start();
        TouchSlot(1);
        Assert.True(gearBanner.transform.parent.gameObject.activeSelf);
        // The gear, ready and cancel buttons are all pointed at slot 1, and the cat puppet is
        // moved under the slot's puppet parent.
        Assert.Equal(1, cats[0].gearButtons[0].gearCat);
        Assert.Equal(1, cats[0].readyButton.GetComponent<ReadyButton>().gearCat);
        Assert.Equal(1, cats[0].cancelGear.GetComponent<CancelGear>().SlotCat);
        Assert.Same(cats[0].puppetParent.transform, cats[0].catPuppet.transform.parent);
        var tabs = new[] { gearBanner.transform.GetChild(1), gearBanner.transform.GetChild(2).GetChild(0), gearBanner.transform.GetChild(3).GetChild(0), gearBanner.transform.GetChild(4).GetChild(0) };
        Assert.Equal(new[] { false, false, true, false }, tabs.Select(t => t.GetComponent<BoxCollider2D>().enabled));
        Assert.False(Tappable(cats[1]));
    }

    [Fact]
    public void AJunkCatchOpensTheJunkBannerAndCountsDownTask3()
    {
        // A cast that ended 5 s ago with capture −1 is junk. Task 3 at 2 steps checks that
        // touching the catch counts the task down to 1 and rewrites its line.
        SetCastEnd(1, -5);
        EncryptedPlayerPrefs.SetInt("PossibleCaptureFish1", -1);
        EncryptedPlayerPrefs.SetInt("ActualTask", 3);
        EncryptedPlayerPrefs.SetInt("Steps", 2);
        Start();
        TouchSlot(1);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Steps"));
        Assert.Equal("Make 1 catches", Text(taskButton.transform.GetChild(1).gameObject));
        Assert.False(Fish(1).gameObject.activeSelf);
        // The garbage banner opens 2.35 s after the touch, and its sell button is pointed at slot
        // 1.
        Host.Run(2.35f);
        Assert.True(garbageBanner.transform.parent.gameObject.activeSelf);
        Assert.StartsWith("GarbageName", Text(garbageBanner.transform.GetChild(4).gameObject));
        Assert.True(Tappable(garbageBanner.transform.GetChild(0).gameObject));
        Assert.Equal(1, cats[0].sellGarbageButton.GetComponent<SellGarbageButton>().catSlot);
    }

    [Fact]
    public void FeedingEmptyWaterTakesASecondOffAWaitingCatAndCountsDownTask4()
    {
        // Task 4 at 2 steps is counted down by feeding. RodLaunches 3 keeps the taps outside the
        // blocked tutorial cases checked at the end.
        EncryptedPlayerPrefs.SetInt("RodLaunches", 3);
        EncryptedPlayerPrefs.SetInt("ActualTask", 4);
        EncryptedPlayerPrefs.SetInt("Steps", 2);
        var food = Make("Food", null, typeof(ParticleSystem), typeof(FishFoodParticles)).GetComponent<FishFoodParticles>();
        food.taskButton = taskButton;
        food.cats = cats;
        Start();
        cats[0].ActivateIdle();
        // A tap right after the cast emits nothing. Once 4.05 s have passed, a tap emits one
        // particle and takes about a second off the wait.
        TapWater();
        Assert.Equal(0, food.GetComponent<ParticleSystem>().particleCount);
        Host.Run(4.05f);
        double before = SecondsLeft(1);
        TapWater();
        Assert.Equal(1, food.GetComponent<ParticleSystem>().particleCount);
        Assert.InRange(before - SecondsLeft(1), 0.5, 1.5);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Steps"));
        // The next tap completes the task. After one more tap Steps reads 0.
        TapWater();
        Assert.Equal("Task complete!", Text(taskButton.transform.GetChild(1).gameObject));
        TapWater();
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Steps"));
        TouchSlot(1);
        Assert.Equal(3, food.GetComponent<ParticleSystem>().particleCount);

        // At tutorial step 8 with 3 launches, and at step 9 with 2, tapping the water emits no
        // particle.
        foreach (var (tutorialStep, launches) in new[] { (8, 3), (9, 2) })
        {
            EncryptedPlayerPrefs.SetInt("Tutorial", tutorialStep);
            EncryptedPlayerPrefs.SetInt("RodLaunches", launches);
            TapWater();
            Assert.Equal(3, food.GetComponent<ParticleSystem>().particleCount);
        }
    }
}

/// <summary>
/// Tests that the cat-picker arrows shift every shown cat type together, wrap between 9 and 1, and
/// describe the middle cat.
/// </summary>
public class ArrowCatsTests : SceneTest
{
    [Fact]
    public void CatArrowsShiftEveryCatWrapping9To1And1To9AndDescribeTheMiddleOne()
    {
        var buttons = Make("CatButtons");
        var catButtons = new CatCharacterButton[3];
        for (int i = 0; i < 3; i++)
        {
            // The types start at 8, 9, 1: i = 0 gives 8, i = 1 gives 9, and i = 2 gives 2 − 1 = 1.
            // Each button gets nine sprites, one per type, and the two materials.
            catButtons[i] = Make("Cat", Make("Holder" + i, buttons), typeof(SpriteRenderer), typeof(CatCharacterButton)).GetComponent<CatCharacterButton>();
            (catButtons[i].catType, catButtons[i].catSprites, catButtons[i].pixelPerfect, catButtons[i].blackWhite) = (i + 8 > 9 ? i - 1 : i + 8, Enumerable.Range(0, 9).Select(_ => new Sprite()).ToArray(), new Material(), new Material());
        }
        var arrows = new ArrowCats[2];
        for (int i = 0; i < 2; i++)
        {
            // Arrow 1 (leftRight true) shifts the types up, and arrow 0 shifts them down.
            arrows[i] = Button("Arrow" + i, null, typeof(Animator), typeof(ArrowCats)).GetComponent<ArrowCats>();
            (arrows[i].leftRight, arrows[i].catButtons, arrows[i].catDescription) = (i == 1, buttons, Add<EasyFontTextMesh>("Description"));
        }
        EncryptedPlayerPrefs.SetInt("CatCharacter1", 1);
        Start();
        Host.Tap(arrows[1].gameObject);
        // From 8, 9, 1, one step up gives 9, 1, 2, with 9 wrapping to 1. The description follows
        // the middle type, 1.
        Assert.Equal(new[] { 9, 1, 2 }, catButtons.Select(c => c.catType));
        Assert.Equal("CatDescription1", arrows[1].catDescription.Text);
        // With CatCharacter1 set, type 1 is drawn with pixelPerfect. Type 9 gets blackWhite and
        // sprite index 8, that is type − 1.
        Assert.Same(catButtons[1].pixelPerfect, catButtons[1].GetComponent<SpriteRenderer>().sharedMaterial);
        Assert.Same(catButtons[0].blackWhite, catButtons[0].GetComponent<SpriteRenderer>().sharedMaterial);
        Assert.Same(catButtons[0].catSprites[8], catButtons[0].GetComponent<SpriteRenderer>().sprite);
        Host.Tap(arrows[0].gameObject);
        Host.Tap(arrows[0].gameObject);
        // Two steps down from 9, 1, 2 pass through 8, 9, 1 and end at 7, 8, 9, with 1 wrapping
        // back to 9.
        Assert.Equal(new[] { 7, 8, 9 }, catButtons.Select(c => c.catType));
        Assert.True(arrows[0].GetComponent<Animator>().enabled);
    }
}
