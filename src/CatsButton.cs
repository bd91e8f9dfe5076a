/*
 * Runs one of three fishing slots on the main menu, driven by a per-slot phase value: locked (0),
 * idle without a running timer (1), counting down (2) or fish on the line (3). OnEnable reads the
 * "ExtraSlot" unlock count and any saved "IdleTime" end time from EncryptedPlayerPrefs to pick the
 * starting phase. ActivateIdle then computes or restores the end time and starts a once-per-second
 * CountDown, and CountDown or ForceASecond call Finish when it runs out. Touch releases route by
 * phase to the spot-purchase banner, the gear banner, the garbage banner or the reel mini-game.
 * Pause, quit and disable in phase 2 reschedule a local notification whose id is stored under
 * "notif" plus the slot number.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.Advertisements;
using VoxelBusters.NativePlugins;

/// <summary>
/// Phase 0 is a slot that has not been unlocked, phase 1 is an unlocked cat waiting to be equipped,
/// phase 2 is a running countdown, and phase 3 is a catch waiting to be tapped. Phase is reassigned
/// in OnEnable, ActivateIdle, Finish and OnApplicationPause. The touch handlers, OnDisable and the
/// pause/quit handlers branch on it.
/// </summary>
public class CatsButton : MonoBehaviour
{

    /// <summary>
    /// This is the scale this button had in Awake. On touch up, the phase 0 path writes it back
    /// onto the two sibling objects it shrank on touch down, and the phase 1 path writes it onto
    /// this transform.
    /// </summary>
    private Vector3 originalSize;
    /// <summary>
    /// This is the 1-based slot index (1 to 3). It is appended to every per-slot preference key,
    /// such as "IdleTime1", "notif2" or "SlotSelectedRod3", and it is copied into the gear, sell
    /// and mini-game components so they act on this slot.
    /// </summary>
    public int catNumber;
    /// <summary>
    /// This is the slot state described on the class. It is hidden in the Inspector because
    /// OnEnable always assigns it, so no scene value would survive.
    /// </summary>
    [HideInInspector]
    public int phase;
    public TutorialButton tutorialButton;
    public GameObject mainMenu;
    public GameObject puppetParent;
    public GameObject catPuppet;
    public GameObject fish;
    public GameObject fishReel;
    public GameObject catSlot;
    public GameObject gearBanner;
    public GameObject cancelGear;
    public GameObject spotBanner;
    public GameObject catComponents;
    public GameObject storeButton;
    public GameObject readyButton;
    public GameObject timerBallon;
    public GameObject paymentTag;
    public GameObject miniGame1Logic;
    public GameObject miniGameInterface;
    public GameObject yesQuitMiniGame;
    public GameObject okSellMiniGame;
    public GameObject sellGarbageButton;
    public GameObject garbageBanner;
    public GameObject arrowPuppet;
    public GameObject taskButton;
    public Transform BGMainMenu;
    public Sprite arrowSprite;
    public Sprite warningSprite;
    public Animator fadeGear;
    public Animator fadeSpot;
    public Animator fadeGarbage;
    public Animator fadeBlack;
    public EasyFontTextMesh priceGemSlot;
    public Sprite[] buoySprites;
    public Collider2D[] collidersOn;
    public GearOption[] gearButtons;
    public CatCharacterButton[] catSelectButtons;
    /// <summary>
    /// The rod, line and bait button arrays receive this slot's number in ActivateGearBanner. The
    /// line array is also read in ChooseMiniGame for maxLifeLine.
    /// </summary>
    public RodButton[] rodSelectedButton;
    public LineButton[] lineSelectedButton;
    public BaitButton[] baitSelectedButton;
    public Sprite[] garbageImage;
    public Animator[] idleSignals;
    /// <summary>
    /// These are indexed by the saved "SlotSelectedRod" value minus one when "RodLaunches" is 14 or
    /// more. Each entry is subtracted from 60 minutes to give the wait.
    /// </summary>
    public int[] lessCostTime;
    /// <summary>
    /// This is the time captured when the wait was computed or restored. Only ActivateIdle and
    /// OnApplicationPause refresh it, so during CountDown it stays fixed and the timeLeft test is
    /// what normally ends the wait.
    /// </summary>
    private DateTime actualTime;
    /// <summary>
    /// This is when the current catch becomes ready. It is persisted as an invariant-culture string
    /// under "IdleTime" plus catNumber, so it survives restarts and is parsed back the same way on
    /// any device locale.
    /// </summary>
    public DateTime endTime;
    /// <summary>
    /// This holds the whole seconds remaining. CountDown and ForceASecond clamp it to 0..10000, and
    /// it is also the delay used when a notification is rescheduled.
    /// </summary>
    private int timeLeft;
    private string timeString;

    private void Awake()
    {
        // This runs before any EncryptedPlayerPrefs read, because Unity calls Awake before
        // OnEnable on the same object and OnEnable reads several keys.
        EncryptedPlayerPrefs.Init();
        originalSize = transform.localScale;
        // The alert, badge and sound types are registered up front so the notifications scheduled
        // later by ActivateIdle and the pause/quit handlers can use all three.
        NPBinding.NotificationService.RegisterNotificationTypes(NotificationType.Alert | NotificationType.Badge | NotificationType.Sound);
    }

    private void OnEnable()
    {
        // These subscriptions are matched by unsubscriptions in OnDisable and OnDestroy. Both
        // handlers ignore touches whose picked object is not this button.
        EasyTouch.On_TouchStart += On_TouchStart;
        EasyTouch.On_TouchUp += On_TouchUp;
        //If it isn't the same character we are using we use the same tutorial to avoid problems
        if (EncryptedPlayerPrefs.GetInt("ExtraSlot") == 0)
        {
            // With no extra slots bought, only slot 1 is playable. Slots 2 and 3 fall into phase 0
            // with their locked-slot animation running.
            if (catNumber == 1)
            {
                // The Fade flag on the slot's first child is set so the cat slot is shown for an
                // unlocked cat.
                catSlot.SetActive(true);
                catSlot.transform.GetChild(0).GetComponent<Animator>().SetBool("Fade", true);
                // A saved end time means a wait was already started, so ActivateIdle resumes it
                // instead of leaving the cat idle.
                if (EncryptedPlayerPrefs.HasKey("IdleTime" + this.catNumber))
                {
                    ActivateIdle();
                }
                else
                {
                    //To know its waiting
                    if (!EncryptedPlayerPrefs.HasKey("Tutorial"))
                    {
                        // Both tutorial branches land in phase 1. Only the tutorial-step-9 case
                        // also plays the idle animation and shows the pointer arrow.
                        phase = 1;
                    }
                    else
                    {
                        phase = 1;
                        if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
                        {
                            // Starting the idle clip at a random normalized time (0 to 1) keeps
                            // several cats on screen from animating in lockstep.
                            catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().Play("CatIdleSinEquipo", 0, UnityEngine.Random.Range(0f, 1f));
                            if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
                            {
                                // At tutorial step 9, the arrow is reset to its pointing pose. Its
                                // own animator is on, the child animator is off, the child scale
                                // is 1 and the child sprite is the arrow sprite, so it points at
                                // this cat. The warning variant shown when a fish bites uses the
                                // opposite animator settings.
                                arrowPuppet.SetActive(true);
                                arrowPuppet.GetComponent<Animator>().enabled = true;
                                arrowPuppet.transform.GetChild(0).GetComponent<Animator>().enabled = false;
                                arrowPuppet.transform.GetChild(0).localScale = Vector3.one;
                                arrowPuppet.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = arrowSprite;
                            }
                        }
                    }
                }
            }
            else if (catNumber == 2)
            {
                // A locked slot gets phase 0, so a tap opens the spot-purchase banner. The parent
                // animator and the IdleSignal loop draw attention to it.
                phase = 0;
                transform.parent.GetComponent<Animator>().enabled = true;
                StartCoroutine(IdleSignal());
            }
            else if (catNumber == 3)
            {
                phase = 0;
                transform.parent.GetComponent<Animator>().enabled = true;
                StartCoroutine(IdleSignal());
            }
        }
        else if (EncryptedPlayerPrefs.GetInt("ExtraSlot") == 1)
        {
            // With one extra slot bought, slots 1 and 2 are playable and only slot 3 stays locked.
            if (catNumber == 1)
            {
                // This is the same unlocked-cat setup as with no extra slots, except that phase 1
                // and the idle animation are applied regardless of whether the "Tutorial" key
                // exists.
                catSlot.SetActive(true);
                catSlot.transform.GetChild(0).GetComponent<Animator>().SetBool("Fade", true);
                if (EncryptedPlayerPrefs.HasKey("IdleTime" + this.catNumber))
                {
                    ActivateIdle();
                }
                else
                {
                    //To know its waiting
                    phase = 1;
                    catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().Play("CatIdleSinEquipo", 0, UnityEngine.Random.Range(0f, 1f));
                    if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
                    {
                        arrowPuppet.SetActive(true);
                        arrowPuppet.GetComponent<Animator>().enabled = true;
                        arrowPuppet.transform.GetChild(0).GetComponent<Animator>().enabled = false;
                        arrowPuppet.transform.GetChild(0).localScale = Vector3.one;
                        arrowPuppet.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = arrowSprite;
                    }
                }
            }
            //General Cat 1
            else if (catNumber == 2)
            {
                // An unlocked slot 2 gets its collider resized to 2.6 by 3.4 at zero offset so the
                // whole cat is tappable. The parent's children 1 and 2, the pieces that the phase
                // 0 press scales, are hidden.
                catSlot.SetActive(true);
                GetComponent<BoxCollider2D>().offset = new Vector2(0f, 0f);
                GetComponent<BoxCollider2D>().size = new Vector2(2.6f, 3.4f);
                catSlot.transform.GetChild(0).GetComponent<Animator>().SetBool("Fade", true);
                phase = 1;
                // Hiding these two siblings removes the locked-slot visuals now that this slot has
                // been bought.
                transform.parent.GetChild(1).gameObject.SetActive(false);
                transform.parent.GetChild(2).gameObject.SetActive(false);
                if (EncryptedPlayerPrefs.HasKey("IdleTime" + this.catNumber))
                {
                    ActivateIdle();
                }
                else
                {
                    catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().Play("CatIdleSinEquipo", 0, UnityEngine.Random.Range(0f, 1f));
                    if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
                    {
                        arrowPuppet.SetActive(true);
                        arrowPuppet.GetComponent<Animator>().enabled = true;
                        arrowPuppet.transform.GetChild(0).GetComponent<Animator>().enabled = false;
                        arrowPuppet.transform.GetChild(0).localScale = Vector3.one;
                        arrowPuppet.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = arrowSprite;
                    }
                }
            }
            //General Cat 2
            else if (catNumber == 3)
            {
                // Slot 3 is still locked with only one extra slot, so it keeps the phase 0
                // attention loop.
                phase = 0;
                transform.parent.GetComponent<Animator>().enabled = true;
                StartCoroutine(IdleSignal());
            }
        }
        else if (EncryptedPlayerPrefs.GetInt("ExtraSlot") == 2)
        {

            //First cat
            if (catNumber == 1)
            {
                // With two extra slots, all three cats are unlocked. Each one is set up the same
                // way: shown, phase 1, and then either resumed from a saved end time or left idle
                // with an optional tutorial arrow.
                catSlot.SetActive(true);
                catSlot.transform.GetChild(0).GetComponent<Animator>().SetBool("Fade", true);
                if (EncryptedPlayerPrefs.HasKey("IdleTime" + this.catNumber))
                {
                    ActivateIdle();
                }
                else
                {
                    //To know its waiting
                    phase = 1;
                    catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().Play("CatIdleSinEquipo", 0, UnityEngine.Random.Range(0f, 1f));
                    if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
                    {
                        arrowPuppet.SetActive(true);
                        arrowPuppet.GetComponent<Animator>().enabled = true;
                        arrowPuppet.transform.GetChild(0).GetComponent<Animator>().enabled = false;
                        arrowPuppet.transform.GetChild(0).localScale = Vector3.one;
                        arrowPuppet.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = arrowSprite;
                    }
                }
            }
            //General Cat 1
            else if (catNumber == 2)
            {
                // This is the same unlock setup as slot 2 under one extra slot: enlarged collider,
                // locked visuals hidden and phase 1.
                catSlot.SetActive(true);
                GetComponent<BoxCollider2D>().offset = new Vector2(0f, 0f);
                GetComponent<BoxCollider2D>().size = new Vector2(2.6f, 3.4f);
                catSlot.transform.GetChild(0).GetComponent<Animator>().SetBool("Fade", true);
                phase = 1;
                transform.parent.GetChild(1).gameObject.SetActive(false);
                transform.parent.GetChild(2).gameObject.SetActive(false);
                if (EncryptedPlayerPrefs.HasKey("IdleTime" + this.catNumber))
                {
                    ActivateIdle();
                }
                else
                {
                    catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().Play("CatIdleSinEquipo", 0, UnityEngine.Random.Range(0f, 1f));
                    if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
                    {
                        arrowPuppet.SetActive(true);
                        arrowPuppet.GetComponent<Animator>().enabled = true;
                        arrowPuppet.transform.GetChild(0).GetComponent<Animator>().enabled = false;
                        arrowPuppet.transform.GetChild(0).localScale = Vector3.one;
                        arrowPuppet.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = arrowSprite;
                    }
                }
            }
            //General Cat 2
            else if (catNumber == 3)
            {
                // Slot 3 now gets the same unlocked treatment as slot 2.
                catSlot.SetActive(true);
                GetComponent<BoxCollider2D>().offset = new Vector2(0f, 0f);
                GetComponent<BoxCollider2D>().size = new Vector2(2.6f, 3.4f);
                catSlot.transform.GetChild(0).GetComponent<Animator>().SetBool("Fade", true);
                phase = 1;
                transform.parent.GetChild(1).gameObject.SetActive(false);
                transform.parent.GetChild(2).gameObject.SetActive(false);
                if (EncryptedPlayerPrefs.HasKey("IdleTime" + this.catNumber))
                {
                    ActivateIdle();
                }
                else
                {
                    catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().Play("CatIdleSinEquipo", 0, UnityEngine.Random.Range(0f, 1f));
                    if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
                    {
                        arrowPuppet.SetActive(true);
                        arrowPuppet.GetComponent<Animator>().enabled = true;
                        arrowPuppet.transform.GetChild(0).GetComponent<Animator>().enabled = false;
                        arrowPuppet.transform.GetChild(0).localScale = Vector3.one;
                        arrowPuppet.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = arrowSprite;
                    }
                }
            }
        }
    }

    /// <summary>
    /// This either starts a new wait or resumes a saved one, and then branches on whether the wait
    /// has already ended. A new wait is timed from the saved rod-launch count, saved, given a
    /// notification and counted down. A resumed wait restores the end time, the buoy and the
    /// countdown. In either case, an elapsed end time puts the slot straight into phase 3 with the
    /// caught-fish visuals.
    /// </summary>
    public void ActivateIdle()
    {
        //Activate the Idle State because cat has been started
        catSlot.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
        // Without a saved end time, this call starts a fresh cast. The else branch restores one
        // that was saved earlier.
        if (!EncryptedPlayerPrefs.HasKey("IdleTime" + catNumber))
        {
            // When "PowerUp3" is 1 the divisor becomes 2. The division is integer division, so for
            // example 7 / 2 gives 3 seconds and 35 / 2 gives 17 seconds.
            var CFast = 1;
            if (EncryptedPlayerPrefs.GetInt("PowerUp3") == 1)
                CFast = 2;
            #region Check que anzuelo tiene y obtiene el tiempo
            // The wait grows with the number of rod launches recorded, from 7 seconds at 0
            // launches to 2700 seconds at 13. From 14 launches on, the rod-based formula below
            // applies.
            if (EncryptedPlayerPrefs.GetInt("RodLaunches") == 0)
            {
                endTime = DateTime.Now.AddSeconds(7 / CFast);
            }
            else if (EncryptedPlayerPrefs.GetInt("RodLaunches") == 1)
            {
                endTime = DateTime.Now.AddSeconds(15 / CFast);
            }
            else if (EncryptedPlayerPrefs.GetInt("RodLaunches") == 2)
            {
                endTime = DateTime.Now.AddSeconds(35 / CFast);
            }
            else if (EncryptedPlayerPrefs.GetInt("RodLaunches") == 3)
            {
                endTime = DateTime.Now.AddSeconds(60 / CFast);
            }
            else if (EncryptedPlayerPrefs.GetInt("RodLaunches") == 4)
            {
                endTime = DateTime.Now.AddSeconds(90 / CFast);
            }
            else if (EncryptedPlayerPrefs.GetInt("RodLaunches") == 5)
            {
                endTime = DateTime.Now.AddSeconds(120 / CFast);
            }
            else if (EncryptedPlayerPrefs.GetInt("RodLaunches") == 6)
            {
                endTime = DateTime.Now.AddSeconds(180 / CFast);
            }
            else if (EncryptedPlayerPrefs.GetInt("RodLaunches") == 7)
            {
                endTime = DateTime.Now.AddSeconds(300 / CFast);
            }
            else if (EncryptedPlayerPrefs.GetInt("RodLaunches") == 8)
            {
                endTime = DateTime.Now.AddSeconds(420 / CFast);
            }
            else if (EncryptedPlayerPrefs.GetInt("RodLaunches") == 9)
            {
                endTime = DateTime.Now.AddSeconds(600 / CFast);
            }
            else if (EncryptedPlayerPrefs.GetInt("RodLaunches") == 10)
            {
                endTime = DateTime.Now.AddSeconds(900 / CFast);
            }
            else if (EncryptedPlayerPrefs.GetInt("RodLaunches") == 11)
            {
                endTime = DateTime.Now.AddSeconds(1200 / CFast);
            }
            else if (EncryptedPlayerPrefs.GetInt("RodLaunches") == 12)
            {
                endTime = DateTime.Now.AddSeconds(1800 / CFast);
            }
            else if (EncryptedPlayerPrefs.GetInt("RodLaunches") == 13)
            {
                endTime = DateTime.Now.AddSeconds(2700 / CFast);
            }
            else if (EncryptedPlayerPrefs.GetInt("RodLaunches") >= 14)
            {
                // This is 60 minutes minus the selected rod's reduction, divided by the power-up
                // divisor. For example, with a reduction of 10 and the power-up on, (60 - 10) / 2
                // gives 25 minutes. "SlotSelectedRod" is 1-based here, so a value of 0 would index
                // -1.
                endTime = DateTime.Now.AddMinutes((60 - lessCostTime[EncryptedPlayerPrefs.GetInt("SlotSelectedRod" + this.catNumber) - 1]) / CFast);
            }
            #endregion
            // The start time is captured right after endTime is set, so timeLeft below is
            // essentially the full wait.
            actualTime = DateTime.Now;
            // The end time is persisted at once so OnEnable and OnApplicationPause can resume the
            // wait after a restart or pause.
            EncryptedPlayerPrefs.SetString("IdleTime" + this.catNumber, endTime.ToString(CultureInfo.InvariantCulture));
            phase = 2;
            arrowPuppet.SetActive(false);
            // Truncating to whole seconds means a 7-second wait starts with timeLeft at 6 or 7,
            // depending on the few ticks between the two DateTime.Now reads.
            timeLeft = (int)(endTime - actualTime).TotalSeconds;
            // A notification is scheduled only when no id is stored for this slot yet. The id is
            // saved so CancelLocalNotification can remove it later.
            if (!EncryptedPlayerPrefs.HasKey("notif" + catNumber))
            {
                var notif = CreateNotification("Notif", timeLeft);
                var notifId = NPBinding.NotificationService.ScheduleLocalNotification(notif);
                EncryptedPlayerPrefs.SetString("notif" + this.catNumber, notifId);
            }
            CancelInvoke("CountDown");
            // Cancelling first keeps repeated calls from stacking several CountDown timers. The
            // first tick of a new cast waits 4 seconds and then repeats every second.
            InvokeRepeating("CountDown", 4f, 1f);
        }
        else
        {
            // The resumed path parses the saved invariant-culture string back into endTime. It
            // plays the equipped idle clip from a random point.
            phase = 2;
            endTime = DateTime.Parse(EncryptedPlayerPrefs.GetString("IdleTime" + catNumber), CultureInfo.InvariantCulture);
            catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().Play("CatIdle", 0, UnityEngine.Random.Range(0f, 1f));
            // The slot's line is attached to the buoy, fish child 4, so the drawn line ends at the
            // floating buoy during the wait.
            LineBehaviour lineBehaviour = (catSlot.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0)).GetChild(1).GetComponent<LineBehaviour>();
            lineBehaviour.bait = fish.transform.GetChild(4);
            actualTime = DateTime.Now;
            timeLeft = (int)(endTime - actualTime).TotalSeconds;
            CancelInvoke("CountDown");
            // A resumed wait ticks immediately, with no delay, so the timer balloon and price
            // refresh at once.
            InvokeRepeating("CountDown", 0f, 1f);
            fish.gameObject.SetActive(true);
            fish.transform.GetChild(4).gameObject.SetActive(true);
            // The buoy sprite follows the selected line, using 1-based "SlotSelectedLine" minus
            // one as the index into buoySprites.
            fish.transform.GetChild(4).GetComponent<SpriteRenderer>().sprite = buoySprites[EncryptedPlayerPrefs.GetInt("SlotSelectedLine" + catNumber) - 1];
        }
        // In both branches, an end time already in the past, such as after a long absence, skips
        // the countdown visuals and goes straight to the caught state.
        if (actualTime >= endTime)
        {
            phase = 3;
            fish.gameObject.SetActive(true);
            fish.transform.GetChild(2).gameObject.SetActive(true);
            fish.transform.GetChild(4).gameObject.SetActive(false);
            // The bait sprite on the puppet and the buoy sprite are hidden and cleared, and the
            // puppet's line is moved onto the hooked fish, child 2.
            catPuppet.transform.GetChild(0).GetChild(9).GetChild(5).gameObject.SetActive(false);
            fish.transform.GetChild(4).GetComponent<SpriteRenderer>().sprite = null;
            catPuppet.transform.GetChild(0).GetChild(9).GetChild(5).GetComponent<SpriteRenderer>().sprite = null;
            LineBehaviour puppetLine = catPuppet.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<LineBehaviour>();
            puppetLine.bait = fish.transform.GetChild(2);
            fish.GetComponent<Animator>().SetBool("Pulling", true);
            fish.GetComponent<Animator>().Play("IdleFish", 0, UnityEngine.Random.Range(0f, 1f));
            GetComponent<AudioFromAnim>().PlayAudioLoop(2, 0.3f);
            // The sixth AudioSource on the main camera is sped up to pitch 1.5 while a fish is on
            // the line. ChooseMiniGame and ActivateGarbageBanner stop that source.
            Camera.main.GetComponents<AudioSource>()[5].pitch = 1.5f;
            catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().SetBool("Caught", true);
            if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
            {
                arrowPuppet.SetActive(true);
                arrowPuppet.GetComponent<Animator>().enabled = false;
                arrowPuppet.transform.GetChild(0).GetComponent<Animator>().enabled = true;
                arrowPuppet.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = warningSprite;
            }
            // One shared random offset is used for the body layer (0) and the eyes layer (1), so
            // both catch animations stay in step.
            var d = UnityEngine.Random.Range(0f, 1f);
            catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().Play("CatCatch", 0, d);
            catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().Play("CatEyesCatch", 1, d);
        }
        else
        {
            // The wait is still running, so the cat is shown equipped with idle variant 2.
            phase = 2;
            catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().SetBool("Equipped", true);
            catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().SetInteger("RandomIdle", 2);
        }
    }

    /// <summary>
    /// This cancels the notification whose id was stored for this slot and deletes the key. That
    /// lets ActivateIdle schedule a new one, since it only schedules when the key is absent.
    /// </summary>
    public void CancelLocalNotification()
    {
        NPBinding.NotificationService.CancelLocalNotification(EncryptedPlayerPrefs.GetString("notif" + catNumber));
        EncryptedPlayerPrefs.DeleteKey("notif" + catNumber);
    }

    /// <summary>
    /// This builds a non-repeating notification by default, with the localized text for the given
    /// key as its body. The fire time is the given number of seconds from now unless an explicit
    /// date is passed.
    /// </summary>
    CrossPlatformNotification CreateNotification(string content, long _fireAfterSec, eNotificationRepeatInterval _repeatInterval = eNotificationRepeatInterval.NONE, DateTime date = new DateTime())
    {
        //Construct iOS specific notification properties
        var _iOSProperties = new VoxelBusters.NativePlugins.CrossPlatformNotification.iOSSpecificProperties()
        {
            HasAction = true,
            AlertAction = "alert action",
            BadgeCount = 1
        };
        //Construct Android specific notification properties                                                                              
        var _androidProperties = new VoxelBusters.NativePlugins.CrossPlatformNotification.AndroidSpecificProperties()
        {
            ContentTitle = "CatFish",
            TickerText = "ticker ticks over here",
            LargeIcon = "CatFish_ICON_128.jpg"
        };
        //Construct notification properties                                                                               
        CrossPlatformNotification _notification = new CrossPlatformNotification()
        {
            AlertBody = LocalizationText.GetText(content),
        };
        // A default-constructed DateTime, which is the parameter's default, means "no date given".
        // In that case the fire date is now plus _fireAfterSec, so a value of 120 fires two
        // minutes later.
        if (date == new DateTime())
            _notification.FireDate = DateTime.Now.AddSeconds(_fireAfterSec);
        else
            _notification.FireDate = date;
        _notification.RepeatInterval = _repeatInterval;
        _notification.SoundName = "CatWin.wav";
        _notification.iOSProperties = _iOSProperties;
        _notification.AndroidProperties = _androidProperties;
        return _notification;
    }

    /// <summary>
    /// This runs once a second through InvokeRepeating. It shows the timer balloon the first time,
    /// keeps the price tag in sync with ad availability, lowers timeLeft by one, re-prices the skip
    /// and calls Finish at zero.
    /// </summary>
    void CountDown()
    {
        // The "Grow" flag doubles as a "balloon already shown" marker, so this block runs only on
        // the first tick after the balloon was last hidden. Finish clears the flag in its tutorial
        // branches.
        if (!timerBallon.GetComponent<Animator>().GetBool("Grow"))
        {
            // During tutorial step 6, the payment tag is hidden, so only the timer balloon
            // appears.
            if (EncryptedPlayerPrefs.GetInt("Tutorial") == 6)
            {
                paymentTag.gameObject.SetActive(false);
                timerBallon.GetComponent<Animator>().SetBool("Grow", true);
            }
            else
            {
                timerBallon.GetComponent<Animator>().SetBool("Grow", true);
                paymentTag.GetComponent<BoxCollider2D>().enabled = true;
                // Every third cast, counted on "RodLaunchCat" values 2, 5, 8 and so on, swaps the
                // gem price (child 0) for the video option (child 1). That happens only when the
                // network is reachable and the "rewardedVideo" placement reports ready, and
                // otherwise the gem price is shown.
                if (EncryptedPlayerPrefs.GetInt("RodLaunchCat" + catNumber) % 3 == 2)
                {
                    //v9 Announce if there is internet connection
                    if (Application.internetReachability != NetworkReachability.NotReachable)
                    {
                        if (Advertisement.IsReady("rewardedVideo"))
                        {
                            paymentTag.transform.GetChild(0).gameObject.SetActive(false);
                            paymentTag.transform.GetChild(1).gameObject.SetActive(true);
                        }
                        else
                        {
                            paymentTag.transform.GetChild(0).gameObject.SetActive(true);
                            paymentTag.transform.GetChild(1).gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        paymentTag.transform.GetChild(0).gameObject.SetActive(true);
                        paymentTag.transform.GetChild(1).gameObject.SetActive(false);
                    }
                }
                else
                {
                    paymentTag.transform.GetChild(0).gameObject.SetActive(true);
                    paymentTag.transform.GetChild(1).gameObject.SetActive(false);
                }
            }
        }
        // The same ad check repeats on every tick, so the tag switches between video and gem price
        // as the ad becomes ready or the connection drops.
        if (EncryptedPlayerPrefs.GetInt("RodLaunchCat" + catNumber) % 3 == 2)
        {
            //v9 Announce if there is internet connection
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                //v9
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    paymentTag.transform.GetChild(0).gameObject.SetActive(false);
                    paymentTag.transform.GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    paymentTag.transform.GetChild(0).gameObject.SetActive(true);
                    paymentTag.transform.GetChild(1).gameObject.SetActive(false);
                }
            }
            else
            {
                paymentTag.transform.GetChild(0).gameObject.SetActive(true);
                paymentTag.transform.GetChild(1).gameObject.SetActive(false);
            }
        }
        //Start the close to cat count down
        timeLeft = Mathf.Clamp(timeLeft - 1, 0, 10000);
        // The "D1" format pads to at least one digit, so 125 seconds shows as "125s" and 0 shows
        // as "0s".
        timeString = timeLeft.ToString("D1") + "s";
        timerBallon.transform.GetChild(0).GetChild(0).GetComponent<EasyFontTextMesh>().Text = timeString;
        // Skip prices by remaining seconds are 3 gems for 2100 to 3600, 2 gems for 900 to 2099
        // because the first branch already took 2100 and above, and 1 gem for 0 to 899. Above 3600
        // none of the branches match and the previous price stays.
        if (timeLeft <= 3600 && timeLeft >= 2100)
        {
            paymentTag.transform.GetChild(0).GetChild(0).GetComponent<EasyFontTextMesh>().Text = "3";
            paymentTag.GetComponent<PayCountDown>().jewelCost = 3;
        }
        else if (timeLeft <= 3599 && timeLeft >= 900)
        {
            paymentTag.transform.GetChild(0).GetChild(0).GetComponent<EasyFontTextMesh>().Text = "2";
            paymentTag.GetComponent<PayCountDown>().jewelCost = 2;
        }
        else if (timeLeft <= 899 && timeLeft >= 0)
        {
            paymentTag.transform.GetChild(0).GetChild(0).GetComponent<EasyFontTextMesh>().Text = "1";
            paymentTag.GetComponent<PayCountDown>().jewelCost = 1;
        }
        // Because actualTime is not refreshed here, timeLeft reaching 0 is what normally triggers
        // Finish.
        if (actualTime >= endTime || timeLeft == 0)
        {
            Finish();
        }
    }

    /// <summary>
    /// When the slot is switched off mid-wait, the stored notification is replaced with one timed
    /// from the current timeLeft, so the alert matches the remaining wait.
    /// </summary>
    void OnDisable()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchUp -= On_TouchUp;
        if (phase == 2)
        {
            //v9 Push a notification to let them know when the cat has finished
            CancelLocalNotification();
            var notif = CreateNotification("Notif", timeLeft);
            var notifId = NPBinding.NotificationService.ScheduleLocalNotification(notif);
            EncryptedPlayerPrefs.SetString("notif" + this.catNumber, notifId);
        }
    }
    //This method is called by the arrowCat when a you spend a jewel after the rod has being released
    public void ForceASecond()
    {
        // Each call removes one second from the displayed counter and from the saved end time, so
        // the paid skip survives a restart. It also emits one particle on the balloon.
        timeLeft = Mathf.Clamp(timeLeft - 1, 0, 10000);
        timeString = timeLeft.ToString("D1") + "s";
        timerBallon.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(1);
        timerBallon.transform.GetChild(0).GetChild(0).GetComponent<EasyFontTextMesh>().Text = timeString;
        // The saved end time is parsed, moved one second earlier and saved again with the
        // invariant culture, matching the format used by ActivateIdle and OnApplicationPause.
        EncryptedPlayerPrefs.SetString("IdleTime" + this.catNumber, DateTime.Parse(EncryptedPlayerPrefs.GetString("IdleTime" + catNumber), CultureInfo.InvariantCulture).AddSeconds(-1).ToString(CultureInfo.InvariantCulture));
        // These are the same price tiers as in CountDown, so the tag drops to a cheaper price as
        // soon as skipping crosses 2100 or 900 seconds.
        if (timeLeft <= 3600 && timeLeft >= 2100)
        {
            paymentTag.transform.GetChild(0).GetChild(0).GetComponent<EasyFontTextMesh>().Text = "3";
            paymentTag.GetComponent<PayCountDown>().jewelCost = 3;
        }
        else if (timeLeft <= 3599 && timeLeft >= 900)
        {
            paymentTag.transform.GetChild(0).GetChild(0).GetComponent<EasyFontTextMesh>().Text = "2";
            paymentTag.GetComponent<PayCountDown>().jewelCost = 2;
        }
        else if (timeLeft <= 899 && timeLeft >= 0)
        {
            paymentTag.transform.GetChild(0).GetChild(0).GetComponent<EasyFontTextMesh>().Text = "1";
            paymentTag.GetComponent<PayCountDown>().jewelCost = 1;
        }
        if (actualTime >= endTime || timeLeft == 0)
        {
            Finish();
        }
    }

    /// <summary>
    /// This ends a countdown only during tutorial step 6 or 9. At any other step a call changes
    /// nothing.
    /// </summary>
    public void Finish()
    {
        if (EncryptedPlayerPrefs.GetInt("Tutorial") == 6)
        {
            // Tutorial step 6 keeps phase 2, so a tap does not open the mini-game. The caught
            // visuals are shown and the tutorial is advanced to its next node instead.
            phase = 2;
            // CancelInvoke with no argument stops every Invoke on this component, including the
            // repeating CountDown.
            CancelInvoke();
            GetComponent<AudioFromAnim>().PlayAudioLoop(2, 0.3f);
            Camera.main.GetComponents<AudioSource>()[5].pitch = 1.5f;
            fish.gameObject.SetActive(true);
            catPuppet.transform.GetChild(0).GetChild(9).GetChild(5).GetComponent<SpriteRenderer>().sprite = null;
            LineBehaviour puppetLine = catPuppet.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<LineBehaviour>();
            puppetLine.bait = fish.transform.GetChild(2);
            fish.transform.GetChild(4).GetComponent<SpriteRenderer>().sprite = null;
            fish.GetComponent<Animator>().SetBool("Pulling", true);
            fish.transform.GetChild(2).gameObject.SetActive(true);
            fish.transform.GetChild(4).gameObject.SetActive(false);
            catPuppet.transform.GetChild(0).GetChild(9).GetChild(5).gameObject.SetActive(false);
            timerBallon.GetComponent<Animator>().SetBool("Grow", false);
            catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().SetBool("Equipped", false);
            catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().SetBool("Caught", true);
            tutorialButton.gameObject.SetActive(true);
            tutorialButton.StartCoroutine(tutorialButton.NextNode());
        }
        else if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
        {
            // Tutorial step 9 moves to phase 3, so the next tap on the cat opens the catch flow,
            // and it shows the warning arrow.
            phase = 3;
            CancelInvoke();
            GetComponent<AudioFromAnim>().PlayAudioLoop(2, 0.3f);
            Camera.main.GetComponents<AudioSource>()[5].pitch = 1.5f;
            fish.gameObject.SetActive(true);
            catPuppet.transform.GetChild(0).GetChild(9).GetChild(5).GetComponent<SpriteRenderer>().sprite = null;
            LineBehaviour puppetLine = catPuppet.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<LineBehaviour>();
            puppetLine.bait = fish.transform.GetChild(2);
            fish.transform.GetChild(4).GetComponent<SpriteRenderer>().sprite = null;
            fish.GetComponent<Animator>().SetBool("Pulling", true);
            fish.transform.GetChild(2).gameObject.SetActive(true);
            fish.transform.GetChild(4).gameObject.SetActive(false);
            catPuppet.transform.GetChild(0).GetChild(9).GetChild(5).gameObject.SetActive(false);
            timerBallon.GetComponent<Animator>().SetBool("Grow", false);
            if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
            {
                arrowPuppet.SetActive(true);
                arrowPuppet.GetComponent<Animator>().enabled = false;
                arrowPuppet.transform.GetChild(0).GetComponent<Animator>().enabled = true;
                arrowPuppet.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = warningSprite;
            }
            // The end time is overwritten with the current time, so a resume or restart sees it as
            // already elapsed and restores phase 3.
            EncryptedPlayerPrefs.SetString("IdleTime" + catNumber, DateTime.Now.ToString(CultureInfo.InvariantCulture));
            catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().SetBool("Equipped", false);
            catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().SetBool("Caught", true);
        }
    }

    // v10 
    private IEnumerator IdleSignal()
    {
        // This loop runs every 21 seconds: after 8 seconds the first signal animator bounces,
        // after 5 more the second does, and 8 seconds later the loop restarts.
        yield return new WaitForSeconds(8f);
        idleSignals[0].SetTrigger("Toing");

        yield return new WaitForSeconds(5f);
        idleSignals[1].SetTrigger("Toing");

        yield return new WaitForSeconds(8f);
        // The restart is a new coroutine started from this one, which then finishes, so only one
        // loop runs at a time per enable.
        StartCoroutine(IdleSignal());
    }

    /// <summary>
    /// This opens the gear banner for this slot. It blocks the menu, points every gear control at
    /// this slot, moves the cat puppet into the banner above the menu, and sets up the banner for
    /// the current tutorial step. Interaction is restored after 0.3 seconds only at tutorial step
    /// 9.
    /// </summary>
    public IEnumerator ActivateGearBanner()
    {
        // The colliders are collected before the banner is activated, so that list is disabled
        // below. Colliders under the gear banner are excluded only if it sits outside mainMenu.
        Collider2D[] colloff = mainMenu.GetComponentsInChildren<Collider2D>();
        gearBanner.gameObject.SetActive(true);

        // At tutorial step 0, two puppet children are hidden and the tutorial is advanced before
        // the banner opens.
        if (EncryptedPlayerPrefs.GetInt("Tutorial") == 0)
        {
            catPuppet.transform.GetChild(4).gameObject.SetActive(false);
            catPuppet.transform.GetChild(5).gameObject.SetActive(false);
            tutorialButton.StartCoroutine(tutorialButton.NextNode());
        }

        // Every collider collected under the main menu is switched off so taps cannot reach the
        // slots behind the banner.
        for (int i = 0; i < colloff.Length; i++)
        {
            colloff[i].enabled = false;
        }

        // Each gear control records which slot it edits. The ready and cancel buttons below get
        // the same number, so closing the banner acts on this cat.
        for (int l = 0; l < gearButtons.Length; l++)
        {
            gearButtons[l].gearCat = catNumber;
        }
        for (int l = 0; l < catSelectButtons.Length; l++)
        {
            catSelectButtons[l].gearCat = catNumber;
        }
        for (int l = 0; l < rodSelectedButton.Length; l++)
        {
            rodSelectedButton[l].gearCat = catNumber;
        }
        for (int l = 0; l < lineSelectedButton.Length; l++)
        {
            lineSelectedButton[l].gearCat = catNumber;
        }
        for (int l = 0; l < baitSelectedButton.Length; l++)
        {
            baitSelectedButton[l].gearCat = catNumber;
        }
        readyButton.GetComponent<ReadyButton>().gearCat = catNumber;
        // The puppet is reparented under puppetParent, centred at its origin and scaled to 0.9.
        catPuppet.transform.parent = puppetParent.transform;
        cancelGear.GetComponent<CancelGear>().SlotCat = catNumber;
        catPuppet.transform.localPosition = Vector3.zero;
        catPuppet.transform.localScale = new Vector3(.9f, .9f, 1f);

        // Every puppet transform, including inactive ones, is moved to layer 0.
        foreach (Transform child in catPuppet.GetComponentsInChildren<Transform>(true))
        { //This will even find inactive children
            child.gameObject.layer = 0;
        }
        foreach (SpriteRenderer child in catPuppet.GetComponentsInChildren<SpriteRenderer>(true))
        { //This will even find inactive children
            // Raising each sprite's sorting order by 4 draws the puppet over the banner
            // background. The line renderer below is raised by the same amount so the fishing line
            // stays in front too.
            child.sortingOrder += 4;
        }
        catPuppet.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject.layer = 0;
        LineRenderer lRend = catPuppet.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<LineRenderer>();
        lRend.sortingOrder += 4;

        catComponents.transform.GetChild(2).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("CatDescription" + EncryptedPlayerPrefs.GetInt("CatSelected" + catNumber));

        gearBanner.transform.parent.gameObject.SetActive(true);
        fadeGear.SetBool("Fade", true);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        gearBanner.GetComponent<Animator>().SetBool("Grow", true);
        (catPuppet.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1)).GetComponent<LineBehaviour>().bait = catPuppet.transform.GetChild(0).GetChild(9).GetChild(3);

        // A nonzero saved rod means the cat already has gear, so the puppet shows its equipped
        // pose.
        if (EncryptedPlayerPrefs.GetInt("SlotSelectedRod" + catNumber) != 0)
        {
            catPuppet.transform.GetChild(0).GetComponent<Animator>().SetBool("Equipped", true);
        }
        // Before the tutorial starts (no key), all four gear sections are disabled.
        if (!EncryptedPlayerPrefs.HasKey("Tutorial"))
        {
            gearBanner.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(2).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(3).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(4).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
        }
        else if (EncryptedPlayerPrefs.GetInt("Tutorial") == 1)
        {
            // Tutorial step 1 enables only the third section, enlarges the second section to full
            // size and turns on section 3's highlight children. Child 8 is swapped for child 9.
            gearBanner.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(1).localScale = new Vector3(.8f, .8f, 1f);
            gearBanner.transform.GetChild(2).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(2).localScale = new Vector3(1f, 1f, 1f);
            gearBanner.transform.GetChild(3).GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            gearBanner.transform.GetChild(3).localScale = new Vector3(.8f, .8f, 1f);
            gearBanner.transform.GetChild(3).GetChild(0).GetChild(0).gameObject.SetActive(true);
            gearBanner.transform.GetChild(3).GetChild(0).GetChild(1).gameObject.SetActive(true);
            gearBanner.transform.GetChild(4).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(8).gameObject.SetActive(false);
            gearBanner.transform.GetChild(9).gameObject.SetActive(true);
        }
        else if (EncryptedPlayerPrefs.GetInt("Tutorial") == 2)
        {
            // Tutorial steps 2 and 3 disable every section, show child 10 instead of child 8 and
            // enlarge the third section.
            gearBanner.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(1).localScale = new Vector3(.8f, .8f, 1f);
            gearBanner.transform.GetChild(2).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(2).localScale = new Vector3(.8f, .8f, 1f);
            gearBanner.transform.GetChild(3).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(3).localScale = new Vector3(1f, 1f, 1f);
            gearBanner.transform.GetChild(4).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(8).gameObject.SetActive(false);
            gearBanner.transform.GetChild(10).gameObject.SetActive(true);
            // At step 2 only the first line button is enabled and its child 7 is shown, guiding
            // the player to that choice.
            lineSelectedButton[0].GetComponent<BoxCollider2D>().enabled = true;
            lineSelectedButton[0].transform.GetChild(7).gameObject.SetActive(true);
        }
        else if (EncryptedPlayerPrefs.GetInt("Tutorial") == 3)
        {
            gearBanner.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(1).localScale = new Vector3(.8f, .8f, 1f);
            gearBanner.transform.GetChild(2).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(2).localScale = new Vector3(.8f, .8f, 1f);
            gearBanner.transform.GetChild(3).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(3).localScale = new Vector3(1f, 1f, 1f);
            gearBanner.transform.GetChild(4).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(8).gameObject.SetActive(false);
            gearBanner.transform.GetChild(10).gameObject.SetActive(true);
        }
        else if (EncryptedPlayerPrefs.GetInt("Tutorial") == 4)
        {
            // Tutorial step 4 enables and enlarges only the fourth section, turns on its highlight
            // children and shows child 10.
            gearBanner.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(1).localScale = new Vector3(.8f, .8f, 1f);
            gearBanner.transform.GetChild(2).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(2).localScale = new Vector3(.8f, .8f, 1f);
            gearBanner.transform.GetChild(3).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(3).localScale = new Vector3(.8f, .8f, 1f);
            gearBanner.transform.GetChild(4).GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            gearBanner.transform.GetChild(4).localScale = new Vector3(1f, 1f, 1f);
            gearBanner.transform.GetChild(4).GetChild(0).GetChild(0).gameObject.SetActive(true);
            gearBanner.transform.GetChild(4).GetChild(0).GetChild(1).gameObject.SetActive(true);
            gearBanner.transform.GetChild(8).gameObject.SetActive(false);
            gearBanner.transform.GetChild(10).gameObject.SetActive(true);
        }
        else if (EncryptedPlayerPrefs.GetInt("Tutorial") == 5)
        {
            // Tutorial step 5 disables every section, enlarges the fourth and shows child 11.
            gearBanner.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(1).localScale = new Vector3(.8f, .8f, 1f);
            gearBanner.transform.GetChild(2).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(2).localScale = new Vector3(.8f, .8f, 1f);
            gearBanner.transform.GetChild(3).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(3).localScale = new Vector3(.8f, .8f, 1f);
            gearBanner.transform.GetChild(4).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            gearBanner.transform.GetChild(4).localScale = new Vector3(1f, 1f, 1f);
            gearBanner.transform.GetChild(8).gameObject.SetActive(false);
            gearBanner.transform.GetChild(11).gameObject.SetActive(true);
        }

        // The 0.3-second wait lets the banner grow animation run before any buttons are switched
        // back on.
        yield return new WaitForSeconds(.3f);
        // Only after the tutorial reaches step 9 are the store button and the listed colliders
        // re-enabled.
        if (EncryptedPlayerPrefs.HasKey("Tutorial") && EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
        {
            storeButton.GetComponent<BoxCollider2D>().enabled = true;
            for (int i = 0; i < collidersOn.Length; i++)
            {
                collidersOn[i].enabled = true;
            }
        }
    }

    /// <summary>
    /// This opens the banner for buying a new slot. It blocks the menu, sets the gem price and the
    /// title font size for the language, and enables the banner buttons after 0.3 seconds.
    /// </summary>
    IEnumerator ActivateSpotBanner()
    {
        //v10 Put Spot
        foreach (Collider2D coll in mainMenu.GetComponentsInChildren<Collider2D>())
        {
            coll.enabled = false;
        }

        // The price is 50 gems for the first extra slot and 80 for the second. With other values
        // the previous text stays.
        if (EncryptedPlayerPrefs.GetInt("ExtraSlot") == 0)
            priceGemSlot.Text = "50";
        else if (EncryptedPlayerPrefs.GetInt("ExtraSlot") == 1)
            priceGemSlot.Text = "80";

        spotBanner.transform.parent.gameObject.SetActive(true);
        fadeSpot.SetBool("Fade", true);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        spotBanner.GetComponent<Animator>().SetBool("Grow", true);

        // The title size depends on the plain PlayerPrefs "language" value: 0.63 for value 0 and
        // 0.50 for value 1.
        if (PlayerPrefs.GetInt("language") == 0)
            spotBanner.transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = .63f;
        else if (PlayerPrefs.GetInt("language") == 1)
            spotBanner.transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = .50f;
        // The store button and the two banner colliders are enabled only after the 0.3-second grow
        // animation.
        yield return new WaitForSeconds(.3f);
        storeButton.GetComponent<BoxCollider2D>().enabled = true;
        spotBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
        spotBanner.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
    }

    /// <summary>
    /// This switches from the menu to the reel mini-game for this slot. It stops every slot's
    /// timers, fades to black, passes the fish, line, cat and sell data to MiniGame1, and lays out
    /// the background for the screen shape. It then builds the line-health icons, restarts music
    /// and reveals the interface.
    /// </summary>
    IEnumerator ChooseMiniGame()
    {
        //Desactiva todas las invocaciones para no strar run -->
        for (var i = 0; i < 3; i++)
        {
            // Each of the parent's parent's first three children must hold a slot whose first
            // child carries a CatsButton.
            transform.parent.parent.GetChild(i).GetChild(0).GetComponent<CatsButton>().CancelInvoke();
        }
        // All menu colliders are off during the transition so a second tap cannot start another
        // flow.
        foreach (Collider2D coll in mainMenu.GetComponentsInChildren<Collider2D>())
        {
            coll.enabled = false;
        }
        // Mini-game slot, animator flags and sounds are set while the black fade plays. The
        // 1.2-second wait lets it cover the screen before the menu is hidden.
        fadeBlack.SetBool("Fade", true);
        GetComponent<AudioFromAnim>().PlayAudioSFX(1, 1f);
        miniGame1Logic.transform.GetComponent<MiniGame1>().catSlot = catNumber;
        catPuppet.transform.GetChild(0).GetComponent<Animator>().SetInteger("miniGame", 1);
        catPuppet.transform.GetChild(0).GetComponent<Animator>().SetBool("EndMinigame", false);
        catPuppet.transform.GetChild(0).GetComponent<Animator>().SetBool("Caught", false);
        yield return new WaitForSeconds(1.2f);
        arrowPuppet.SetActive(false);
        mainMenu.SetActive(false);
        Camera.main.GetComponents<AudioSource>()[5].Stop();
        catSlot.transform.parent.GetComponent<MiniGame1>().fish = fish.transform;
        // The fish level (1 to 3) scales the reel and the fish's child to 0.7, 0.81 or 1. Other
        // values leave the scales unchanged.
        if (EncryptedPlayerPrefs.GetInt("PossibleLevelFish" + catNumber) == 1)
        {
            fishReel.transform.localScale = new Vector3(.7f, .7f, 1f);
            fish.transform.GetChild(3).GetChild(0).localScale = new Vector3(.7f, .7f, 1f);
        }
        else if (EncryptedPlayerPrefs.GetInt("PossibleLevelFish" + catNumber) == 2)
        {
            fishReel.transform.localScale = new Vector3(.81f, .81f, 1f);
            fish.transform.GetChild(3).GetChild(0).localScale = new Vector3(.81f, .81f, 1f);
        }
        else if (EncryptedPlayerPrefs.GetInt("PossibleLevelFish" + catNumber) == 3)
        {
            fishReel.transform.localScale = new Vector3(1f, 1f, 1f);
            fish.transform.GetChild(3).GetChild(0).localScale = new Vector3(1f, 1f, 1f);
        }
        // The tutorial balloon chosen by CatSizeBalloon is told to shrink before the mini-game
        // begins.
        GameLogic.Instance.balloons[GameLogic.Instance.tutorialTexts.CatSizeBalloon()].GetComponent<Animator>().SetBool("Grow", false);
        catSlot.transform.parent.GetComponent<MiniGame1>().cat = catPuppet.transform.GetChild(0).GetComponent<Animator>();
        catSlot.transform.parent.GetComponent<MiniGame1>().fishId = EncryptedPlayerPrefs.GetInt("PossibleCaptureFish" + catNumber);
        catSlot.transform.parent.GetComponent<MiniGame1>().lineHealth = lineSelectedButton[EncryptedPlayerPrefs.GetInt("SlotSelectedLine" + catNumber) - 1].maxLifeLine;
        catSlot.transform.parent.GetComponent<MiniGame1>().line = catPuppet.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<LineBehaviour>();
        //v10
        if ((SystemInfo.deviceModel.Contains("iPhone") && !SystemInfo.deviceModel.Contains("iPhone10"))
            || (Camera.main.aspect <= 1.8f && Camera.main.aspect >= 1.7f))
        {
            //v10 Celular 16:9
            BGMainMenu.GetChild(1).localPosition = new Vector3(6.197f, .76f, 0f);
            // The branches are tested in order and the first match wins. This one takes aspect 1.7
            // to 1.8 (16:9 is about 1.78) or a matching device model string. Unmatched aspects
            // keep the previous background positions.
            BGMainMenu.GetChild(2).localPosition = new Vector3(0f, .073f, 0f);
            BGMainMenu.GetChild(3).localPosition = new Vector3(0f, .073f, 0f);
            BGMainMenu.GetChild(4).localPosition = new Vector3(-9.66f, -.04f, 0f);
            BGMainMenu.GetChild(5).localPosition = new Vector3(0f, -4.13f, 0f);
            BGMainMenu.GetChild(6).localPosition = new Vector3(0f, -3.6f, 0f);
            BGMainMenu.GetChild(7).localPosition = new Vector3(-5.347f, -2.47f, 0f);
            BGMainMenu.GetChild(8).localPosition = new Vector3(-6.247f, -3.72f, 0f);
            BGMainMenu.GetChild(14).localPosition = new Vector3(7.59f, -.94f, 0f);
        }
        else if (Camera.main.aspect >= 1.6f && Camera.main.aspect <= 1.61f)
        {
            //v10 Celular 16:10
            BGMainMenu.GetChild(1).localPosition = new Vector3(6.197f, .76f, 0f);
            // Aspect 1.6 to 1.61 covers 16:10. It differs from 16:9 only in child 8's height.
            BGMainMenu.GetChild(2).localPosition = new Vector3(0f, .073f, 0f);
            BGMainMenu.GetChild(3).localPosition = new Vector3(0f, .073f, 0f);
            BGMainMenu.GetChild(4).localPosition = new Vector3(-9.66f, -.04f, 0f);
            BGMainMenu.GetChild(5).localPosition = new Vector3(0f, -4.13f, 0f);
            BGMainMenu.GetChild(6).localPosition = new Vector3(0f, -3.6f, 0f);
            BGMainMenu.GetChild(7).localPosition = new Vector3(-5.347f, -2.47f, 0f);
            BGMainMenu.GetChild(8).localPosition = new Vector3(-6.247f, -4.06f, 0f);
            BGMainMenu.GetChild(14).localPosition = new Vector3(7.59f, -.94f, 0f);
        }
        else if (Camera.main.aspect >= 2f && !(Camera.main.aspect >= 2.05f && Camera.main.aspect <= 2.06f) && !SystemInfo.deviceModel.Contains("iPhone10"))
        {

            //v10 Celular 18:9
            BGMainMenu.GetChild(1).localPosition = new Vector3(6.03f, -.65f, 0f);
            // Aspect 2 and above, excluding the 2.05 to 2.06 band and one device model string,
            // uses the wide 2:1 layout.
            BGMainMenu.GetChild(2).localPosition = new Vector3(0f, .073f, 0f);
            BGMainMenu.GetChild(3).localPosition = new Vector3(0f, .83f, 0f);
            BGMainMenu.GetChild(4).localPosition = new Vector3(-8.63f, -.77f, 0f);
            BGMainMenu.GetChild(5).localPosition = new Vector3(0f, -4.07f, 0f);
            BGMainMenu.GetChild(6).localPosition = new Vector3(0f, -3.56f, 0f);
            BGMainMenu.GetChild(7).localPosition = new Vector3(-5.46f, -2.5f, 0f);
            BGMainMenu.GetChild(8).localPosition = new Vector3(-1.34f, -4.01f, 0f);
            BGMainMenu.GetChild(14).localPosition = new Vector3(8.37f, -.94f, 0f);
        }
        else if (Camera.main.aspect >= 2.05f && Camera.main.aspect <= 2.06f)
        {
            //v10 Celular 18:9,5
            BGMainMenu.GetChild(1).localPosition = new Vector3(6.11f, -.84f, 0f);
            // The 2.05 to 2.06 band gets its own positions, reached only because the previous
            // branch excludes it.
            BGMainMenu.GetChild(2).localPosition = new Vector3(0f, .073f, 0f);
            BGMainMenu.GetChild(3).localPosition = new Vector3(0f, -.49f, 0f);
            BGMainMenu.GetChild(4).localPosition = new Vector3(-10.22f, -.04f, 0f);
            BGMainMenu.GetChild(5).localPosition = new Vector3(0f, -4.19f, 0f);
            BGMainMenu.GetChild(6).localPosition = new Vector3(0f, -3.6f, 0f);
            BGMainMenu.GetChild(7).localPosition = new Vector3(-5.347f, -2.47f, 0f);
            BGMainMenu.GetChild(8).localPosition = new Vector3(-6.247f, -3.63f, 0f);
            BGMainMenu.GetChild(14).localPosition = new Vector3(8.35f, -.94f, 0f);
        }
        else if (SystemInfo.deviceModel.Contains("iPhone10"))
        {
            //v10 Celular 18,5:9
            BGMainMenu.GetChild(1).localPosition = new Vector3(7.91f, -.65f, 0f);
            // This layout is chosen by device model string alone, for models that every earlier
            // branch excluded.
            BGMainMenu.GetChild(2).localPosition = new Vector3(0f, .073f, 0f);
            BGMainMenu.GetChild(3).localPosition = new Vector3(0f, .79f, 0f);
            BGMainMenu.GetChild(4).localPosition = new Vector3(-11.21f, -.04f, 0f);
            BGMainMenu.GetChild(5).localPosition = new Vector3(0f, -4.22f, 0f);
            BGMainMenu.GetChild(6).localPosition = new Vector3(0f, -3.66f, 0f);
            BGMainMenu.GetChild(7).localPosition = new Vector3(-5.347f, -2.47f, 0f);
            BGMainMenu.GetChild(8).localPosition = new Vector3(-6.247f, -3.84f, 0f);
            BGMainMenu.GetChild(14).localPosition = new Vector3(10f, -.94f, 0f);
        }
        else if (SystemInfo.deviceModel.Contains("iPad") || (Camera.main.aspect >= 1.3f && Camera.main.aspect <= 1.4f))
        {
            //Tablets 4:3
            BGMainMenu.GetChild(1).localPosition = new Vector3(5.66f, -.07f, 0f);
            // Aspect 1.3 to 1.4 (4:3 is about 1.33) or a tablet model string uses the tablet
            // layout.
            BGMainMenu.GetChild(2).localPosition = new Vector3(0f, .073f, 0f);
            BGMainMenu.GetChild(3).localPosition = new Vector3(0f, 1.2f, 0f);
            BGMainMenu.GetChild(4).localPosition = new Vector3(-8.61f, -0.04f, 0f);
            BGMainMenu.GetChild(5).localPosition = new Vector3(0f, -4.22f, 0f);
            BGMainMenu.GetChild(6).localPosition = new Vector3(0f, -3.75f, 0f);
            BGMainMenu.GetChild(7).localPosition = new Vector3(-5.347f, -2.47f, 0f);
            BGMainMenu.GetChild(8).localPosition = new Vector3(-6.247f, -4.48f, 0f);
            BGMainMenu.GetChild(14).localPosition = new Vector3(6.81f, -.94f, 0f);
        }
        // MiniGame1 is enabled only after its fish, cat, fish id, line health and line have been
        // assigned above.
        catSlot.transform.parent.GetComponent<MiniGame1>().enabled = true;
        //v7
        BGMainMenu.GetChild(14).gameObject.SetActive(true);

        //Fish move to Center  Still
        fish.transform.localPosition = new Vector3(6.54f, -3.093f, 0f); ;

        // The quit and sell buttons record this slot so they return results to the right cat.
        yesQuitMiniGame.GetComponent<YesQuit>().catSlot = catNumber;
        okSellMiniGame.GetComponent<OkSellButton>().catSlot = catNumber;
        // "FishNumbers" is read as one digit per fish id. It is indexed by "PossibleCaptureFish",
        // so that id must be a valid position in the string.
        char[] fishCapture = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
        okSellMiniGame.GetComponent<OkSellButton>().difficulty = EncryptedPlayerPrefs.GetInt("PossibleLevelFish" + catNumber);
        // Selling is offered when the recorded digit for this fish is not '0' and is at least the
        // current level. For example, with "FishNumbers" "0302" and fish id 1, the digit '3' gives
        // 3, so levels 1 to 3 set sell.
        if (EncryptedPlayerPrefs.GetInt("PossibleLevelFish" + catNumber) <= char.GetNumericValue(fishCapture[EncryptedPlayerPrefs.GetInt("PossibleCaptureFish" + catNumber)]) && fishCapture[EncryptedPlayerPrefs.GetInt("PossibleCaptureFish" + catNumber)] != '0')
        {
            okSellMiniGame.GetComponent<OkSellButton>().sell = true;
        }
        if (EncryptedPlayerPrefs.GetInt("Tutorial") == 6)
        {
            catPuppet.transform.GetChild(4).gameObject.SetActive(false);
            catPuppet.transform.GetChild(5).gameObject.SetActive(false);
        }

        //!Nuevo codigo Cat Profile en la parte del MiniJuego
        for (int i = 0; i < 3; i++)
        {
            // Only this slot's profile, child i, is kept and moved into the mini-game corner. The
            // other profiles and their partner objects at i + 3 are hidden.
            if (i + 1 != catNumber)
            {
                BGMainMenu.GetChild(15).GetChild(i).gameObject.SetActive(false);
                BGMainMenu.GetChild(15).GetChild(i + 3).gameObject.SetActive(false);
            }
            else
            {
                BGMainMenu.GetChild(15).GetChild(i).transform.localPosition = new Vector3(-4.99f, -1.505f, 0f);
                BGMainMenu.GetChild(15).GetChild(i).GetChild(0).localPosition = new Vector3(.02f, -.25f, 0f);
            }
        }
        // One icon is shown per point of line health, centred horizontally and spaced 0.79 apart
        // at y -4.459. Extra icons are hidden.
        for (int i = 0; i < miniGameInterface.transform.GetChild(1).childCount; i++)
        {
            if (i < catSlot.transform.parent.GetComponent<MiniGame1>().lineHealth)
            {
                // With an even count of 4, half is 2, so the icons sit at -1.185, -0.395, 0.395
                // and 1.185, straddling zero. With an odd count of 3, half is 1 by integer
                // division, so they sit at -0.79, 0 and 0.79.
                if ((catSlot.transform.parent.GetComponent<MiniGame1>().lineHealth % 2 == 0))
                {
                    //Pares
                    if (i < catSlot.transform.parent.GetComponent<MiniGame1>().lineHealth / 2)
                        miniGameInterface.transform.GetChild(1).GetChild(i).localPosition = new Vector3(-.395f - ((catSlot.transform.parent.GetComponent<MiniGame1>().lineHealth / 2) - 1) * 0.79f + 0.79f * i, -4.459f, 0f);
                    else
                    {
                        miniGameInterface.transform.GetChild(1).GetChild(i).localPosition = new Vector3(.395f + (i - catSlot.transform.parent.GetComponent<MiniGame1>().lineHealth / 2) * 0.79f, -4.459f, 0f);
                    }
                }
                else
                {
                    //Impares
                    if (i < catSlot.transform.parent.GetComponent<MiniGame1>().lineHealth / 2)
                        miniGameInterface.transform.GetChild(1).GetChild(i).localPosition = new Vector3(-(catSlot.transform.parent.GetComponent<MiniGame1>().lineHealth / 2) * 0.79f + 0.79f * i, -4.459f, 0f);
                    else
                        miniGameInterface.transform.GetChild(1).GetChild(i).localPosition = new Vector3(0.79f * (i - catSlot.transform.parent.GetComponent<MiniGame1>().lineHealth / 2), -4.459f, 0f);
                }
                // Icons at or above the health count are hidden, so the interface shows only the
                // available hearts.
                miniGameInterface.transform.GetChild(1).GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                miniGameInterface.transform.GetChild(1).GetChild(i).gameObject.SetActive(false);
            }
        }
        // With music on, the running music loop is stopped and a new one is started with a 68.623
        // argument.
        if (PlayerPrefs.GetInt("music") == 1)
        {
            GameLogic.Instance.StopCoroutine(GameLogic.Instance.musicLoop);
            GameLogic.Instance.musicLoop = GameLogic.Instance.MusicLoop(68.623f);
            GameLogic.Instance.StartCoroutine(GameLogic.Instance.musicLoop);
        }
        // The particle renderer on the puppet is turned on before the fade lifts.
        catPuppet.transform.GetChild(0).GetChild(5).GetComponent<ParticleSystemRenderer>().enabled = true;
        miniGameInterface.SetActive(true);
        fadeBlack.SetBool("Fade", false);
    }

    /// <summary>
    /// This handles a catch that turned out to be garbage. It advances task 3 if active, blocks the
    /// menu, and picks a random garbage item for the banner and the cat's hand. It then runs the
    /// win animation and shows the banner after a 2-second sequence.
    /// </summary>
    IEnumerator ActivateGarbageBanner()
    {
        // Task 3 counts down its "Steps" only while some remain, so the value never goes below
        // zero from here.
        if (EncryptedPlayerPrefs.GetInt("ActualTask") == 3 && EncryptedPlayerPrefs.GetInt("Steps") > 0)
        {
            EncryptedPlayerPrefs.SetInt("Steps", EncryptedPlayerPrefs.GetInt("Steps") - 1);
            // The check comes after the decrement, so the catch that takes "Steps" from 1 to 0
            // shows "TaskComplete". Otherwise the text is rebuilt around the remaining count.
            if (EncryptedPlayerPrefs.GetInt("Steps") == 0)
            {
                taskButton.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                taskButton.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("TaskComplete");
            }                
            else
            {
                taskButton.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                taskButton.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Mission3-1") + EncryptedPlayerPrefs.GetInt("Steps") + LocalizationText.GetText("Mission3-2");
            }               
        }
        // Menu colliders are switched off for the whole garbage sequence.
        foreach (Collider2D coll in mainMenu.transform.GetComponentsInChildren<Collider2D>())
        {
            coll.enabled = false;
        }
        int random = 0;
        sellGarbageButton.GetComponent<SellGarbageButton>().catSlot = catNumber;
        // The integer Random.Range excludes its upper bound, so the index is 0 to
        // garbageImage.Length - 1. The same index picks the sprite and the localized name and
        // description keys.
        random = UnityEngine.Random.Range(0, garbageImage.Length);
        garbageBanner.transform.GetChild(3).GetComponent<SpriteRenderer>().sprite = garbageImage[random];
        garbageBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("GarbageName" + random);
        garbageBanner.transform.GetChild(6).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("GarbageDescription" + random);
        catSlot.transform.GetChild(2).GetChild(0).GetComponent<MissedTapCat>().catSlot = catNumber;
        catPuppet.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Win");
        catPuppet.transform.GetChild(0).GetComponent<Animator>().SetInteger("miniGame", 0);
        catPuppet.transform.GetChild(0).GetComponent<Animator>().SetBool("EndMinigame", false);
        fish.SetActive(false);
        fish.transform.GetChild(2).gameObject.SetActive(false);
        // 0.41667 and 1.5833 seconds add up to a 2-second win sequence. The held item appears
        // after the first wait and the banner after the second.
        yield return new WaitForSeconds(0.41667f);
        Camera.main.GetComponents<AudioSource>()[5].Stop();
        catPuppet.transform.GetChild(0).GetChild(9).GetChild(4).gameObject.SetActive(true);
        catPuppet.transform.GetChild(0).GetChild(9).GetChild(4).GetComponent<SpriteRenderer>().sprite = garbageImage[random];
        yield return new WaitForSeconds(1.5833f);
        garbageBanner.transform.parent.gameObject.SetActive(true);
        fadeGarbage.SetBool("Fade", true);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        garbageBanner.GetComponent<Animator>().SetBool("Grow", true);
        storeButton.transform.GetChild(2).GetComponent<SpriteRenderer>().enabled = false;
        // The banner's first collider is enabled only after its 0.3-second grow animation. The
        // arrow is then reset to its plain pointing pose.
        yield return new WaitForSeconds(.3f);        
        garbageBanner.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
        arrowPuppet.GetComponent<Animator>().enabled = true;
        arrowPuppet.transform.GetChild(0).GetComponent<Animator>().enabled = false;
        arrowPuppet.transform.GetChild(0).localScale = Vector3.one;
        arrowPuppet.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = arrowSprite;
    }

    /// <summary>
    /// Only the first finger touching this exact object counts.
    /// </summary>
    void On_TouchStart(Gesture gesture)
    {
        if (gesture.pickObject == gameObject)
        {
            if (gesture.fingerIndex == 0)
            {
                // In phase 0, pressing shrinks the two locked-slot siblings by 10% and stops the
                // parent animation. On touch up they are restored to originalSize.
                if (phase == 0)
                {
                    transform.parent.GetComponent<Animator>().enabled = false;
                    transform.parent.GetChild(1).localScale *= .9f;
                    transform.parent.GetChild(2).localScale *= .9f;
                }
                // In phases 1 and 3, the cat gives touch feedback on press. Phase 2 gets no
                // reaction here.
                if (phase == 1 || phase == 3)
                {
                    catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().SetTrigger("Touched");
                }
            }
        }
    }
    /// <summary>
    /// The action fires on release, which is the touch-up routing described in the file summary.
    /// </summary>
    void On_TouchUp(Gesture gesture)
    {
        if (gesture.pickObject == gameObject)
        {
            if (gesture.fingerIndex== 0)
            {
                // Phase 0 restores the pressed visuals and the attention animation, then opens the
                // slot-purchase banner.
                if (phase == 0)
                {
                    transform.parent.GetChild(1).localScale = originalSize;
                    transform.parent.GetChild(2).localScale = originalSize;
                    transform.parent.GetComponent<Animator>().enabled = true;
                    StartCoroutine(ActivateSpotBanner());
                }
                else if (phase == 1)
                {
                    // Phase 1 points the puppet's line back at its own bait child before the gear
                    // banner opens, undoing the fish target set during a catch.
                    transform.localScale = originalSize;
                    (catPuppet.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1)).GetComponent<LineBehaviour>().bait = catPuppet.transform.GetChild(0).GetChild(9).GetChild(3);
                    StartCoroutine(ActivateGearBanner());
                }
                else if (phase == 3)
                {
                    // The parent's last child is hidden before either catch flow.
                    transform.parent.GetChild(transform.parent.childCount - 1).gameObject.SetActive(false);
                    // A "PossibleCaptureFish" value of -1 marks garbage. Any other value is a fish
                    // id passed to the mini-game.
                    if (EncryptedPlayerPrefs.GetInt("PossibleCaptureFish" + catNumber) == -1)
                    {
                        StartCoroutine(ActivateGarbageBanner());
                    }
                    else
                    {
                        // All three slot buttons lose their box colliders, so no other cat can be
                        // tapped during the mini-game transition.
                        for (var i = 0; i < 3; i++)
                        {
                            transform.parent.parent.GetChild(i).GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
                        }
                        if (EncryptedPlayerPrefs.GetInt("Tutorial") != 9)
                        {
                            catPuppet.transform.GetChild(1).GetComponent<Animator>().SetBool("Grow", false);
                        }
                        // The puppet's MissedTapCat coroutines are stopped before the mini-game
                        // takes over the puppet's animator.
                        catPuppet.transform.GetChild(0).GetComponent<MissedTapCat>().StopAllCoroutines();
                        StartCoroutine(ChooseMiniGame());
                    }
                }
            }
        }
    }
    /// <summary>
    /// This is skipped in the macOS editor. On resume it re-reads the saved end time to catch up on
    /// time spent in the background. On pause it refreshes the notification for a running wait.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            // The resume path acts only when this slot has a saved end time. Slots without one
            // keep their current phase.
            if (!pauseStatus)
            {
                if (EncryptedPlayerPrefs.HasKey("IdleTime" + this.catNumber))
                {
                    endTime = DateTime.Parse(EncryptedPlayerPrefs.GetString("IdleTime" + catNumber), CultureInfo.InvariantCulture);
                    actualTime = DateTime.Now;
                    // If the wait ended while paused, this applies the same caught-fish setup
                    // ActivateIdle uses, including the warning arrow at tutorial step 9.
                    if (actualTime >= endTime)
                    {
                        phase = 3;
                        fish.gameObject.SetActive(true);
                        fish.transform.GetChild(2).gameObject.SetActive(true);
                        fish.transform.GetChild(4).gameObject.SetActive(false);
                        catPuppet.transform.GetChild(0).GetChild(9).GetChild(5).gameObject.SetActive(false);
                        fish.GetComponent<Animator>().SetBool("Pulling", true);
                        catPuppet.transform.GetChild(0).GetChild(9).GetChild(5).GetComponent<SpriteRenderer>().sprite = null;
                        fish.transform.GetChild(4).GetComponent<SpriteRenderer>().sprite = null;
                        LineBehaviour puppetLine = catPuppet.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<LineBehaviour>();
                        puppetLine.bait = fish.transform.GetChild(2);
                        fish.GetComponent<Animator>().Play("IdleFish", 0, UnityEngine.Random.Range(0f, 1f));
                        GetComponent<AudioFromAnim>().PlayAudioLoop(2, 0.3f);
                        Camera.main.GetComponents<AudioSource>()[5].pitch = 1.5f;
                        if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
                        {
                            arrowPuppet.SetActive(true);
                            arrowPuppet.GetComponent<Animator>().enabled = false;
                            arrowPuppet.transform.GetChild(0).GetComponent<Animator>().enabled = true;
                            arrowPuppet.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = warningSprite;
                        }
                        catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().SetBool("Caught", true);
                        var d = UnityEngine.Random.Range(0f, 1f);
                        catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().Play("CatCatch", 0, d);
                        catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().Play("CatEyesCatch", 1, d);
                    }
                    else
                    {
                        // If time remains, timeLeft is recomputed from the wall clock, which
                        // restarts CountDown at once without stacking timers.
                        phase = 2;
                        timeLeft = (int)(endTime - actualTime).TotalSeconds;
                        CancelInvoke("CountDown");
                        InvokeRepeating("CountDown", 0f, 1f);
                        catSlot.transform.GetChild(2).GetChild(0).GetComponent<Animator>().SetBool("Equipped", true);
                    }
                }
            }
            else
            {
                // Pausing mid-wait cancels the stored notification and schedules a new one for the
                // current timeLeft, so the alert fires when the catch is ready.
                if (phase == 2)
                {
                    //v9 Push a notification to let them know when the cat has finished
                    CancelLocalNotification();
                    var notif = CreateNotification("Notif", timeLeft);
                    var notifId = NPBinding.NotificationService.ScheduleLocalNotification(notif);
                    EncryptedPlayerPrefs.SetString("notif" + this.catNumber, notifId);
                }
            }
        }
    }
    /// <summary>
    /// On quit mid-wait, outside the macOS editor, the notification is rescheduled the same way as
    /// on pause.
    /// </summary>
    void OnApplicationQuit()
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
            if (phase == 2)
            {
                //v9 Push a notification to let them know when the cat has finished
                CancelLocalNotification();
                var notif = CreateNotification("Notif", timeLeft);
                var notifId = NPBinding.NotificationService.ScheduleLocalNotification(notif);
                EncryptedPlayerPrefs.SetString("notif" + this.catNumber, notifId);
            }
    }
    /// <summary>
    /// This repeats the unsubscription done in OnDisable. Removing a handler that is no longer
    /// attached leaves the event unchanged.
    /// </summary>
    private void OnDestroy()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchUp -= On_TouchUp;
    }
}
