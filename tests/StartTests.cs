/*
 * Builds a minimal title scene by hand and checks what Start does with saved catch data. The scene
 * has four fish definitions, a hidden GameLogic object, a hidden background and menu, and a title
 * tank with three hidden fish slots, each holding a body with three sprite parts. These are wired
 * into a FishBuild before Start runs. The test then checks which slots are shown and the parts,
 * positions, sorting, flip and scale of each shown fish, and that music is on and playing. Finally
 * it steps time to confirm the fade begins and the title gives way to the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void TitleScreenShowsCaughtFishThenGivesWayToTheMainMenu()
    {
        var fishes = new List<Fishes>();
        // Each fish has only two part names and two sprites, so the third renderer on every body
        // is left over and is expected to end up named extraPart0.
        for (int id = 0; id < 4; id++)
            fishes.Add(new Fishes
            {
                fishID = id, climateNumber = 1, partName = new[] { "Body" + id, "FinRight" }, isMirrored = true,
                assetsPositions = new[] { new Vector3(id, 0), new Vector3(0, id) }, sprites = new[] { new Sprite(), new Sprite() }, sortLayer = new[] { 1, 2 },
            });
        MainCamera();
        var logic = Make("GameLogic");
        // GameLogic starts inactive so the final check shows that it is switched on only together
        // with the menu.
        logic.SetActive(false);
        var gameLogic = logic.AddComponent<GameLogic>();
        gameLogic.fishes = fishes;
        var background = Make("Background");
        var menu = Make("MainMenu");
        background.SetActive(false);
        menu.SetActive(false);
        var title = Make("Title");
        var tank = Make("Tank", Make("TitleTank", title), typeof(AudioSource));
        var bodies = new List<GameObject>();
        for (int slot = 0; slot < 3; slot++)
        {
            var body = Make("Body", Make("Fish", Make("Slot" + slot, tank), typeof(Animator)), typeof(Animator));
            for (int part = 0; part < 3; part++) Make("Part", body, typeof(SpriteRenderer));
            // Slots start hidden, so an active slot afterwards proves that Start chose it.
            body.transform.parent.parent.gameObject.SetActive(false);
            bodies.Add(body);
        }
        var build = tank.AddComponent<FishBuild>();
        build.fade = Add<Animator>("Fade");
        build.gameLogic = gameLogic;
        build.backGround = background;
        build.mainMenu = menu;
        // Fish 1 caught at size 1 and fish 3 at size 3; the legendary digits are not read.
        EncryptedPlayerPrefs.SetString("FishNumbers", "0103" + new string('0', 71) + "300000");

        Start();

        Assert.True(bodies[0].transform.parent.parent.gameObject.activeSelf);
        Assert.True(bodies[1].transform.parent.parent.gameObject.activeSelf);
        Assert.False(bodies[2].transform.parent.parent.gameObject.activeSelf);
        var shown = new List<(float scale, string name)>();
        for (int slot = 0; slot < 2; slot++)
        {
            var parts = bodies[slot].transform;
            shown.Add((parts.parent.localScale.x, parts.GetChild(0).name));
            // Which fish lands in which slot is not fixed, so the fish id is read back from the
            // first part's name.
            int id = parts.GetChild(0).name == "Body1" ? 1 : 3;
            Assert.Equal(new Vector3(id, 0), parts.GetChild(0).localPosition);
            // The expected order is sortLayer 1 plus 5 plus 4 per slot, so slot 0 expects 6 and
            // slot 1 expects 10.
            Assert.Equal(1 + 5 + 4 * slot, parts.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder);
            Assert.True(parts.GetChild(1).GetComponent<SpriteRenderer>().flipX);
            Assert.Equal("extraPart0", parts.GetChild(2).name);
        }
        // Sorting the pairs makes the scale check independent of the slot order.
        shown.Sort();
        Assert.Equal(new List<(float, string)> { (0.5f, "Body1"), (0.8f, "Body3") }, shown);
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.True(tank.GetComponent<AudioSource>().isPlaying);

        // At four seconds the title is still shown but the fade has been requested; 0.3 seconds
        // more completes the swap to the menu.
        Host.Run(4f);
        Assert.True(title.activeSelf);
        Assert.True(build.fade.GetBool("Fade"));
        Host.Run(0.3f);
        Assert.False(title.activeSelf);
        Assert.True(background.activeSelf && menu.activeSelf && logic.activeSelf);
        Assert.False(build.fade.GetBool("Fade"));
    }
}
