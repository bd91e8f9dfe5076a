/*
 * Runs a fish-catching minigame. On enable it reads the difficulty for catSlot and dresses three
 * copies of the fish from GameLogic data for fishId: the one on the line, the capture banner and
 * the cat's copy. It then starts StartGame, which counts down and calls MoveFish every 0.02 s.
 * MoveFish drifts the fish right toward x = 9.52 and ties camera zoom, camera offset and mountain
 * parallax to the fish's distance from x = 1.316, while EasyTouch taps pull it left by tapValue.
 * When the first tick after a tap finds the fish in a new Level band, the setter starts a jump,
 * and JumpStarted, On_SwipeEnd and JumpEnded run a swipe check; misses cost line health and push
 * the fish back through Fail. A tap with the fish at or left of 1.316 wins and writes the catch to
 * EncryptedPlayerPrefs, while reaching 9.52 with line left, or Fail finishing with no line left,
 * ends in HeartsOff.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Linq;
using System.Text;
using VoxelBusters.NativePlugins;


public class MiniGame1 : MonoBehaviour
{
    /// <summary>
    /// Drift speed toward x = 9.52 in units per second, before accFactor is added. OnEnable
    /// recomputes it and Fail sets it to 5 once no line is left.
    /// </summary>
    float fishSpeed = 1;
    /// <summary>
    /// Time.time of the last tap, recorded only when the stored Tutorial value is 9. MoveFish shows
    /// the tap hint again once 2 seconds pass without one.
    /// </summary>
    private float timetoclick;

    /// <summary>
    /// Camera size captured on enable. It is the widest zoom MoveFish allows and the size ZoomOut
    /// returns to.
    /// </summary>
    public float orthoSize;
    /// <summary>
    /// Jumps left in the current sequence. JumpEnded counts it down, and a wrong swipe zeroes it so
    /// the sequence ends at the next JumpEnded.
    /// </summary>
    private int jumpNumber;
    /// <summary>
    /// Read from PossibleLevelFish plus catSlot on enable. It scales tapValue, jump counts, the
    /// slowed time scale during jumps and the number of lit stars, and the divisions in OnEnable
    /// need it to be at least 1.
    /// </summary>
    [HideInInspector]
    public int difficulty;
    public int catSlot;
    public int fishId;
    /// <summary>
    /// Hearts shown at start. StartGame replaces it with the stored life of the selected line, and
    /// it drops by one per miss only when the Tutorial value is 9.
    /// </summary>
    public int lineHealth;
    /// <summary>
    /// Arrow index 0 to 3 picked in JumpStarted. It selects arrowPositions and arrowRotations and
    /// is compared with the swipe direction in On_SwipeEnd.
    /// </summary>
    private int randomSide;
    /// <summary>
    /// Starts at 3 and drops by one on each missed or wrong swipe.
    /// </summary>
    private int currentStars = 3;
    /// <summary>
    /// Distance band set by MoveFish, from 0 (fish at or past x = 6.54) to 4 (fish at or just left
    /// of x = 1.316). OnDisable writes this field directly.
    /// </summary>
    private int level;
    private int Level
    {
        get { return level; }
        set
        {
            if (level != value)
            {
                // A jump starts only on a real change of band while accFactor is 0. That holds
                // only before the first MoveFish tick and between a tap and the next tick, since
                // every tick adds 0.01. Bands 4 and 0, and an empty line, never start one.
                if (accFactor == 0 && value != 4 && lineHealth != 0 && value != 0)
                {
                    if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
                    {
                        // With difficulty 1 this gives 0 or 1. A 0 still plays one jump, because
                        // JumpEnded takes it to -1 and ends the sequence. Otherwise the exclusive
                        // upper bound gives 1 to difficulty, e.g. 1, 2 or 3 at difficulty 3.
                        if (difficulty == 1)
                        {
                            jumpNumber = UnityEngine.Random.Range(0, 2);
                        }
                        else
                        {
                            jumpNumber = UnityEngine.Random.Range(1, difficulty + 1);
                        }
                    }
                    else
                    {
                        jumpNumber = 1;
                    }
                    // The jump's animation difficulty is drawn separately from jumpNumber, from 1
                    // to difficulty.
                    fish.GetComponent<Animator>().SetInteger("difficulty", UnityEngine.Random.Range(1, difficulty + 1));
                    fish.GetComponent<Animator>().SetTrigger("Jump");
                    GetComponent<AudioFromAnim>().StopAudioLoop();
                    // MoveFish pauses during the jump sequence; JumpEnded restarts it after the
                    // last jump.
                    CancelInvoke("MoveFish");
                }
                // Stored after the check, so later ticks in the same band do not start another
                // jump.
                level = value;
            }
        }
    }

    /// <summary>
    /// True from JumpStarted until JumpEnded, and left true after a win. While it is true, taps do
    /// not pull and swipes are judged.
    /// </summary>
    public bool swipe;
    /// <summary>
    /// Allows one swipe per jump. JumpStarted clears it, and JumpEnded treats a still-false value
    /// at the last jump as a missed swipe.
    /// </summary>
    private bool didSwipe;

    /// <summary>
    /// Leftward pull per tap, 1.306 / (9 × difficulty). Nine taps at difficulty 1, or 27 at
    /// difficulty 3, move the fish 1.306, the same distance a miss pushes it back.
    /// </summary>
    private Vector3 tapValue;

    public GameLogic gameLogic;

    public GameObject pauseButton;
    public GameObject heartsMiniGame;
    public GameObject fishCaptureBanner;
    public GameObject yesQuitMiniGame;
    public Transform mountains1;
    /// <summary>
    /// Rest positions captured on enable. MoveFish offsets the mountains from them and ZoomOut
    /// returns the mountains to them.
    /// </summary>
    private Vector3 mountains1Position;
    public Transform mountains2;
    private Vector3 mountains2Position;
    public Transform fish;
    public Transform fishBanner;
    /// <summary>
    /// Child 9 of the cat; its child 2, child 0 holds the cat's copy of the fish parts.
    /// </summary>
    private Transform catFish;
    public EasyFontTextMesh readyText;
    public Animator cat;
    public Camera bgCamera;
    public SpriteRenderer arrowMiniGame;
    public Transform touchAnimation;
    /// <summary>
    /// Indexed by randomSide, so this array and arrowRotations need at least four entries.
    /// </summary>
    public Vector3[] arrowPositions;
    public Vector3[] arrowRotations;
    /// <summary>
    /// Indexed by the fish's climateNumber minus 1, so climate numbers start at 1.
    /// </summary>
    public Sprite[] climateImages;
    /// <summary>
    /// Target x for Fail, 1.306 right of where the fish was when the miss happened.
    /// </summary>
    private Vector3 losePosition;

    IEnumerator setIdle;
    IEnumerator cameraReposition;

    /// <summary>
    /// Extra drift speed. Each MoveFish tick adds 0.01, about 0.5 units per second for each second
    /// without a tap, and each tap resets it. Its zero value also gates jumps in the Level setter.
    /// </summary>
    private float accFactor;
    public LineBehaviour line;

    /// <summary>
    /// Counts fish part slots beyond the fish's partName entries, naming them extraPart0,
    /// extraPart1 and so on.
    /// </summary>
    private int extraParts;
    /// <summary>
    /// Becomes true when StartGame's countdown ends; taps move the fish only after that.
    /// </summary>
    private bool start;

    /// <summary>
    /// Time.time of the previous tap, used to choose between the looped and the one-shot pull
    /// sound.
    /// </summary>
    private float time;

    public Animator tapTutorial;
    IEnumerator showTap;

    /// <summary>
    /// Set when the stored digit for fishId is '0'. A win then writes NewFish = 1.
    /// </summary>
    private bool newFish;

    /// <summary>
    /// Prepares a round. It captures rest positions and camera size, derives tap and drift values,
    /// subscribes to EasyTouch, starts the countdown, and dresses the three fish copies and the
    /// banner before the countdown's first wait ends.
    /// </summary>
    void OnEnable()
    {
        mountains1Position = mountains1.localPosition;
        mountains2Position = mountains2.localPosition;
        orthoSize = bgCamera.orthographicSize;
        difficulty = (EncryptedPlayerPrefs.GetInt("PossibleLevelFish" + catSlot));
        tapValue = new Vector3(1.306f / (9 * difficulty), 0, 0);
        // The difficulty terms cancel: 1.311 × 0.8 / 9 ≈ 0.1165 units per second for any nonzero
        // difficulty.
        fishSpeed = 1.311f / (9 * difficulty) * (0.8f * difficulty);
        // The handlers go on EasyTouch's static events. OnDisable and OnDestroy remove them, so
        // the minigame gets no input once it is off.
        EasyTouch.On_TouchStart += On_TouchStart;
        EasyTouch.On_SwipeEnd += On_SwipeEnd;
        // StartGame runs here up to its first 0.1 s wait, so all the setup below finishes before
        // the countdown goes on.
        StartCoroutine(StartGame());
        // Created here so the first tap's StopCoroutine has an instance to stop.
        setIdle = SetIdle();
        catFish = cat.transform.GetChild(9);
        start = false;
        swipe = false;
        extraParts = 0;
        newFish = false;
        // When the Tutorial value is not 9, the hint is shown and a ShowTap instance is prepared
        // for the tap and jump handlers to restart.
        if (EncryptedPlayerPrefs.GetInt("Tutorial") != 9)
        {
            tapTutorial.gameObject.SetActive(true);
            showTap = ShowTap();
        }
        // Walks every part slot of the fish on the line, indexing the banner and cat copies in
        // step, so those need at least as many children. Slots covered by partName get name,
        // position, sprite, sort order and flip; the rest become spare slots.
        for (int i = 0; i < fish.GetChild(3).GetChild(0).childCount; i++)
        {
            if (i < GameLogic.Instance.fishes[fishId].partName.Length)
            {
                fish.transform.GetChild(3).GetChild(0).GetChild(i).name = (GameLogic.Instance.fishes[fishId].partName[i]);
                fishBanner.transform.GetChild(i).name = (GameLogic.Instance.fishes[fishId].partName[i]);
                catFish.GetChild(2).GetChild(0).GetChild(i).name = (GameLogic.Instance.fishes[fishId].partName[i]);
                // Only the cat copy's scale is reset here; OnDisable resets all three copies.
                catFish.GetChild(2).GetChild(0).GetChild(i).localScale = Vector3.one;
                // For fishId 59 the part in slot 3 is enlarged by 1.204 on all three copies.
                if (fishId == 59 && i == 3)
                {
                    fish.transform.GetChild(3).GetChild(0).GetChild(i).localScale = new Vector3(1.204f, 1.204f, 1f);
                    fishBanner.transform.GetChild(i).localScale = new Vector3(1.204f, 1.204f, 1f);
                    catFish.GetChild(2).GetChild(0).GetChild(i).localScale = new Vector3(1.204f, 1.204f, 1f);
                }
                fish.transform.GetChild(3).GetChild(0).GetChild(i).localPosition = GameLogic.Instance.fishes[fishId].assetsPositions[i];
                fishBanner.transform.GetChild(i).localPosition = GameLogic.Instance.fishes[fishId].assetsPositions[i];
                catFish.GetChild(2).GetChild(0).GetChild(i).localPosition = GameLogic.Instance.fishes[fishId].assetsPositions[i];
                fish.transform.GetChild(3).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().sprite = GameLogic.Instance.fishes[fishId].sprites[i];
                fishBanner.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = GameLogic.Instance.fishes[fishId].sprites[i];
                catFish.GetChild(2).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().sprite = GameLogic.Instance.fishes[fishId].sprites[i];
                // Sort offsets give each copy its own layer band: +32 on the line, +31 on the
                // cat's copy and +11 on the banner.
                fish.transform.GetChild(3).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = GameLogic.Instance.fishes[fishId].sortLayer[i] + 32;
                fishBanner.transform.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = GameLogic.Instance.fishes[fishId].sortLayer[i] + 11;
                catFish.GetChild(2).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = GameLogic.Instance.fishes[fishId].sortLayer[i] + 31;
                // Mirrored fish flip parts whose name contains Right; the else clears any earlier
                // flip on these slots.
                if (GameLogic.Instance.fishes[fishId].isMirrored && GameLogic.Instance.fishes[fishId].partName[i].Contains("Right"))
                {
                    fish.transform.GetChild(3).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().flipX = true;
                    fishBanner.transform.GetChild(i).GetComponent<SpriteRenderer>().flipX = true;
                    catFish.GetChild(2).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().flipX = true;
                }
                else
                {
                    fish.transform.GetChild(3).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().flipX = false;
                    fishBanner.transform.GetChild(i).GetComponent<SpriteRenderer>().flipX = false;
                    catFish.GetChild(2).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().flipX = false;
                }
            }
            else
            {
                // Only the first spare slot is moved to mouthPosition; later spare slots keep
                // their positions and are only renamed.
                if (extraParts == 0)
                {
                    fish.transform.GetChild(3).GetChild(0).GetChild(i).localPosition = GameLogic.Instance.fishes[fishId].mouthPosition;
                    fishBanner.transform.GetChild(i).localPosition = GameLogic.Instance.fishes[fishId].mouthPosition;
                    catFish.GetChild(2).GetChild(0).GetChild(i).localPosition = GameLogic.Instance.fishes[fishId].mouthPosition;
                }
                fish.transform.GetChild(3).GetChild(0).GetChild(i).name = ("extraPart" + extraParts);
                fishBanner.transform.GetChild(i).name = ("extraPart" + extraParts);
                catFish.GetChild(2).GetChild(0).GetChild(i).name = ("extraPart" + extraParts);
                extraParts++;
            }
        }
        
        // With SFX on, the main camera's first AudioSource drops to 0.30 volume. With music on,
        // the music source under the camera switches to sound[0].
        if (PlayerPrefs.GetInt("SFX") == 1)
        {
            Camera.main.GetComponents<AudioSource>()[0].volume = .30f;
        }
        if (PlayerPrefs.GetInt("music") == 1)
        {
            Camera.main.transform.GetChild(0).GetComponent<AudioSource>().Stop();
            Camera.main.transform.GetChild(0).GetComponent<AudioSource>().clip = GetComponent<AudioFromAnim>().sound[0];
            Camera.main.transform.GetChild(0).GetComponent<AudioSource>().Play();
        }

        fish.GetComponent<Animator>().SetBool("Pulling", false);

        // FishNumbers holds one digit per fishId: the highest difficulty caught, or '0' if never
        // caught. At difficulty 3, a stored '2' gives Ok with BiggerFish, '3' or higher gives Sell
        // with ThisAgain, and '0' gives NewFish and sets newFish.
        char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
        if (difficulty > char.GetNumericValue(fishNumbers[fishId]) && fishNumbers[fishId] != '0')
        {
            fishCaptureBanner.transform.GetChild(0).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Ok");
            fishCaptureBanner.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("BiggerFish");
        }
        else if (difficulty <= char.GetNumericValue(fishNumbers[fishId]) && fishNumbers[fishId] != '0')
        {
            fishCaptureBanner.transform.GetChild(0).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Sell");
            fishCaptureBanner.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("ThisAgain");
        }
        else
        {
            newFish = true;
            fishCaptureBanner.transform.GetChild(0).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Ok");
            fishCaptureBanner.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("NewFish");
        }
        fishCaptureBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("FishName" + fishId);
        fishCaptureBanner.transform.GetChild(7).GetComponent<SpriteRenderer>().sprite = climateImages[gameLogic.fishes[fishId].climateNumber - 1];
        fishCaptureBanner.transform.GetChild(8).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("FishDescription" + fishId);
        // All three stars are dimmed to 30% alpha, then the first difficulty stars are made
        // opaque, so difficulty may not exceed the child count of banner child 10.
        for (int i = 0; i < 3; i++)
        {
            fishCaptureBanner.transform.GetChild(10).GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.3f);
        }
        for (int i = 0; i < difficulty; i++)
        {
            fishCaptureBanner.transform.GetChild(10).GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }


    }

    /// <summary>
    /// Runs every 0.02 s after a win. It eases camera size, camera position and both mountain
    /// layers back to their rest values, snapping each one once it is within 0.005 so the repeats
    /// settle exactly.
    /// </summary>
    private void ZoomOut()
    {
        if (!Approximately(bgCamera.orthographicSize, orthoSize, .005f))
        {
            // Each call closes 2 × deltaTime of the remaining gap, clamped between 3.72 and
            // orthoSize.
            bgCamera.orthographicSize = Mathf.Clamp(Mathf.Lerp(bgCamera.orthographicSize, orthoSize, Time.deltaTime * 2f), 3.72f, orthoSize);
        }
        else
        {
            bgCamera.orthographicSize = orthoSize;
        }

        // The Slerp runs only while both x and y are off by more than 0.005; once either is within
        // range, the position snaps to the origin.
        if (!Approximately(bgCamera.transform.localPosition.x, 0, .005f) && !Approximately(bgCamera.transform.localPosition.y, 0, .005f))
        {
            bgCamera.transform.localPosition = Vector3.Slerp(bgCamera.transform.localPosition, Vector3.zero, Time.deltaTime * 2f);
        }
        else
        {
            bgCamera.transform.localPosition = new Vector3(0, 0, 0);
        }

        // Mountains move at most 2 units per second of scaled time in x and keep their current y.
        if (!Approximately(mountains1.transform.localPosition.x, mountains1Position.x, .005f))
        {
            mountains1.transform.localPosition = Vector3.MoveTowards(mountains1.transform.localPosition, new Vector3(mountains1Position.x, mountains1.transform.localPosition.y, 0), Time.deltaTime * 2f);
        }
        else
        {
            mountains1.transform.localPosition = new Vector3(mountains1Position.x, mountains1.transform.localPosition.y, 0);
        }

        if (!Approximately(mountains2.transform.localPosition.x, mountains2Position.x, .005f))
        {
            mountains2.transform.localPosition = Vector3.MoveTowards(mountains2.transform.localPosition, new Vector3(mountains2Position.x, mountains2.transform.localPosition.y, 0), Time.deltaTime * 2f);
        }
        else
        {
            mountains2.transform.localPosition = new Vector3(mountains2Position.x, mountains2.transform.localPosition.y, 0);
        }
    }

    /// <summary>
    /// Shows READY?, marks hearts already lost, fades the hearts in, then shows GO! and starts
    /// MoveFish. start turns true only at the end, so taps before then do not pull the fish.
    /// </summary>
    IEnumerator StartGame()
    {
        readyText.gameObject.SetActive(true);
        readyText.Text = "READY?";
        yield return new WaitForSeconds(.1f);
        // reduce is the number of hearts already lost. For example, lineHealth 5 with a stored
        // line life of 3 gives 2, tinting hearts 4 and 3 from the top down.
        int reduce = (lineHealth - EncryptedPlayerPrefs.GetInt("Slot" + catSlot + "LineLife" + (EncryptedPlayerPrefs.GetInt("SlotSelectedLine" + catSlot))));
        if (reduce != 0)
        {
            for (int i = lineHealth - 1; i >= 0; i--)
            {
                if (reduce == 0)
                {
                    break;
                }
                heartsMiniGame.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(0, 0.6156863f, 0.78039217f);
                reduce--;
            }
        }
        // Hearts fade in one by one over 0.9 s, e.g. 0.3 s apart for 3 hearts. lineHealth 0 skips
        // the loop, so the division never runs.
        for (int i = 0; i < lineHealth; i++)
        {
            heartsMiniGame.transform.GetChild(i).GetComponent<Animator>().SetBool("Fade", true);
            yield return new WaitForSeconds(0.9f / lineHealth);
        }
        // From here on lineHealth is the stored line life, not the count of hearts shown.
        lineHealth = (EncryptedPlayerPrefs.GetInt("Slot" + catSlot + "LineLife" + (EncryptedPlayerPrefs.GetInt("SlotSelectedLine" + catSlot))));
        if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
        {
            pauseButton.GetComponent<Animator>().SetBool("Fade", true);
        }
        readyText.Text = "GO!";
        yield return new WaitForSeconds(0.75f);
        readyText.gameObject.SetActive(false);
        InvokeRepeating("MoveFish", 0, .02f);
        start = true;
        // Without Tutorial value 9 the tap hint enters; with it, the pause button becomes
        // clickable.
        if (EncryptedPlayerPrefs.GetInt("Tutorial") != 9)
        {
            tapTutorial.SetBool("Enter", true);
        }
        else
        {
            pauseButton.GetComponent<CircleCollider2D>().enabled = true;
        }
    }

    /// <summary>
    /// Waits 0.5 s, then re-centres the hint and replays it as TAP!. Handlers stop and recreate it
    /// to restart that delay.
    /// </summary>
    IEnumerator ShowTap()
    {
        yield return new WaitForSeconds(.5f);
        tapTutorial.transform.localPosition = Vector3.zero;
        tapTutorial.GetComponent<EasyFontTextMesh>().Text = "TAP!";
        tapTutorial.Play("TapStayout", 0, 0f);
        tapTutorial.SetBool("Enter", true);
    }

    /// <summary>
    /// Shakes the camera rig. Each of times steps resets the parent to (0, 0, -10) and shifts x by
    /// up to 0.1 either way, 0.05 s apart, so 5 steps take about 0.25 s and end at rest.
    /// </summary>
    private IEnumerator CameraVibrate(int times)
    {
        for (int i = 0; i < times; i++)
        {
            bgCamera.transform.parent.localPosition = new Vector3(0, 0, -10);
            bgCamera.transform.parent.localPosition = new Vector3(bgCamera.transform.parent.localPosition.x + UnityEngine.Random.Range(-0.1f, 0.1f), bgCamera.transform.parent.localPosition.y, -10);
            yield return new WaitForSeconds(0.05f);
        }
        bgCamera.transform.parent.localPosition = new Vector3(0, 0, -10);
    }

    /// <summary>
    /// Returns the cat to animation Level 0 and stops the pull loop 1/3 s after a tap. Each tap
    /// restarts it, so it completes only after a pause in tapping.
    /// </summary>
    IEnumerator SetIdle()
    {
        yield return new WaitForSeconds(1f / 3f);
        GetComponent<AudioFromAnim>().StopAudioLoop();
        cat.SetInteger("Level", 0);
    }

    /// <summary>
    /// Judges the one swipe a jump allows, from finger 0 only.
    /// </summary>
    private void On_SwipeEnd(Gesture gesture)
    {
        if (gesture.fingerIndex == 0 && swipe && !didSwipe)
        {
            // A non-zero accFactor keeps the next MoveFish tick from starting another jump through
            // the Level setter.
            accFactor = 0.01f;
            didSwipe = true;
            // randomSide is compared with the swipe direction cast to int, so the arrow arrays
            // must follow that enum's order.
            if ((int)gesture.swipe == randomSide)
            {
                Time.timeScale = 1f;
                // A correct swipe pulls the fish by one tap's worth.
                fish.transform.localPosition -= tapValue;
                arrowMiniGame.color = new Color(0, 0.8823529f, 0.8352941f);
                arrowMiniGame.transform.parent.GetComponent<Animator>().SetBool("Enter", false);
                arrowMiniGame.transform.parent.GetComponent<Animator>().SetTrigger("Correct");
                GetComponent<AudioFromAnim>().PlayAudioSFX(3);
            }
            else
            {
                arrowMiniGame.color = new Color(1, 0.4196078f, 0.4980392f);
                cat.SetTrigger("Damage");
                GetComponent<AudioFromAnim>().PlayAudioSFX(1);
                GetComponent<AudioFromAnim>().PlayAudioSFX2(2, .3f);
                // Zeroing jumpNumber ends the jump sequence at the next JumpEnded.
                jumpNumber = 0;
                // Only with Tutorial value 9 is a heart actually lost, in the field and in the
                // stored line life. Otherwise the top heart is only tinted, and Fail later
                // restores its colour.
                if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
                {
                    lineHealth--;
                    EncryptedPlayerPrefs.SetInt("Slot" + catSlot + "LineLife" + (EncryptedPlayerPrefs.GetInt("SlotSelectedLine" + catSlot)), EncryptedPlayerPrefs.GetInt("Slot" + catSlot + "LineLife" + (EncryptedPlayerPrefs.GetInt("SlotSelectedLine" + catSlot))) - 1);
                    heartsMiniGame.transform.GetChild(lineHealth).GetComponent<SpriteRenderer>().color = new Color(0, 0.6156863f, 0.78039217f);
                }
                else
                {
                    heartsMiniGame.transform.GetChild(lineHealth - 1).GetComponent<SpriteRenderer>().color = new Color(0, 0.6156863f, 0.78039217f);
                }
                // Fail pushes the fish back 1.306, the distance of 9 × difficulty taps.
                losePosition = new Vector3(fish.transform.localPosition.x + 1.306f, fish.transform.localPosition.y, fish.transform.localPosition.z);
                GetComponent<AudioFromAnim>().PlayAudioSFX(6);
                accFactor += 0.01f;
                Time.timeScale = 1f;
                // Fail repeats every 0.002 s until the fish reaches losePosition.
                InvokeRepeating("Fail", 0, .002f);
                currentStars--;

            }
            if (EncryptedPlayerPrefs.GetInt("Tutorial") != 9)
            {
                tapTutorial.SetBool("Enter", false);
            }
        }
    }


    /// <summary>
    /// Handles each touch. It emits a particle at the finger when nothing was picked and the cat's
    /// miniGame value is non-zero. Outside a swipe phase it also pulls, with sound and shake, and
    /// either wins or moves the fish left.
    /// </summary>
    void On_TouchStart(Gesture gesture)
    {
        if (gesture.pickObject == null && cat.GetInteger("miniGame") != 0)
        {
            if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
            {
                timetoclick = Time.time;
                tapTutorial.gameObject.SetActive(true);
                tapTutorial.SetBool("Enter", false);
            }
            touchAnimation.localPosition = gesture.GetTouchToWordlPoint(10);
            touchAnimation.GetComponent<ParticleSystem>().Emit(1);
        }
        // Only the first two fingers pull, and never during a swipe phase or after a win, since
        // both keep swipe true.
        if (swipe == false && gesture.fingerIndex < 2)
        {
            // Resetting accFactor drops the built-up drift and lets the next MoveFish tick start a
            // jump if the fish has entered a new band.
            accFactor = 0;
            // Taps under 0.5 s apart play looped sound 4; slower taps play one-shot sound 5.
            if (Time.time - time < .5f)
            {
                GetComponent<AudioFromAnim>().PlayAudioLoop(4, .05f);
            }
            else
            {
                GetComponent<AudioFromAnim>().PlayAudioSFX(5, .05f);
            }
            time = Time.time;
            StartCoroutine(CameraVibrate(5));
            // The win check runs before this tap's pull, so the fish must already be at or left of
            // 1.316. The tap that brings it there only moves it.
            if (fish.transform.localPosition.x <= 1.316f)
            {
                if (EncryptedPlayerPrefs.GetInt("Tutorial") != 9)
                {
                    StopCoroutine(showTap);
                    tapTutorial.SetBool("Enter", false);
                    EncryptedPlayerPrefs.SetInt("Tutorial", 7);
                }
                if (newFish)
                {
                    EncryptedPlayerPrefs.SetInt("NewFish", 1);
                }
                cat.SetTrigger("Win");
                NPBinding.NotificationService.CancelLocalNotification(EncryptedPlayerPrefs.GetString("notif" + catSlot));
                EncryptedPlayerPrefs.DeleteKey("notif" + catSlot);
                fish.gameObject.SetActive(false);
                cat.SetInteger("miniGame", 0);
                // swipe and didSwipe stay true, shutting out further pulls and swipes.
                // CancelInvoke with no name stops MoveFish and any running Fail before ZoomOut
                // starts.
                swipe = true;
                didSwipe = true;
                Time.timeScale = 0.75f;
                CancelInvoke();
                InvokeRepeating("ZoomOut", 0, .02f);
                EncryptedPlayerPrefs.DeleteKey("IdleTime" + catSlot);
                EncryptedPlayerPrefs.DeleteKey("PossibleCaptureFish" + catSlot);
                // On Android and iPhone the app badge is cleared only when no slot from 1 to 3
                // still has a PossibleCaptureFish key; this slot's key was just deleted.
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    bool deleteBadge = false;
                    for (int i = 1; i < 4; i++)
                    {
                        if (EncryptedPlayerPrefs.HasKey("PossibleCaptureFish" + i))
                        {
                            deleteBadge = true;
                            break;
                        }
                    }
                    if (!deleteBadge)
                    {
                        NPBinding.Utility.SetApplicationIconBadgeNumber(0);
                    }
                }
                // FishestoLevel grows by 1, doubled when PowerUp2 is 1 and doubled again for cat 2
                // in this slot, giving 1, 2 or 4.
                if (EncryptedPlayerPrefs.GetInt("PowerUp2") == 1)
                {
                    if (EncryptedPlayerPrefs.GetInt("CatSelected" + catSlot) == 2) { EncryptedPlayerPrefs.SetInt("FishestoLevel", EncryptedPlayerPrefs.GetInt("FishestoLevel") + 4); }
                    else { EncryptedPlayerPrefs.SetInt("FishestoLevel", EncryptedPlayerPrefs.GetInt("FishestoLevel") + 2); }
                }
                else
                {
                    if (EncryptedPlayerPrefs.GetInt("CatSelected" + catSlot) == 2) { EncryptedPlayerPrefs.SetInt("FishestoLevel", EncryptedPlayerPrefs.GetInt("FishestoLevel") + 2); }
                    else { EncryptedPlayerPrefs.SetInt("FishestoLevel", EncryptedPlayerPrefs.GetInt("FishestoLevel") + 1); }
                }
                if (EncryptedPlayerPrefs.GetInt("ActualTask") == 3 && EncryptedPlayerPrefs.GetInt("Steps") > 0)
                {
                    EncryptedPlayerPrefs.SetInt("Steps", EncryptedPlayerPrefs.GetInt("Steps") - 1);
                }
                EncryptedPlayerPrefs.SetInt("TotalCapture", EncryptedPlayerPrefs.GetInt("TotalCapture") + 1);
                // The fish's digit is raised to difficulty only when higher, so a weaker catch
                // keeps the best. difficulty.ToString()[0] takes a single digit.
                char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
                if ((int)char.GetNumericValue(fishNumbers[fishId]) < difficulty)
                {
                    fishNumbers[fishId] = difficulty.ToString()[0];
                }
                EncryptedPlayerPrefs.SetString("FishNumbers", new string(fishNumbers));
                NPBinding.GameServices.ReportScoreWithGlobalID("Captured Fishes", EncryptedPlayerPrefs.GetInt("TotalCapture"), (bool _success, string _error) =>
                {
                    if (_success)
                    {
                        Debug.Log("Success");
                        Debug.Log(string.Format("New score= {0}.", EncryptedPlayerPrefs.GetInt("TotalCapture")));
                    }
                    else
                    {
                        Debug.Log("Error");
                        Debug.Log(string.Format("Request to report score to leaderboard with GID= {0} failed.", EncryptedPlayerPrefs.GetInt("TotalCapture")));
                    }
                });
                // Progress is a percentage, e.g. 45 captures against a step count of 90 reports
                // 50.
                double noJob = (System.Convert.ToDouble(EncryptedPlayerPrefs.GetInt("TotalCapture")) / NPBinding.GameServices.GetNoOfStepsForCompletingAchievement("That’s a lot of fish you’ve got there!")) * 100.0f;
                NPBinding.GameServices.ReportProgressWithGlobalID("That’s a lot of fish you’ve got there!", noJob, (bool _success, string _error) =>
                {
                    if (_success)
                    {
                        Debug.Log("Achievement finished successfully.");
                    }
                    else
                    {
                        Debug.Log("Fail to report progress");
                    }
                });
                double creativeJob = (System.Convert.ToDouble(EncryptedPlayerPrefs.GetInt("TotalCapture")) / NPBinding.GameServices.GetNoOfStepsForCompletingAchievement("900 fish already? Gosh! you’re amazing!")) * 100.0f;
                NPBinding.GameServices.ReportProgressWithGlobalID("900 fish already? Gosh! you’re amazing!", creativeJob, (bool _success, string _error) =>
                {
                    if (_success)
                    {
                        Debug.Log("Achievement finished successfully.");
                    }
                    else
                    {
                        Debug.Log("Fail to report progress");
                    }
                });
                // Hearts and the pause button fade out, and the pause button stops taking clicks.
                for (int i = 0; i < heartsMiniGame.transform.childCount; i++)
                {
                    heartsMiniGame.transform.GetChild(i).GetComponent<Animator>().SetBool("Fade", false);
                }
                pauseButton.GetComponent<Animator>().SetBool("Fade", false);
                pauseButton.GetComponent<CircleCollider2D>().enabled = false;
            }
            // Before the countdown ends, taps still make sound and shake but do not move the fish.
            if (start)
            {
                if (fish.transform.localPosition.x > 1.316f)
                {
                    fish.transform.localPosition -= tapValue;
                    // Restarting ShowTap resets the hint's 0.5 s delay after every pull.
                    if (EncryptedPlayerPrefs.GetInt("Tutorial") != 9)
                    {
                        tapTutorial.transform.localPosition = Vector3.zero;
                        tapTutorial.GetComponent<EasyFontTextMesh>().Text = "TAP!";
                        tapTutorial.SetBool("Enter", false);
                        StopCoroutine(showTap);
                        showTap = ShowTap();
                        StartCoroutine(showTap);
                    }
                }
            }

            // Restarting SetIdle keeps the cat in its pulling animation while taps keep coming.
            StopCoroutine(setIdle);
            setIdle = SetIdle();
            StartCoroutine(setIdle);
            // The cat's animation level is one above Level, and band 0 shows as 2, the same as
            // band 1.
            if (Level == 0)
            {
                cat.SetInteger("Level", 2);
            }
            else
            {
                cat.SetInteger("Level", Level + 1);
            }
            fish.GetComponent<Animator>().SetBool("Pulling", true);

        }
    }

    /// <summary>
    /// Ends a lost round by clearing this slot's line life, line selection and IdleTime, then
    /// tinting the remaining hearts 0.1 s apart. After 3 s it plays sound 7, shows child 2 of the
    /// pause button's parent and starts YesQuit's ExitMiniGame. The waits use real time, so their
    /// pace does not depend on Time.timeScale.
    /// </summary>
    IEnumerator HeartsOff()
    {
        tapTutorial.SetBool("Enter", false);
        pauseButton.GetComponent<CircleCollider2D>().enabled = false;
        EncryptedPlayerPrefs.SetInt("Slot" + catSlot + "LineLife" + (EncryptedPlayerPrefs.GetInt("SlotSelectedLine" + catSlot)), 0);
        EncryptedPlayerPrefs.SetInt("SlotSelectedLine" + catSlot, 0);
        EncryptedPlayerPrefs.DeleteKey("IdleTime" + catSlot);
        // The hearts still left, indices lineHealth - 1 down to 0, are tinted.
        for (int i = lineHealth - 1; i >= 0; i--)
        {
            yield return new WaitForSecondsRealtime(0.1f);
            heartsMiniGame.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(0, 0.6156863f, 0.78039217f);
        }
        yield return new WaitForSecondsRealtime(3f);
        tapTutorial.gameObject.SetActive(false);
        GetComponent<AudioFromAnim>().PlayAudioSFX(7, 1f);
        pauseButton.transform.parent.GetChild(2).gameObject.SetActive(true);
        yesQuitMiniGame.GetComponent<YesQuit>().StartCoroutine(yesQuitMiniGame.GetComponent<YesQuit>().ExitMiniGame());
    }

    /// <summary>
    /// Runs every 0.02 s while the fish is on the line. Positions follow p = (x - 1.316) / 5.224,
    /// which is 0 at the win line and 1 at x = 6.54.
    /// </summary>
    void MoveFish()
    {
        // With Tutorial value 9, the hint returns once 2 s pass since the last tap.
        if (Time.time - timetoclick >= 2f && EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
        {
            tapTutorial.gameObject.SetActive(true);
            tapTutorial.SetBool("Enter", true);
        }
        // Zoom target runs from 3.72 at p = 0 to orthoSize at p = 1, clamped to that range. With
        // orthoSize 5, x = 3.928 gives p = 0.5 and a target of 4.36.
        bgCamera.orthographicSize = Mathf.Clamp(Mathf.Lerp(bgCamera.orthographicSize, 3.72f + (orthoSize - 3.72f) * ((fish.transform.localPosition.x - 1.316f) / 5.224f), Time.deltaTime), 3.72f, orthoSize);

        // Camera offset target runs from (-1.75, -0.57) at p = 0 to the origin at p = 1 or more.
        Vector3 where = new Vector3(Mathf.Clamp(-1.75f * (1 - ((fish.transform.localPosition.x - 1.316f) / 5.224f)), -1.75f, 0), Mathf.Clamp(-0.57f * (1 - ((fish.transform.localPosition.x - 1.316f) / 5.224f)), -0.57f, 0), 0);
        bgCamera.transform.localPosition = Vector3.Slerp(bgCamera.transform.localPosition, where, Time.deltaTime);

        // The first mountain layer shifts left by up to aspect × 0.4 / 1.7786666, which is 0.4 at
        // that aspect, as p falls. The second layer shifts right by the 0.38 version. Both move at
        // 1 unit per second.
        Vector3 mountainsWhere = new Vector3(Mathf.Clamp(mountains1Position.x - Camera.main.aspect * 0.4f / 1.7786666f * (1 - ((fish.transform.localPosition.x - 1.316f) / 5.224f)), mountains1Position.x - Camera.main.aspect * 0.4f / 1.7786666f, mountains1Position.x), mountains1Position.y, 0f);
        mountains1.localPosition = Vector3.MoveTowards(mountains1.localPosition, mountainsWhere, Time.deltaTime);

        Vector3 mountains2Where = new Vector3(Mathf.Clamp(mountains2Position.x + Camera.main.aspect * 0.38f / 1.7786666f * (1 - ((fish.transform.localPosition.x - 1.316f) / 5.224f)), mountains2Position.x, mountains2Position.x + Camera.main.aspect * 0.38f / 1.7786666f), mountains2Position.y, 0f);
        mountains2.localPosition = Vector3.MoveTowards(mountains2.localPosition, mountains2Where, Time.deltaTime);


        // Level = 4 - ceil(p / 0.25), floored at 0. For example, x = 2.0 gives p ≈ 0.131 and Level
        // 3, x = 4.0 gives p ≈ 0.514 and Level 1, and x at or past 6.54 gives 0.
        if (4 - (int)Mathf.Ceil(((fish.transform.localPosition.x - 1.316f) / 5.224f) / 0.25f) < 0)
        {
            Level = 0;
        }
        else
        {
            Level = 4 - (int)Mathf.Ceil(((fish.transform.localPosition.x - 1.316f) / 5.224f) / .25f);
        }
        // The fish drifts right only with Tutorial value 9; otherwise only taps, swipes and Fail
        // move it.
        if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
        {
            fish.transform.localPosition = Vector3.MoveTowards(fish.transform.localPosition, new Vector3(9.52f, fish.transform.localPosition.y, fish.transform.localPosition.z), (this.fishSpeed + this.accFactor) * Time.deltaTime);
        }
        // Reaching 9.52 with line left is a loss by distance. With lineHealth 0 this method only
        // detaches input and stops itself.
        if (fish.transform.localPosition.x >= 9.52f && lineHealth > 0)
        {
            StartCoroutine(HeartsOff());
            cat.SetInteger("miniGame", 0);
            cat.SetBool("Damage", false);
            cat.SetTrigger("Lose");
            NPBinding.NotificationService.CancelLocalNotification(EncryptedPlayerPrefs.GetString("notif" + catSlot));
            EncryptedPlayerPrefs.DeleteKey("notif" + catSlot);
            CancelInvoke("MoveFish");
            // This slot's catch is lost, so it does not keep the badge alive in the scan below.
            EncryptedPlayerPrefs.DeleteKey("PossibleCaptureFish" + catSlot);
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                bool deleteBadge = false;
                for (int i = 1; i < 4; i++)
                {
                    if (EncryptedPlayerPrefs.HasKey("PossibleCaptureFish" + i))
                    {
                        deleteBadge = true;
                        break;
                    }
                }
                if (!deleteBadge)
                {
                    NPBinding.Utility.SetApplicationIconBadgeNumber(0);
                }
            }
            CancelInvoke("MoveFish");
        }
        else if (fish.transform.localPosition.x >= 9.52f && lineHealth == 0)
        {
            EasyTouch.On_TouchStart -= On_TouchStart;
            EasyTouch.On_SwipeEnd -= On_SwipeEnd;
            CancelInvoke("MoveFish");
        }
        // Pulling is cleared on every tick, and each tap sets it again.
        fish.GetComponent<Animator>().SetBool("Pulling", false);
        accFactor += 0.01f;
    }



    /// <summary>
    /// Opens a jump's swipe window. It picks and places a random arrow, sets swipe, clears didSwipe
    /// and slows time to 0.25 × difficulty, e.g. 0.5 at difficulty 2 and normal speed at 4.
    /// </summary>
    public void JumpStarted()
    {
        arrowMiniGame.color = Color.white;
        didSwipe = false;
        randomSide = UnityEngine.Random.Range(0, 4);
        arrowMiniGame.transform.localPosition = arrowPositions[randomSide];
        arrowMiniGame.transform.localEulerAngles = arrowRotations[randomSide];
        arrowMiniGame.transform.parent.GetComponent<Animator>().SetBool("Enter", true);
        swipe = true;
        if (EncryptedPlayerPrefs.GetInt("Tutorial") != 9)
        {
            StopCoroutine(showTap);
            showTap = ShowTap();
            // The hint sits higher when arrow 2 is shown.
            if (randomSide == 2)
            {
                tapTutorial.transform.localPosition = new Vector3(0f, 2.75f, 0f);
            }
            else
            {
                tapTutorial.transform.localPosition = new Vector3(0f, 2.4f, 0f);
            }
            tapTutorial.SetBool("Enter", true);
            tapTutorial.GetComponent<EasyFontTextMesh>().Text = "SWIPE!";
            tapTutorial.Play("TapEnter", 0, 0f);
        }
        Time.timeScale = 0.25f * difficulty;
    }

    /// <summary>
    /// Only hides the arrow; the swipe window stays open until JumpEnded.
    /// </summary>
    public void DissappearArrow()
    {
        arrowMiniGame.transform.parent.GetComponent<Animator>().SetBool("Enter", false);
    }

    /// <summary>
    /// Restores the top heart's colour 0.5 s of scaled time after a miss. Its callers leave
    /// lineHealth unchanged, so lineHealth - 1 is the heart that was tinted.
    /// </summary>
    IEnumerator ReturnHeartColor()
    {
        yield return new WaitForSeconds(.5f);
        heartsMiniGame.transform.GetChild(lineHealth - 1).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// Ends one jump. After the last jump, a jump with no swipe costs the same as a wrong swipe and
    /// MoveFish restarts; otherwise another jump plays. Either way the swipe window closes and time
    /// returns to normal speed.
    /// </summary>
    public void JumpEnded()
    {
        jumpNumber--;
        if (jumpNumber <= 0)
        {
            
            // Only the swipe state at the last jump is checked, since each JumpStarted clears
            // didSwipe.
            if (!didSwipe)
            {
                if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
                {
                    lineHealth--;
                    EncryptedPlayerPrefs.SetInt("Slot" + catSlot + "LineLife" + (EncryptedPlayerPrefs.GetInt("SlotSelectedLine" + catSlot)), EncryptedPlayerPrefs.GetInt("Slot" + catSlot + "LineLife" + (EncryptedPlayerPrefs.GetInt("SlotSelectedLine" + catSlot))) - 1);
                }
                GetComponent<AudioFromAnim>().PlayAudioSFX2(2, .3f);
                losePosition = new Vector3(fish.transform.localPosition.x + 1.306f, fish.transform.localPosition.y, fish.transform.localPosition.z);
                cat.SetTrigger("Damage");

                if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
                {
                    heartsMiniGame.transform.GetChild(lineHealth).GetComponent<SpriteRenderer>().color = new Color(0, 0.6156863f, 0.78039217f);
                }
                else
                {
                    heartsMiniGame.transform.GetChild(lineHealth - 1).GetComponent<SpriteRenderer>().color = new Color(0, 0.6156863f, 0.78039217f);
                }
                accFactor += 0.01f;
                InvokeRepeating("Fail", 0, .002f);
                currentStars--;
            }
            if (EncryptedPlayerPrefs.GetInt("Tutorial") != 9)
            {
                tapTutorial.SetBool("Enter", false);
                StopCoroutine(showTap);
                showTap = ShowTap();
                StartCoroutine(showTap);
            }
            // MoveFish resumes only after the whole jump sequence.
            InvokeRepeating("MoveFish", 0, .02f);

        }
        else
        {
            fish.GetComponent<Animator>().SetInteger("difficulty", UnityEngine.Random.Range(1, difficulty + 1));
            fish.GetComponent<Animator>().SetTrigger("Jump");
            GetComponent<AudioFromAnim>().StopAudioLoop();
        }
        swipe = false;
        Time.timeScale = 1f;

    }
    /// <summary>
    /// Runs every 0.002 s after a miss, shaking the camera rig by up to 0.3 on both axes and moving
    /// the fish toward losePosition at 1 unit per second. Once the fish arrives, it resets the rig
    /// and either ends the round when no line is left or schedules the heart colour reset.
    /// </summary>
    void Fail()
    {
        // The tiny threshold is reachable because MoveTowards lands exactly on its target.
        if (!Approximately(fish.transform.localPosition.x, losePosition.x, 0.00005f))
        {
            bgCamera.transform.parent.localPosition = new Vector3(0, 0, -10);
            bgCamera.transform.parent.localPosition = new Vector3(bgCamera.transform.parent.localPosition.x + UnityEngine.Random.Range(-0.3f, 0.3f), bgCamera.transform.parent.localPosition.y + UnityEngine.Random.Range(-0.3f, 0.3f), -10);
            fish.transform.localPosition = Vector3.MoveTowards(fish.transform.localPosition, losePosition, 1f * Time.deltaTime);
        }
        else
        {
            if (lineHealth == 0)
            {
                EasyTouch.On_TouchStart -= On_TouchStart;
                EasyTouch.On_SwipeEnd -= On_SwipeEnd;
                EncryptedPlayerPrefs.DeleteKey("IdleTime" + catSlot);
                EncryptedPlayerPrefs.DeleteKey("PossibleCaptureFish" + catSlot);
                cat.SetBool("Damage", false);
                cat.SetInteger("miniGame", 0);
                cat.SetTrigger("Lose");
                fishSpeed = 5f;
                StartCoroutine(HeartsOff());
                CancelInvoke("Fail");
            }
            bgCamera.transform.parent.localPosition = new Vector3(0, 0, -10);
            if (EncryptedPlayerPrefs.GetInt("Tutorial") != 9)
            {
                StartCoroutine(ReturnHeartColor());
            }
            CancelInvoke("Fail");
        }
    }

    /// <summary>
    /// Undoes the round's dressing so the objects can be set up for another fish. It clears
    /// sprites, resets scales to one, clears flips on parts named Right, whitens the hearts,
    /// detaches input and switches the parts' Animator off and on.
    /// </summary>
    void OnDisable()
    {
        // Setting the field instead of Level skips the setter's jump start.
        level = 0;
        for (int i = 0; i < fish.GetChild(3).GetChild(0).childCount; i++)
        {
            if (fishBanner != null)
            {
                fishBanner.GetChild(i).GetComponent<SpriteRenderer>().sprite = null;
            }
            fish.GetChild(3).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().sprite = null;
            catFish.GetChild(2).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().sprite = null;
            fishBanner.GetChild(i).localScale = Vector3.one;
            fish.GetChild(3).GetChild(0).GetChild(i).localScale = Vector3.one;
            catFish.GetChild(2).GetChild(0).GetChild(i).localScale = Vector3.one;
            if (fish.transform.GetChild(3).GetChild(0).GetChild(i).name.Contains("Right"))
            {
                fish.transform.GetChild(3).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().flipX = false;
                fishBanner.transform.GetChild(i).GetComponent<SpriteRenderer>().flipX = false;
                catFish.GetChild(2).GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().flipX = false;
            }
        }
        for (int i = 0; i < heartsMiniGame.transform.childCount; i++)
        {
            heartsMiniGame.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
        fish.transform.GetChild(3).GetChild(0).GetComponent<Animator>().enabled = false;
        fish.transform.GetChild(3).GetChild(0).GetComponent<Animator>().enabled = true;
    }

    /// <summary>
    /// Removing a handler that is not attached has no effect, so repeating OnDisable's removal here
    /// changes nothing if it already ran.
    /// </summary>
    void OnDestroy()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
    }

    /// <summary>
    /// Inclusive absolute-difference test: 1.0 and 1.004 with threshold 0.005 match, while 1.0 and
    /// 1.006 do not.
    /// </summary>
    public static bool Approximately(float a, float b, float threshold)
    {
        return ((a < b) ? (b - a) : (a - b)) <= threshold;
    }
}
