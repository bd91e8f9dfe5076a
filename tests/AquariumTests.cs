/*
 * Drives the aquarium and fish album screens end to end. The constructor builds the menu, the
 * aquarium, a collection banner with 21 album buttons, a description banner and two pairs of page
 * and description arrows. It wires their fields by tuple assignment and stores a caught-fish
 * record in EncryptedPlayerPrefs. Tests then call Start and tap through the UI; OpenAlbum and
 * OpenDescription do the tap-then-wait steps, and later assertions rely on the album or a
 * description being open after them. Navigation state is checked through the static
 * ArrowsFishCollection.pagesSection and ArrowsFishDescription.currentFish.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AquariumTests : SceneTest
{
    readonly GameObject menu, bgMenu, bgAquarium, aquarium, collection, commons, legends, arrows, dots, description, descArrows, puppets, touchParticles;
    readonly FishCollectorButton collector;
    readonly HomeAquariumButton home;
    readonly FishInventory inventory;
    readonly GameLogic logic;
    /// <summary>
    /// Six sprites named Climate1 to Climate6, so climateNumber n sits at index n - 1; tests
    /// compare them by reference.
    /// </summary>
    readonly Sprite[] climateSprites = Enumerable.Range(0, 6).Select(i => new Sprite { name = "Climate" + (i + 1) }).ToArray();
    /// <summary>
    /// Two distinct materials let tests tell coloured album sprites (pixelPerfect) from
    /// black-and-white ones by reference.
    /// </summary>
    readonly Material pixelPerfect = new Material(), blackWhite = new Material();

    public AquariumTests()
    {
        var camera = MainCamera();
        logic = Add<GameLogic>("GameLogic");
        logic.aquariumFishes = Make("AquariumFishes").transform;
        // One child per entry of the 81-entry caught-fish record; the collector test reads which
        // children are active.
        for (int i = 0; i < 81; i++) Make("Fish" + i, logic.aquariumFishes.gameObject, typeof(CircleCollider2D));
        menu = Make("MainMenu");
        bgMenu = Make("BGMainMenu");
        bgAquarium = Make("BGAquarium", null, typeof(BoxCollider2D));
        aquarium = Make("Aquarium");
        var scroll = Add<AquariumScroll>("Scroll", aquarium);
        home = Make("Home", aquarium, typeof(CircleCollider2D), typeof(AudioFromAnim), typeof(AudioSource), typeof(HomeAquariumButton)).GetComponent<HomeAquariumButton>();
        inventory = Make("Inventory", aquarium, typeof(CircleCollider2D), typeof(AudioFromAnim), typeof(AudioSource), typeof(FishInventory)).GetComponent<FishInventory>();
        touchParticles = Make("TouchParticles");
        var coins = Make("Coins", null, typeof(ParticleSystem), typeof(CoinParticle)).GetComponent<CoinParticle>();
        var jewels = Make("Jewels", null, typeof(ParticleSystem), typeof(CoinParticle)).GetComponent<CoinParticle>();
        // Same component type as the coins; the jewels flag is the only difference.
        jewels.jewels = true;
        var fade = Add<Animator>("FadeBlack");
        collector = Button("Collector", menu, typeof(FishCollectorButton)).GetComponent<FishCollectorButton>();
        Make("Badge", collector.gameObject);
        (collector.bGMainMenu, collector.bGAquarium, collector.gameLogic, collector.aquarium, collector.fadeBlack) = (bgMenu, bgAquarium, logic, aquarium, fade);
        (collector.coinTarget, collector.jewelTarget, collector.coinParticles, collector.jewelParticles) = (Make("CoinCount").transform, Make("JewelCount").transform, coins, jewels);
        (home.bGMainMenu, home.bGAquarium, home.mainMenu, home.aquariumScroll, home.fadeBlack, home.coinParticles, home.jewelParticles) = (bgMenu, bgAquarium, menu, scroll, fade, coins, jewels);
        home.storeCount = Make("StoreCount");
        // Five counters under storeCount; the home test expects coin particles to target the
        // fourth one, at index 3.
        for (int i = 0; i < 5; i++) Make("Count" + i, home.storeCount);

        // Collection children in order: Common 0, Legendary 1, Arrows 2, Dots 3 and Counter 4;
        // tests read the counter as child 4.
        collection = Make("CollectionBanner", Make("Collection"), typeof(Animator), typeof(Execute));
        commons = Make("Common", collection);
        legends = Make("Legendary", collection);
        arrows = Make("Arrows", collection);
        dots = Make("Dots", collection);
        for (int i = 0; i < 6; i++) Make("Dot" + i, dots, typeof(SpriteRenderer));
        var counter = Add<EasyFontTextMesh>("Counter", collection);
        // Description children: Item0 to Item3, then Stars at index 4, which the Stars property
        // reads, then DescriptionArrows and PuppetParent.
        description = Make("DescriptionBanner", Make("Description"), typeof(Animator));
        for (int i = 0; i < 4; i++) Make("Item" + i, description);
        var stars = Make("Stars", description);
        for (int i = 0; i < 3; i++) Make("Star" + i, stars, typeof(SpriteRenderer));
        descArrows = Make("DescriptionArrows", description);
        puppets = Make("PuppetParent", description);
        // The description starts hidden, so a test can tell whether a tap opened it.
        description.transform.parent.gameObject.SetActive(false);
        // Buttons 0 to 14 go under Common and buttons 15 to 20 under Legendary.
        for (int i = 0; i < 21; i++) AlbumButton(i);
        for (int i = 0; i < 2; i++)
        {
            // Index 0 is the left arrow and index 1 the right one, through leftRight = (i == 1);
            // the same holds for the description arrows.
            var arrow = Button("AlbumArrow" + i, arrows, typeof(SpriteRenderer), typeof(ArrowsFishCollection)).GetComponent<ArrowsFishCollection>();
            (arrow.leftRight, arrow.comunFishesButtons, arrow.legendaryfishesButtons, arrow.circlePages, arrow.counterText) = (i == 1, commons, legends, dots, counter);
            (arrow.pixelPerfect, arrow.blackWhite) = (pixelPerfect, blackWhite);
            var step = Button("DescriptionArrow" + i, descArrows, typeof(SpriteRenderer), typeof(ArrowsFishDescription)).GetComponent<ArrowsFishDescription>();
            (step.leftRight, step.puppetFishParent, step.commonFishesButtons, step.legendaryFishesButtons, step.stars) = (i == 1, puppets, commons, legends, stars);
            (step.typeFishImage, step.nameFish, step.descriptionFish, step.poings, step.climateSprites) = (Add<SpriteRenderer>("ClimateIcon"), Add<EasyFontTextMesh>("Name"), Add<EasyFontTextMesh>("Text"), new Animator[0], climateSprites);
        }
        (inventory.fishCollectionBanner, inventory.arrowsFishCollection, inventory.touchParticles, inventory.aquariumScroll) = (collection, arrows, touchParticles, scroll);
        (inventory.fadeFishCollection, inventory.aquiariumFishesParent) = (Add<Animator>("FadeCollection"), logic.aquariumFishes);
        home.fishCollectionBanner = collection;
        // The aquarium and its background start inactive so that the menu is the first screen.
        aquarium.SetActive(false);
        bgAquarium.SetActive(false);
        // Caught: fish 2 at size 2, 17 at size 3, 47 at size 1 and legendary 76.
        EncryptedPlayerPrefs.SetString("FishNumbers", "002" + new string('0', 14) + "3" + new string('0', 29) + "1" + new string('0', 27) + "010000");
    }

    /// <summary>
    /// Builds one album button with Frame as child 0 (its material shows caught or not) and Puppets
    /// as child 1, holding one puppet per page: five for common buttons, one for legendary. Item2
    /// to Item7 become children 2 to 7, whose alphas tests read.
    /// </summary>
    void AlbumButton(int i)
    {
        bool legendary = i >= 15;
        var button = Make("Button" + i, legendary ? legends : commons, typeof(Animator), typeof(BoxCollider2D), typeof(AudioFromAnim), typeof(AudioSource));
        Make("Frame", button, typeof(SpriteRenderer));
        var holder = Make("Puppets", button);
        for (int page = 0; page < (legendary ? 1 : 5); page++) Make("Part", Make("Puppet" + page, holder, typeof(Animator)), typeof(SpriteRenderer));
        for (int child = 2; child < 8; child++) Make("Item" + child, button, typeof(SpriteRenderer));
        var fish = button.AddComponent<FishButton>();
        (fish.fishDescriptionBanner, fish.fishCollectorBanner, fish.arrowsFishDescription, fish.puppetFishParent) = (description, collection, descArrows, puppets);
        (fish.typeFishImage, fish.nameFish, fish.descriptionFish, fish.fadeFishDescription, fish.climateSprites) = (Add<SpriteRenderer>("ClimateIcon"), Add<EasyFontTextMesh>("Name"), Add<EasyFontTextMesh>("Text"), Add<Animator>("Fade"), climateSprites);
        // Legendary buttons start at fishNumber 75 (button 15 + 60); common buttons start with
        // their own index, which is page 0.
        fish.fishNumber = legendary ? i + 60 : i;
        // Each button lists one fish per page, with fishID = i + 15 * page and climateNumber =
        // page + 1; for example, button 2 holds fish 2, 17, 32, 47 and 62 with climates 1 to 5.
        for (int page = 0; page < 5; page++) fish.fishes.Add(new Fishes { fishID = i + 15 * page, climateNumber = page + 1 });
    }

    FishButton Common(int i) => commons.transform.GetChild(i).GetComponent<FishButton>();
    GameObject AlbumArrow(int i) => arrows.transform.GetChild(i).gameObject;
    ArrowsFishDescription Step(int i) => descArrows.transform.GetChild(i).GetComponent<ArrowsFishDescription>();
    static float Alpha(Transform t) => t.GetComponent<SpriteRenderer>().color.a;
    /// <summary>
    /// An arrow counts as shown only when both its renderer and its collider are enabled.
    /// </summary>
    static bool Shown(GameObject arrow) => arrow.GetComponent<SpriteRenderer>().enabled && arrow.GetComponent<BoxCollider2D>().enabled;
    /// <summary>
    /// Alphas of the three Star renderers under description child 4; 1 is a full star.
    /// </summary>
    float[] Stars => Enumerable.Range(0, 3).Select(i => Alpha(description.transform.GetChild(4).GetChild(i))).ToArray();

    /// <summary>
    /// Enables the inventory collider before tapping it, then waits 0.35 s for the album to open.
    /// </summary>
    void OpenAlbum()
    {
        aquarium.SetActive(true);
        inventory.GetComponent<Collider2D>().enabled = true;
        Host.Tap(inventory.gameObject);
        Host.Run(0.35f);
    }

    void OpenDescription(int button)
    {
        Host.Tap(Common(button).gameObject);
        Host.Run(0.35f);
    }

    [Fact]
    public void CollectorOpensTheAquariumWithTheCaughtFishAndClearsTheNewFishBadge()
    {
        // A pending new-fish flag must make the collector's badge, child 0, visible after Start.
        EncryptedPlayerPrefs.SetInt("NewFish", 1);
        Start();
        Assert.True(collector.transform.GetChild(0).gameObject.activeSelf);
        var ambience = Camera.main.GetComponents<AudioSource>();
        ambience[0].Play();
        Host.Tap(collector.gameObject);
        // The tap must stop the first camera AudioSource and disable the collector before any time
        // passes.
        Assert.False(ambience[0].isPlaying || Tappable(collector));
        Assert.True(Camera.main.transform.GetChild(0).GetComponent<AudioLowPassFilter>().enabled);
        Assert.Same(collector.coinTarget, collector.coinParticles.Target);
        // Only fish with a nonzero record entry are active: indexes 2, 17, 47 and 76.
        Assert.Equal(new[] { 2, 17, 47, 76 }, Enumerable.Range(0, 81).Where(i => logic.aquariumFishes.GetChild(i).gameObject.activeSelf));
        // 0.75 s is waited so that the screen swap has finished before the checks.
        Host.Run(0.75f);
        Assert.False(menu.activeSelf || bgMenu.activeSelf);
        Assert.True(aquarium.activeSelf && bgAquarium.activeSelf && Tappable(bgAquarium) && Tappable(home) && Tappable(inventory));
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("NewFish"));
    }

    [Fact]
    public void HomeReturnsToTheMenuByTapOrByEscapeButNotWhileTheCollectionIsOpen()
    {
        Start();
        // Both ways out run in turn on the same scene, with the menu and aquarium reset before
        // each.
        foreach (var leave in new System.Action[] { () => Host.Tap(home.gameObject), () => Host.Key(KeyCode.Escape) })
        {
            menu.SetActive(false);
            aquarium.SetActive(true);
            home.GetComponent<Collider2D>().enabled = true;
            leave();
            Host.Run(0.75f);
            Assert.False(aquarium.activeSelf || bgAquarium.activeSelf);
            Assert.True(menu.activeSelf && bgMenu.activeSelf && Tappable(collector));
            // Leaving must point the coin particles at the fourth store counter.
            Assert.Same(home.storeCount.transform.GetChild(3), home.coinParticles.Target);
        }
        // With the album open, Escape must leave the aquarium active.
        OpenAlbum();
        menu.SetActive(false);
        Host.Key(KeyCode.Escape);
        Host.Run(0.75f);
        Assert.True(aquarium.activeSelf);
    }

    [Fact]
    public void InventoryOpensTheAlbumOnPage0WithCaughtFishInColourAndTheOthersBlack()
    {
        Start();
        OpenAlbum();
        // While the album is open, scrolling, touch particles and aquarium fish colliders must be
        // off.
        Assert.False(home.aquariumScroll.enabled || touchParticles.activeSelf || logic.aquariumFishes.GetChild(2).GetComponent<Collider2D>().enabled);
        Assert.True(collection.transform.parent.gameObject.activeSelf);
        Assert.False(Tappable(inventory) || Tappable(home));
        // 4 caught fish out of 81.
        Assert.Equal("4/81", collection.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Text);
        Assert.False(Shown(AlbumArrow(0)));
        Assert.True(Shown(AlbumArrow(1)));
        var caught = Common(2).transform;
        Assert.Same(pixelPerfect, caught.GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial);
        // Fish 2, caught at size 2, shows two full items and one faded to 0.3.
        Assert.Equal(new[] { 1f, 1f, 0.3f }, new[] { Alpha(caught.GetChild(2)), Alpha(caught.GetChild(3)), Alpha(caught.GetChild(4)) });
        Assert.Same(blackWhite, Common(0).transform.GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial);
        // An uncaught fish gets the blackWhite frame, and its puppet part is black.
        Assert.Equal(Color.black, Common(0).transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().color);
        Assert.Equal(1f, Alpha(dots.transform.GetChild(0)));
    }

    [Fact]
    public void AlbumPagesStopAt0And5WithTheLegendaryPageLast()
    {
        Start();
        OpenAlbum();
        // Each right tap raises pagesSection by one; the new page's dot goes to alpha 1 and the
        // previous one to 0.2.
        for (int page = 1; page <= 5; page++)
        {
            Host.Tap(AlbumArrow(1));
            Assert.Equal(page, ArrowsFishCollection.pagesSection);
            Assert.Equal(1f, Alpha(dots.transform.GetChild(page)));
            Assert.Equal(0.2f, Alpha(dots.transform.GetChild(page - 1)));
        }
        // At page 5 the right arrow stops responding, and commons hide in favour of legends.
        Assert.False(Tappable(AlbumArrow(1)) || commons.activeSelf);
        Assert.True(legends.activeSelf && Shown(AlbumArrow(0)));
        // Legend child 1 is fishNumber 76, which is caught, so it is coloured; child 0 is 75,
        // which is not caught.
        Assert.Same(pixelPerfect, legends.transform.GetChild(1).GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial);
        Assert.Same(blackWhite, legends.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial);
        Host.Tap(AlbumArrow(0));
        // Back on page 4, button 2 shows fish 62 (2 + 15 × 4) and its fifth puppet.
        Assert.Equal(62, Common(2).fishNumber);
        Assert.True(commons.activeSelf && Common(2).transform.GetChild(1).GetChild(4).gameObject.activeSelf);
        // Four more left taps reach page 0, where the left arrow cannot be tapped.
        for (int page = 3; page >= 0; page--) Host.Tap(AlbumArrow(0));
        Assert.Equal(0, ArrowsFishCollection.pagesSection);
        Assert.False(Tappable(AlbumArrow(0)));
    }

    [Fact]
    public void ACaughtFishOpensItsDescriptionAndAnUncaughtOneNothing()
    {
        Start();
        OpenAlbum();
        // Fish 0 is not caught, so tapping it must leave the description closed.
        Host.Tap(Common(0).gameObject);
        Host.Run(0.35f);
        Assert.False(description.transform.parent.gameObject.activeSelf);

        OpenDescription(2);
        Assert.True(description.transform.parent.gameObject.activeSelf);
        Assert.Equal("FishName2", Common(2).nameFish.Text);
        Assert.Same(climateSprites[0], Common(2).typeFishImage.sprite);
        // Fish 2 was caught at size 2, so two of the three stars are full.
        Assert.Equal(new[] { 1f, 1f, 0.3f }, Stars);
        Assert.Equal("Puppet0", puppets.transform.GetChild(0).name);
        // The page-0 puppet is moved under the description's puppet parent and shown at 1.5 times
        // its size.
        Assert.Equal(new Vector3(1.5f, 1.5f, 1f), puppets.transform.GetChild(0).localScale);
        Assert.False(Shown(Step(0).gameObject));
        Assert.True(Shown(Step(1).gameObject));
    }

    [Fact]
    public void DescriptionArrowsSkipUncaughtFishAndHideAtTheFirstAndLastCaught()
    {
        Start();
        OpenAlbum();
        OpenDescription(2);
        // Each row gives the next caught fish, its caught size as a count of full stars, and its
        // climate sprite index; for example, fish 17 is button 2 on page 1, so its climateNumber
        // is 2 and its index is 1.
        foreach (var (fish, stars, climate) in new[] { (17, 3, 1), (47, 1, 3), (76, 1, 0) })
        {
            Host.Tap(Step(1).gameObject);
            Assert.Equal(fish, ArrowsFishDescription.currentFish);
            Assert.Equal("FishName" + fish, Step(1).nameFish.Text);
            Assert.Equal(stars, Stars.Count(a => a == 1f));
            Assert.Same(climateSprites[climate], Step(1).typeFishImage.sprite);
            // Only one puppet stays under the description's parent as the fish change.
            Assert.Equal(1, puppets.transform.childCount);
        }
        // Stepping to legendary 76 moved the album to page 5, and the right arrow hides at the
        // last caught fish.
        Assert.Equal(5, ArrowsFishCollection.pagesSection);
        Assert.False(Shown(Step(1).gameObject));
        // The puppets lent out earlier are back, so button 2 again holds five, and the page-3 one
        // is inactive.
        Assert.Equal(5, Common(2).transform.GetChild(1).childCount);
        Assert.False(Common(2).transform.GetChild(1).GetChild(3).gameObject.activeSelf);
        // Three left taps go back through 47 and 17 to 2.
        foreach (var fish in new[] { 47, 17, 2 }) Host.Tap(Step(0).gameObject);
        Assert.Equal(2, ArrowsFishDescription.currentFish);
        Assert.False(Shown(Step(0).gameObject));
        Assert.True(Shown(Step(1).gameObject));
        Assert.Equal(0, ArrowsFishCollection.pagesSection);
        // Every album sprite's sorting order must end back at 0.
        Assert.All(commons.GetComponentsInChildren<SpriteRenderer>(true).Concat(legends.GetComponentsInChildren<SpriteRenderer>(true)), s => Assert.Equal(0, s.sortingOrder));
    }

    [Fact]
    public void ASingleCaughtFishShowsNoArrows()
    {
        // Only fish 2 is caught, and the record is still 81 characters long.
        EncryptedPlayerPrefs.SetString("FishNumbers", "002" + new string('0', 78));
        Start();
        OpenAlbum();
        OpenDescription(2);
        Assert.False(Shown(Step(0).gameObject) || Shown(Step(1).gameObject));
    }
}
