/*
 * Builds the shared fixture for fishing tests. It sets up a GameLogic with two fish definitions,
 * the main menu with three cat slots and gear, spot and garbage banners, and the minigame with its
 * interface. Each slot gets cat, fish, timer and pay-tag objects, all wired into a CatsButton.
 * Subclasses reach the objects through protected fields and drive them with TouchSlot, TapWater
 * and the IdleTime helpers, which read and write slot deadlines in EncryptedPlayerPrefs as
 * invariant-culture date strings. Children are created in a fixed order because the wiring here
 * reads many of them by child index.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The fishing part of the main scene: three cat slots, their banners, and the minigame they open.
/// </summary>
public abstract class FishingScene : SceneTest
{
    protected readonly GameObject menu, slots, miniGameObject, iface, hearts, gearBanner, spotBanner, garbageBanner, taskButton, arrow;
    protected readonly CatsButton[] cats = new CatsButton[3];
    protected readonly MiniGame1 miniGame;
    protected readonly GameLogic logic;
    protected readonly TutorialButton tutorial;
    /// <summary>
    /// Unit offsets left, right, up and down, handed to the minigame as arrowPositions.
    /// </summary>
    protected readonly Vector3[] arrowPositions = { new Vector3(-1f, 0f), new Vector3(1f, 0f), new Vector3(0f, 1f), new Vector3(0f, -1f) };

    protected FishingScene()
    {
        MainCamera();
        logic = Add<GameLogic>("GameLogic");
        // Two fish definitions with IDs 0 and 1, both in climate 1; each has three named parts and
        // position, sprite and sort-layer arrays of matching length.
        for (int id = 0; id < 2; id++)
            logic.fishes.Add(new Fishes
            {
                fishID = id, climateNumber = 1, partName = new[] { "Body", "FinRight", "TopMouth" },
                assetsPositions = new Vector3[3], sprites = new Sprite[3], sortLayer = new int[3], mouthPosition = new Vector3(0.5f, 0f),
            });
        logic.tutorialTexts = Add<TutorialTexts>("TutorialTexts");
        logic.balloons = new[] { Make("Balloon", null, typeof(Animator)) };
        menu = Make("MainMenu");
        taskButton = Make("TaskButton", menu);
        Make("Complete", taskButton, typeof(SpriteRenderer));
        Make("Text", taskButton, typeof(EasyFontTextMesh));
        tutorial = Add<TutorialButton>("Tutorial");
        tutorial.gameObject.SetActive(false);
        // Twelve gear children; children 2 to 4 each get a Tab collider at x -50, away from the
        // slot points (20n, 20).
        gearBanner = Banner("Gear", 12);
        for (int tab = 2; tab < 5; tab++) Make("Tab", gearBanner.transform.GetChild(tab).gameObject, typeof(BoxCollider2D)).transform.localPosition = new Vector3(-50f, 0f);
        // The tabs under gear children 3 and 4 each get two Hint children.
        for (int tab = 3; tab < 5; tab++) for (int i = 0; i < 2; i++) Make("Hint", gearBanner.transform.GetChild(tab).GetChild(0).gameObject);
        spotBanner = Banner("Spot", 2);
        // The spot banner's child 0 gets a circle collider, and child 1 gets the text mesh.
        spotBanner.transform.GetChild(0).gameObject.AddComponent<CircleCollider2D>();
        Make("Text", spotBanner.transform.GetChild(1).gameObject, typeof(EasyFontTextMesh));
        garbageBanner = Banner("Garbage", 7);
        garbageBanner.transform.GetChild(0).gameObject.AddComponent<BoxCollider2D>();
        // Garbage child 3 gets a SpriteRenderer, and children 4 and 6 get text meshes; child 1
        // already has its BoxCollider2D from Banner.
        foreach (int i in new[] { 3, 4, 6 }) garbageBanner.transform.GetChild(i).gameObject.AddComponent(i == 3 ? typeof(SpriteRenderer) : typeof(EasyFontTextMesh));
        var store = Make("Store", null, typeof(BoxCollider2D));
        for (int i = 0; i < 3; i++) Make("Item", store, typeof(SpriteRenderer));
        var line = Make("LineOption", null, typeof(BoxCollider2D), typeof(LineButton)).GetComponent<LineButton>();
        // The line option allows up to three lines.
        line.maxLifeLine = 3;
        for (int i = 0; i < 8; i++) Make("Item", line.gameObject);
        var bg = Make("BGMainMenu");
        // Sixteen background children; the last one, BG15, holds six Profile groups.
        for (int i = 0; i < 16; i++) Make("BG" + i, bg);
        for (int i = 0; i < 6; i++) Make("Profile", Make("Profile" + i, bg.transform.GetChild(15).gameObject));

        iface = Make("MiniGameInterface");
        var pause = Make("Pause", iface, typeof(Animator), typeof(CircleCollider2D));
        // Pause sits at (-50, -50), away from the slot and water touch points.
        pause.transform.localPosition = new Vector3(-50f, -50f);
        hearts = Make("Hearts", iface);
        // Five hearts, each with a renderer and an animator.
        for (int i = 0; i < 5; i++) Make("Heart", hearts, typeof(SpriteRenderer), typeof(Animator));
        var yesQuit = Make("YesQuit", iface, typeof(YesQuit));
        yesQuit.SetActive(false);
        // Two AudioSources go on the minigame object, and its AudioFromAnim gets eight empty clip
        // slots.
        miniGameObject = Make("MiniGame", null, typeof(AudioFromAnim), typeof(AudioSource), typeof(AudioSource));
        miniGameObject.GetComponent<AudioFromAnim>().sound = new AudioClip[8];
        miniGame = miniGameObject.AddComponent<MiniGame1>();
        // The minigame starts disabled.
        miniGame.enabled = false;
        var capture = Make("CaptureBanner");
        // Eleven capture items: text meshes, except item 7, which is a sprite.
        for (int i = 0; i < 11; i++) Make("Item" + i, capture, i == 7 ? typeof(SpriteRenderer) : typeof(EasyFontTextMesh));
        Make("Text", capture.transform.GetChild(0).gameObject, typeof(EasyFontTextMesh));
        // Capture item 0 gets a nested Text, and item 10 gets three Stars.
        for (int i = 0; i < 3; i++) Make("Star", capture.transform.GetChild(10).gameObject, typeof(SpriteRenderer));
        var fishBanner = Make("FishBanner");
        for (int i = 0; i < 4; i++) Make("Part", fishBanner, typeof(SpriteRenderer));
        arrow = Make("Arrow", Make("ArrowHolder", null, typeof(Animator)), typeof(SpriteRenderer));
        var tapHint = Make("TapHint", null, typeof(Animator), typeof(EasyFontTextMesh));
        (miniGame.gameLogic, miniGame.pauseButton, miniGame.heartsMiniGame, miniGame.fishCaptureBanner, miniGame.yesQuitMiniGame) = (logic, pause, hearts, capture, yesQuit);
        (miniGame.mountains1, miniGame.mountains2, miniGame.fishBanner, miniGame.readyText) = (Make("Mountains1").transform, Make("Mountains2").transform, fishBanner.transform, Add<EasyFontTextMesh>("Ready"));
        (miniGame.bgCamera, miniGame.arrowMiniGame, miniGame.touchAnimation, miniGame.tapTutorial) = (Add<Camera>("BGCamera", Make("CameraRig")), arrow.GetComponent<SpriteRenderer>(), Add<ParticleSystem>("TouchAnimation").transform, tapHint.GetComponent<Animator>());
        (miniGame.arrowPositions, miniGame.arrowRotations, miniGame.climateImages) = (arrowPositions, new Vector3[4], new Sprite[6]);
        var quit = yesQuit.GetComponent<YesQuit>();
        (quit.miniGame, quit.miniGameInterface, quit.mainMenu, quit.fadeBlack) = (miniGame, iface, menu, Add<Animator>("FadeBlack"));
        // The interface starts hidden.
        iface.SetActive(false);

        slots = Make("Slots", menu);
        for (int n = 1; n <= 3; n++)
        {
            var group = Make("Slot" + n, slots, typeof(Animator));
            var button = Button("CatButton", group);
            // Slot n's button sits at (20n, 20), the point TouchSlot touches.
            button.transform.localPosition = new Vector3(20f * n, 20f);
            for (int i = 0; i < 3; i++) Make("Visual" + i, group, typeof(SpriteRenderer));
            var catSlot = Make("CatSlot" + n, miniGameObject);
            Make("Fade", catSlot, typeof(Animator));
            Make("Shadow", catSlot);
            var puppet = Make("Puppet", catSlot);
            var cat = Make("Cat", puppet, typeof(Animator), typeof(MissedTapCat));
            for (int i = 1; i < 6; i++) Make("Item" + i, puppet, typeof(Animator));
            var arm = Make("Arm", Make("Body", cat));
            Make("Rod", arm);
            var catLine = Make("Line", arm, typeof(LineRenderer), typeof(LineBehaviour)).GetComponent<LineBehaviour>();
            // Nine parts follow Body as children 1 to 9; Part5 is a particle renderer, and Part9
            // (child 9) is used below as the held fish.
            for (int i = 1; i < 10; i++) Make("Part" + i, cat, i == 5 ? typeof(ParticleSystemRenderer) : typeof(SpriteRenderer));
            var catFish = cat.transform.GetChild(9).gameObject;
            for (int i = 0; i < 6; i++) Make("Item" + i, catFish, typeof(SpriteRenderer));
            // The held fish's child 2 gets a Parts group of four sprites.
            var held = Make("Parts", catFish.transform.GetChild(2).gameObject);
            for (int i = 0; i < 4; i++) Make("Part", held, typeof(SpriteRenderer));
            var fish = Make("Fish" + n, miniGameObject, typeof(Animator), typeof(FishEvents));
            // Each slot's hooked fish is tied to that slot's cat line.
            fish.GetComponent<FishEvents>().line = catLine;
            Make("Sprite", fish, typeof(SpriteRenderer), typeof(Animator));
            Make("Item", fish);
            Make("Splash", fish);
            var parts = Make("Parts", Make("Holder", fish), typeof(Animator));
            for (int i = 0; i < 4; i++) Make("Part", parts, typeof(SpriteRenderer));
            Make("Buoy", fish, typeof(SpriteRenderer));
            // The hooked fish starts inactive.
            fish.SetActive(false);
            var timer = Make("Timer" + n, null, typeof(Animator));
            Make("Text", Make("Particles", timer, typeof(ParticleSystem)), typeof(EasyFontTextMesh));
            var tag = Make("PayTag" + n, null, typeof(BoxCollider2D), typeof(PayCountDown));
            // The pay tag sits at (-50, 50), away from the touch points.
            tag.transform.localPosition = new Vector3(-50f, 50f);
            Make("Text", Make("Gems", tag), typeof(EasyFontTextMesh));
            Make("Ad", tag);
            var arrowPuppet = Make("ArrowPuppet" + n, null, typeof(Animator));
            Make("Arrow", arrowPuppet, typeof(Animator), typeof(SpriteRenderer));
            var components = Make("CatComponents");
            for (int i = 0; i < 3; i++) Make("Item" + i, components);
            Make("Text", components.transform.GetChild(2).gameObject, typeof(EasyFontTextMesh));

            // catNumber is 1-based, matching the slot numbers the helpers below take.
            var c = cats[n - 1] = button.AddComponent<CatsButton>();
            (c.catNumber, c.tutorialButton, c.mainMenu, c.puppetParent, c.catPuppet, c.fish, c.fishReel, c.catSlot) = (n, tutorial, menu, Make("PuppetParent", gearBanner), puppet, fish, Make("Reel"), catSlot);
            (c.gearBanner, c.cancelGear, c.spotBanner, c.catComponents, c.storeButton, c.readyButton, c.timerBallon, c.paymentTag) = (gearBanner, Make("CancelGear", null, typeof(CancelGear)), spotBanner, components, store, Make("Ready", null, typeof(ReadyButton)), timer, tag);
            (c.miniGame1Logic, c.miniGameInterface, c.yesQuitMiniGame, c.okSellMiniGame, c.sellGarbageButton, c.garbageBanner, c.arrowPuppet, c.taskButton) = (miniGameObject, iface, yesQuit, Make("OkSell", null, typeof(OkSellButton)), Make("SellGarbage", null, typeof(SellGarbageButton)), garbageBanner, arrowPuppet, taskButton);
            (c.BGMainMenu, c.arrowSprite, c.warningSprite, c.fadeGear, c.fadeSpot, c.fadeGarbage, c.fadeBlack, c.priceGemSlot) = (bg.transform, new Sprite(), new Sprite(), Add<Animator>("Fade"), Add<Animator>("Fade"), Add<Animator>("Fade"), Add<Animator>("Fade"), Add<EasyFontTextMesh>("Price"));
            (c.buoySprites, c.collidersOn, c.gearButtons, c.catSelectButtons, c.rodSelectedButton, c.lineSelectedButton, c.baitSelectedButton) = (new Sprite[7], new Collider2D[0], new[] { Add<GearOption>("Gear") }, new[] { Add<CatCharacterButton>("Cat") }, new[] { Add<RodButton>("Rod") }, new[] { line }, new[] { Add<BaitButton>("Bait") });
            (c.garbageImage, c.idleSignals, c.lessCostTime) = (new[] { new Sprite(), new Sprite() }, new[] { Add<Animator>("Signal"), Add<Animator>("Signal") }, new[] { 10, 15, 20, 25, 30, 35 });
        }
        // The tutorial value and the selected line for every slot are stored before any test calls
        // Start.
        EncryptedPlayerPrefs.SetInt("Tutorial", 9);
        for (int n = 1; n <= 3; n++) EncryptedPlayerPrefs.SetInt("SlotSelectedLine" + n, 1);
    }

    /// <summary>
    /// Builds Name, holding NameBanner with children Item0 onward, all at (-50, 0); Item1 gets a
    /// BoxCollider2D and the rest get Animators. The outer object is deactivated, so the banner
    /// starts hidden.
    /// </summary>
    GameObject Banner(string name, int children)
    {
        var banner = Make(name + "Banner", Make(name), typeof(Animator));
        for (int i = 0; i < children; i++) Make("Item" + i, banner, i == 1 ? typeof(BoxCollider2D) : typeof(Animator)).transform.localPosition = new Vector3(-50f, 0f);
        banner.transform.parent.gameObject.SetActive(false);
        return banner;
    }

    /// <summary>
    /// A touch and a release at the same point make a full tap for finger 0.
    /// </summary>
    protected static void TouchAt(float x, float y)
    {
        EasyTouch.Touch(0, new Vector2(x, y));
        EasyTouch.Release(0, new Vector2(x, y));
    }

    protected void TouchSlot(int n) => TouchAt(20f * n, 20f);
    /// <summary>
    /// (100, 100) is away from the slot buttons and from everything moved to x -50.
    /// </summary>
    protected static void TapWater() => TouchAt(100f, 100f);

    /// <summary>
    /// Seconds from now until the slot's stored deadline, negative once it has passed; it parses
    /// with the same invariant culture that SetCastEnd writes with.
    /// </summary>
    protected static double SecondsLeft(int slot) =>
        (DateTime.Parse(EncryptedPlayerPrefs.GetString("IdleTime" + slot), CultureInfo.InvariantCulture) - DateTime.Now).TotalSeconds;

    /// <summary>
    /// Stores now plus the given seconds as the deadline; for example, SetCastEnd(2, 30) makes
    /// SecondsLeft(2) about 30 right after.
    /// </summary>
    protected static void SetCastEnd(int slot, double seconds) =>
        EncryptedPlayerPrefs.SetString("IdleTime" + slot, DateTime.Now.AddSeconds(seconds).ToString(CultureInfo.InvariantCulture));

    /// <summary>
    /// slot is 1-based, so slot 1 reads cats[0].
    /// </summary>
    protected Transform Fish(int slot) => cats[slot - 1].fish.transform;
    protected string Text(GameObject go) => go.GetComponent<EasyFontTextMesh>().Text;
}
