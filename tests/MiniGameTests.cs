/*
 * These tests play the fishing minigame. Slot 1 holds a finished catch of fish 0, and touching it
 * opens the minigame after a READY? prompt. A tap pulls the fish toward negative x, and the fish
 * otherwise drifts back. When it jumps, the game waits for a swipe in the arrow's direction. A
 * wrong or missing swipe costs a heart, saved as Slot1LineLife1. The jump animation events
 * JumpStarted and JumpEnded are raised with SendMessage, so each test controls exactly when a jump
 * begins and lands.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MiniGameTests : FishingScene
{
    Animator FishAnimator => Fish(1).GetComponent<Animator>();
    float X => Fish(1).localPosition.x;
    /// <summary>
    /// The arrow's direction is the index of its position in arrowPositions. Swipe takes the same
    /// index, so Swipe(ArrowDirection) is the right answer.
    /// </summary>
    int ArrowDirection => Array.IndexOf(arrowPositions, arrow.transform.localPosition);

    /// <summary>Slot 1 has a catch of fish 0; a touch on it opens the minigame, played until GO.</summary>
    void EnterMiniGame(int difficulty, int life)
    {
        // A cast that ended 5 s ago leaves a catch waiting. The difficulty and line life come in
        // as parameters.
        SetCastEnd(1, -5);
        EncryptedPlayerPrefs.SetInt("PossibleCaptureFish1", 0);
        EncryptedPlayerPrefs.SetInt("PossibleLevelFish1", difficulty);
        EncryptedPlayerPrefs.SetInt("Slot1LineLife1", life);
        Start();
        TouchSlot(1);
        // The minigame replaces the menu after 1.25 s, and its READY? prompt goes away 2 s later.
        Host.Run(1.25f);
        Assert.False(menu.activeSelf);
        Assert.True(miniGame.enabled && iface.activeSelf);
        Assert.Equal("READY?", miniGame.readyText.Text);
        Host.Run(2f);
        Assert.False(miniGame.readyText.gameObject.activeSelf);
    }

    static void Swipe(int direction)
    {
        // The index maps to a one-pixel drag from (100, 100): 0 left, 1 right, 2 up, 3 down.
        var (dx, dy) = new[] { (-1f, 0f), (1f, 0f), (0f, 1f), (0f, -1f) }[direction];
        EasyTouch.Touch(0, new Vector2(100f, 100f));
        EasyTouch.Release(0, new Vector2(100f + dx, 100f + dy));
    }

    /// <summary>Taps the water until the fish jumps; the host then plays the jump's animation events.</summary>
    void TapUntilJump()
    {
        // Stops after 300 taps so a fish that never jumps fails the assert instead of looping
        // forever.
        for (int i = 0; i < 300 && !FishAnimator.GetBool("Jump"); i++)
        {
            TapWater();
            Host.Frame();
        }
        Assert.True(FishAnimator.GetBool("Jump"));
        // Clearing Jump keeps the same jump from being handled twice.
        FishAnimator.SetBool("Jump", false);
        Fish(1).gameObject.SendMessage("JumpStarted");
    }

    /// <summary>The jump clip lands 1.5 s after it starts.</summary>
    void Land()
    {
        Host.Run(1.5f);
        Fish(1).gameObject.SendMessage("JumpEnded");
    }

    [Fact]
    public void TapsAndRightSwipesLandTheFishKeepingTheBestSizeAndCountingTheCatch()
    {
        // The first character counts catches of fish 0, so a 1 followed by 80 zeros should become
        // 2 after this catch.
        EncryptedPlayerPrefs.SetString("FishNumbers", "1" + new string('0', 80));
        EncryptedPlayerPrefs.SetInt("ActualTask", 3);
        EncryptedPlayerPrefs.SetInt("Steps", 2);
        EnterMiniGame(2, 3);
        Assert.Equal("A bigger one!", Text(miniGame.fishCaptureBanner.transform.GetChild(1).gameObject));
        int jumps = 0;
        // Each tap advances one frame. Every jump is answered with the correct swipe, up to 500
        // taps, until the landed fish is hidden.
        for (int i = 0; i < 500 && Fish(1).gameObject.activeSelf; i++)
        {
            TapWater();
            Host.Frame();
            while (FishAnimator.GetBool("Jump"))
            {
                jumps++;
                FishAnimator.SetBool("Jump", false);
                Fish(1).gameObject.SendMessage("JumpStarted");
                Swipe(ArrowDirection);
                Fish(1).gameObject.SendMessage("JumpEnded");
            }
        }
        Assert.False(Fish(1).gameObject.activeSelf);
        Assert.True(jumps > 0);
        Assert.Equal('2', EncryptedPlayerPrefs.GetString("FishNumbers")[0]);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("TotalCapture"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Steps"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("FishestoLevel"));
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("NewFish"));
        Assert.Equal(1, NPBinding.GameServices.scores["Captured Fishes"]);
        // Only right swipes were made, so the line keeps all 3 hearts. Both saved cast keys are
        // removed after the catch.
        Assert.Equal(3, EncryptedPlayerPrefs.GetInt("Slot1LineLife1"));
        Assert.False(EncryptedPlayerPrefs.HasKey("IdleTime1") || EncryptedPlayerPrefs.HasKey("PossibleCaptureFish1"));
        Assert.Equal(0.75f, Time.timeScale);
    }

    [Fact]
    public void ATapPullsByTheDifficultysShareAndTheFishDriftsAwayOnlyAfterTheTutorial()
    {
        // At camera aspect 2.055 the background's second child is placed at (6.11, −0.84).
        root.transform.GetChild(0).GetComponent<Camera>().aspect = 2.055f;
        EnterMiniGame(2, 3);
        Assert.Equal(new Vector3(6.11f, -.84f, 0f), cats[0].BGMainMenu.GetChild(1).localPosition);
        // A line life of 3 shows hearts 0 to 2 and hides heart 3.
        Assert.Equal(new[] { true, true, true, false }, new[] { 0, 1, 2, 3 }.Select(i => hearts.transform.GetChild(i).gameObject.activeSelf));
        float before = X;
        TapWater();
        // At difficulty 2 one tap moves the fish by 1.306 / 18. At difficulty 1 a right swipe
        // moves it by 1.306 / 9, as checked below.
        Assert.Equal(before - 1.306f / 18, X, 4);
        before = X;
        Host.Run(1f);
        Assert.True(X > before);
        // With Tutorial at 7 the fish holds still, while before that one second of frames moved it
        // to larger x.
        EncryptedPlayerPrefs.SetInt("Tutorial", 7);
        before = X;
        Host.Run(1f);
        Assert.Equal(before, X);
    }

    [Fact]
    public void ARightSwipePullsAndAWrongOrMissingSwipeCostsAHeartAndPushesTheFishBack()
    {
        EnterMiniGame(1, 3);
        TapUntilJump();
        // Time slows to 0.25 during the jump and returns to 1 after the right swipe.
        Assert.Equal(0.25f, Time.timeScale);
        float before = X;
        Swipe(ArrowDirection);
        Assert.Equal(before - 1.306f / 9, X, 4);
        Assert.Equal(1f, Time.timeScale);
        Fish(1).gameObject.SendMessage("JumpEnded");
        Assert.Equal(3, EncryptedPlayerPrefs.GetInt("Slot1LineLife1"));

        // Each row is (wrong swipe or none, hearts left). A swipe one index off costs a heart, 3
        // to 2. Landing with no swipe costs another, 2 to 1. The lost heart takes the given color,
        // and within 1.5 s the fish is pushed back at least 1.3.
        foreach (var (miss, life) in new[] { (true, 2), (false, 1) })
        {
            TapUntilJump();
            before = X;
            if (miss) Swipe((ArrowDirection + 1) % 4);
            Land();
            Assert.Equal(life, EncryptedPlayerPrefs.GetInt("Slot1LineLife1"));
            Assert.Equal(new Color(0, 0.6156863f, 0.78039217f), hearts.transform.GetChild(life).GetComponent<SpriteRenderer>().color);
            Host.Run(1.5f);
            Assert.True(X >= before + 1.3f);
        }
    }

    [Fact]
    public void LosingTheLastHeartBreaksTheLineAndReturnsToTheMenu()
    {
        // With one heart, a wrong swipe sets the life to 0 and clears the selected line and the
        // saved cast. The menu comes back only after 4 s.
        EnterMiniGame(1, 1);
        TapUntilJump();
        Swipe((ArrowDirection + 1) % 4);
        Land();
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Slot1LineLife1"));
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("SlotSelectedLine1"));
        Assert.False(EncryptedPlayerPrefs.HasKey("IdleTime1") || EncryptedPlayerPrefs.HasKey("PossibleCaptureFish1"));
        Assert.False(menu.activeSelf);
        Host.Run(4f);
        Assert.True(menu.activeSelf);
        Assert.False(miniGame.enabled || iface.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheFishEscapingWithHeartsLeftLosesTheLineAndClearsTheBadgeWhenNoSlotHoldsACatch()
    {
        // Raising maxLifeLine allows the saved life of 5.
        cats[0].lineSelectedButton[0].maxLifeLine = 5;
        EnterMiniGame(2, 5);
        NPBinding.Utility.badgeNumber = 1;
        // Runs frames with no taps until the fish drifts past x 9.52, capped at 3000 frames. It
        // escapes with hearts left, and the line and the catch are cleared anyway.
        for (int i = 0; i < 3000 && X < 9.52f; i++) Host.Frame();
        Assert.Equal(0, NPBinding.Utility.badgeNumber);
        Assert.False(EncryptedPlayerPrefs.HasKey("IdleTime1") || EncryptedPlayerPrefs.HasKey("PossibleCaptureFish1"));
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Slot1LineLife1"));
        Host.Run(4.5f);
        Assert.True(menu.activeSelf);
    }

    [Fact]
    public void FishAnimationEventsMoveTheLineToTheMouthOrTheSplashAndHideTheArrow()
    {
        EnterMiniGame(1, 3);
        var fish = Fish(1).gameObject;
        // LineToMouth moves the line's bait to the object named TopMouth. LineToSplash moves it to
        // fish child 2.
        fish.SendMessage("LineToMouth");
        Assert.Equal("TopMouth", miniGame.line.bait.name);
        fish.SendMessage("LineToSplash");
        Assert.Same(Fish(1).GetChild(2), miniGame.line.bait);
        TapUntilJump();
        // A jump brings the arrow in, and DissapearArrow clears the Enter flag again.
        Assert.True(arrow.transform.parent.GetComponent<Animator>().GetBool("Enter"));
        fish.SendMessage("DissapearArrow");
        Assert.False(arrow.transform.parent.GetComponent<Animator>().GetBool("Enter"));
    }
}
