using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static DressupForDateTests;

/// <summary>
/// The Engine collection, shared with the ad-lock tests, keeps xUnit from running these classes in
/// parallel, since they share the static engine object list and the game's static instances.
/// </summary>
[Collection("Engine")]
public class CafeteriaTests
{
    /// <summary>
    /// One drop point at (0, 300) serves the menu card, cupcake, salad and pizza; the brush uses
    /// the dirt patches, and the salad ingredients have a bowl of their own.
    /// </summary>
    static readonly Vector3 Table = new Vector3(0, 300, 0);

    /// <summary>
    /// myCollider is the object the item is dropped on; items start disabled unless on is true,
    /// which only the brush and the salad ingredients pass.
    /// </summary>
    static CafeteriaItems Food(GameObject go, string name, GameObject target, bool on = false)
    {
        CafeteriaItems item = Item<CafeteriaItems>(go, name);
        item.myCollider = target;
        item.enabled = on; // the scene keeps the later steps' items off
        return item;
    }

    static void Tool(GameObject go, string name, GameObject target)
    {
        CakeMakingController tool = Item<CakeMakingController>(go, name);
        tool.itemDropBase = tool.itemToRub = target;
    }

    /// <summary>The cafeteria level as the map opens it, its draggables on the grid.</summary>
    static CafeteriaScene Cafe()
    {
        MenuManager menus = Scene.Boot();
        Scene.Prefab<CafeteriaScene>(menus, GameManager.GameState.CafeScene);
        Engine.Step();
        menus.PushMenu(GameManager.GameState.CafeScene);
        var c = UnityEngine.Object.FindObjectOfType<CafeteriaScene>();
        c.startPopupText = "Hi"; // set in the inspector
        Only(c, c.mainGrid, c.tray, c.popupTextLabel.gameObject, c.mainGridItems[0].gameObject,
            c.mainGridItems[1].gameObject, c.cupCakeDragable, c.saladDragable, c.pizzaDragable);
        c.pizzaBar.AddComponent<TransitionMove>();
        GameObject table = Spot("Table", Table.x, Table.y);
        GameObject[] dirt = new[] { 100, 200, 300, 400 }.Select(x => Spot("Dirt", x, 0)).ToArray();
        foreach (GameObject patch in dirt) patch.AddComponent<TransitionAlpha>();
        // Only the brush starts enabled, aimed at the first patch, though the test later drags it
        // over all four.
        Food(c.mainGridItems[0].gameObject, "Brush", dirt[0], true);
        Food(c.mainGridItems[1].gameObject, "MenuCard", table);
        Food(c.cupCakeDragable, "Cupcake", table);
        Food(c.saladDragable, "Salad", table);
        Food(c.pizzaDragable, "pizza", table);
        return c;
    }

    [Fact]
    public void CafeteriaRunsFromThePopupToLevelComplete()
    {
        CafeteriaScene c = Cafe();
        SoundManager sound = SoundManager.Instance;
        Engine.Run(2.1f);
        Assert.Equal("Hi", c.popupTextLabel.GetComponent<Text>().text);
        Assert.Equal(0.3f, sound.BGM.volume);
        Assert.Equal("Cafe Scene", GameManager.Instance.googleAnalytic.lastScreen);
        c.StartPopupCrossBtnCallBack();
        Assert.Equal(0.9f, sound.BGM.volume);
        Engine.Run(0.6f);
        Assert.True(c.firstAnimation.activeSelf);
        // The timings count from the popup's close: 0.6 s to the first animation, 7 s more to its
        // second background and scene 4, and 25 s more to the cafe panel with cue 0.
        Engine.Run(7);
        Assert.Same(c.firstAnimationBg2, c.firstAnimationBg1.GetComponent<Image>().sprite);
        Assert.True(c.animatinScene4.activeSelf);
        Assert.False(c.firstAnimation.activeSelf);
        Engine.Run(25);
        Assert.True(c.cafePanel.activeSelf && c.cuesForCafe[0].activeSelf);
        Assert.False(c.animatinScene4.activeSelf);

        // A patch is counted once: its collider goes off.
        foreach (int x in new[] { 100, 100, 200, 300, 400 })
        {
            Engine.Step();
            Engine.Drag(c.mainGridItems[0].gameObject, new Vector3(x, 0, 0));
        }
        // Five drags over four patches: the repeat at x = 100 adds nothing, so dirtCounter is 4.
        // The brush is then off along with its target's BoxCollider2D, and the menu card is on
        // with cue 1.
        Assert.Equal(4, c.dirtCounter);
        Assert.False(c.mainGridItems[0].enabled || c.mainGridItems[0].myCollider.GetComponent<BoxCollider2D>().enabled);
        Assert.True(c.mainGridItems[1].enabled && c.cuesForCafe[1].activeSelf);

        Engine.Step();
        Engine.Drag(c.mainGridItems[1].gameObject, Table);
        Assert.True(c.menuCardDecorationPanel.activeSelf);
        // Handler i belongs to sub-menu i opened by CardSubBarIn(i), in the order background,
        // pattern, banner, sticker; each is given option 1.
        Action<int>[] kinds = { c.OnMenuBGClick, c.OnMenuPatternClick, c.OnMenuBannerClick, c.OnMenuStickerClick };
        for (int i = 0; i < 4; i++)
        {
            Assert.False(c.cardDecorationComplete.activeSelf);
            c.CardSubBarIn(i);
            Assert.True(c.cardDecorationSubMenu[i].activeSelf);
            Assert.False(c.cardMainGrid.activeSelf);
            kinds[i](1);
            c.OnCardSubBarCompleteButton();
            Assert.False(c.cardDecorationSubMenu[i].activeSelf);
        }
        Assert.True(c.cardDecorationComplete.activeSelf);
        Assert.Same(c.menuStickerSprite[1], c.menuSticker.sprite);
        Assert.Same(c.menuBGSprite[1], c.menuBoardBG.sprite);
        c.CardDecorationComplete();
        Assert.False(c.menuCardDecorationPanel.activeSelf);
        Assert.True(c.cuesForCafe[2].activeSelf);

        Engine.Step();
        Engine.Drag(c.cupCakeDragable, Table);
        Assert.True(c.pancakeMixingPanel.activeSelf);
        // The cupcake's last step (mixing, oven and decoration have their own tests).
        Scene.Make<CakeBakeDecoration>("Decoration", typeof(TransitionMove)).LevelComplete();

        Engine.Step();
        Engine.Drag(c.saladDragable, Table);
        Assert.True(c.saladMakerPanel.activeSelf);
        GameObject bowl = Spot("Bowl", 300, 300);
        CafeteriaItems[] food = new[] { "Lettuce", "Tomato", "Onion", "Cucumber", "Olives" }
            .Select(name => Food(new GameObject(), name, bowl, true)).ToArray();
        // bowls[i] is the filled-bowl view for food[i], so each drop must light exactly its own
        // entry, and the complete button waits for the fifth.
        GameObject[] bowls = { c.lettuce_Bowl, c.tomato_Bowl, c.onion_Bowl, c.cucumber_Bowl, c.olive_Bowl };
        Engine.Step();
        for (int i = 0; i < 5; i++)
        {
            Assert.False(c.saladCompleteButton.activeSelf);
            Engine.Drag(food[i].gameObject, bowl.transform.position);
            Assert.True(bowls[i].activeSelf);
        }
        Assert.True(c.saladCompleteButton.activeSelf);
        c.OnSaladButtonClicked();
        Assert.True(c.saladBowlReady.activeSelf && c.cuesForCafe[4].activeSelf);

        Engine.Step();
        Engine.Drag(c.pizzaDragable, Table);
        Assert.True(c.pizzaInPlate.activeSelf);
        Assert.False(c.pizzaDragable.activeSelf || c.mainGrid.activeSelf);
        c.onPizzaClick(2);
        Assert.Same(c.pizzaSprites[2], c.pizzaInPlate.GetComponent<Image>().sprite);
        c.PizzaComplete();
        Assert.True(c.levelCompleteButton.activeSelf);
        c.LevelComplete();

        // Saved stats are strings: finishing the cafeteria stores "False" for level 4's lock, and
        // the game moves to the congratulations popup.
        Assert.Equal("False", GameManager.Instance.gameStats.IsLevel4locked);
        Assert.Equal(GameManager.GameState.CongratulationsPopup, GameManager.Instance.currentState);
    }

    [Fact]
    public void MixingFillsTheBowlLightsTheBoardAndTheMixerOpensBaking()
    {
        CafeteriaScene c = Cafe();
        // names[i], items[i] and inBowl[i] describe one ingredient. The seventh is the mixer tool,
        // whose inBowl entry is the milk bottle, hidden here and shown only while the milk pours.
        Mixer m = Scene.Make<Mixer>("Mixer");
        GameObject bowl = Spot("MixingBowl", 0, -300);
        string[] names = { "butter Dragable", "Choclate Dragable", "Egg Dragable", "powder Dragable", "milk", "sugar Dragable", "mixer tool" };
        GameObject[] items = { m.butterDragable, m.choclateDragable, m.eggDragable, m.powderDragable, m.milkBottleDragable, m.sugarDragable, m.mixerTool };
        GameObject[] inBowl = { m.butterInBowl, m.choclateInBowl, m.eggInBowl, m.powderInBowl, m.milkInBowl, m.sugarInbowl, m.milkBottle };
        for (int i = 0; i < 7; i++)
        {
            Tool(items[i], names[i], bowl);
            inBowl[i].SetActive(false);
        }
        // One mark per board button, placed under it at (0, 900) and hidden, so the test can see
        // which button lights after each drop.
        GameObject[] marks = m.buttons.Select(b => Spot("Mark", 0, 900)).ToArray();
        for (int i = 0; i < marks.Length; i++)
        {
            marks[i].transform.SetParent(m.buttons[i].transform);
            marks[i].SetActive(false);
        }
        m.cakeMixer.AddComponent<Animator>();
        Engine.Step();
        Assert.False(m.mixerTool.activeSelf || m.choclateDragable.activeSelf || m.eggDragable.activeSelf);
        // The scene brings the chocolate and the egg out (nothing in the scripts does).
        m.choclateDragable.SetActive(true);
        m.eggDragable.SetActive(true);

        for (int i = 0; i < 6; i++)
        {
            Engine.Step();
            Engine.Drag(items[i], bowl.transform.position);
            Assert.False(items[i].activeSelf);
            if (i == 4) Assert.True(m.milkBottle.activeSelf);
            if (i == 4) Assert.Same(SoundManager.Instance.pouring, SoundManager.Instance.oneshot.lastOneShot);
            // Milk (i = 4) shows its bottle, plays the pouring sound and needs 3 s to land in the
            // bowl; the other ingredients need 0.5 s.
            Engine.Run(i == 4 ? 3 : 0.5f);
            Assert.True(inBowl[i].activeSelf);
            // buttonNumber climbs one per drop but stops at 5: drops 1 to 6 give 1, 2, 3, 4, 5, 5,
            // and the mark at that index must be lit.
            Assert.Equal(Math.Min(i + 1, 5), m.buttonNumber);
            Assert.True(marks[m.buttonNumber].activeSelf);
        }
        Assert.False(m.milkBottle.activeSelf);
        Assert.True(m.mixerTool.activeSelf);
        Assert.False(m.cakeMixer.activeSelf || m.nextButton.activeSelf);

        Engine.Step();
        Engine.Drag(m.mixerTool, bowl.transform.position);
        Assert.True(m.cakeMixer.activeSelf && m.nextButton.activeSelf);
        m.NextScene();

        Assert.False(m.gameObject.activeSelf);
        Assert.True(c.pancakeBakingPanel.activeSelf);
    }

    [Fact]
    public void OvenHeatsTakesTheTrayBakesThenOpensThePouring()
    {
        CafeteriaScene c = Cafe();
        Scene.Make<Mixer>("Mixer").buttonNumber = 5; // the mixing step has lit the whole board
        GameObject go = Scene.Prefab("Oven");
        Oven o = Scene.Fill(go.AddComponent<Oven>());
        TransitionMove smily = o.smily.AddComponent<TransitionMove>();
        // The smiley's begin and end are set both on its TransitionMove and on the transforms, at
        // x = -100 and 100, so the test can tell whether it moved.
        smily.begin = o.smily.transform.localPosition = new Vector3(-100, 0, 0);
        smily.end = o.smilyEndPosition.transform.localPosition = new Vector3(100, 0, 0);
        o.simpleOvenInside.transform.localPosition = new Vector3(0, -200, 0);
        o.simpleOvenInside.AddComponent<BoxCollider2D>();
        Tool(o.tray, "tray", o.simpleOvenInside);
        o.cakeInsideOven[0].SetActive(false);
        // Activation comes after all the wiring: had the object been active, AddComponent would
        // have sent Awake at once, before the fields above were set.
        go.SetActive(true);
        Engine.Step();

        o.OnButton();
        Assert.True(o.offButton.activeSelf);
        Assert.False(o.onButton.activeSelf || o.handIndicatorOvenOn.activeSelf);
        o.CloseDoorClick(); // the door stays shut while the oven heats
        Assert.False(o.openDoor.activeSelf);
        // After 1.1 s of heating, the inside shows the hot sprite, the smiley is still at its
        // begin, and the on button and the open-door hint are back.
        Engine.Run(1.1f);
        Assert.Same(o.hotOvenInside, o.simpleOvenInside.GetComponent<Image>().sprite);
        Assert.Equal(smily.begin, o.smily.transform.localPosition);
        Assert.True(o.onButton.activeSelf && o.handIndicatorOpenDoor.activeSelf);
        o.CloseDoorClick();
        Assert.True(o.openDoor.activeSelf);
        Assert.False(o.closeDoor.activeSelf);

        Engine.Step();
        Engine.Drag(o.tray, o.simpleOvenInside.transform.position);
        Assert.True(o.cakeInsideOven[0].activeSelf && o.handIndicatorCloseDoor.activeSelf);
        Assert.False(o.tray.activeSelf);
        o.OpenDoorClick();
        Assert.True(o.closeDoor.activeSelf);
        Assert.False(o.openDoor.activeSelf);

        // The second press bakes: the smiley has no sprite at 0.2 s and the happy one by 0.5 s,
        // and Next appears between 0.5 s and 1.1 s.
        o.OnButton();
        Engine.Run(0.2f);
        Assert.Null(o.smily.GetComponent<Image>().sprite);
        Engine.Run(0.3f);
        Assert.Same(o.happy, o.smily.GetComponent<Image>().sprite);
        Assert.False(o.nextButton.activeSelf);
        Engine.Run(0.6f);
        Assert.True(o.nextButton.activeSelf);
        o.NextButton();

        Assert.False(go.activeSelf);
        Assert.True(c.pancakePouringPanel.activeSelf);
    }

    [Fact]
    public void EachDecorationSetsItsSpriteAndTheFinishedCakeGoesOnThePlate()
    {
        CafeteriaScene c = Cafe();
        var d = Scene.Make<CakeBakeDecoration>("Decoration", typeof(TransitionMove), typeof(TransitionScale));
        d.levelCompleteButton.SetActive(false);
        Engine.Step();
        // Index i ties together side bar i, its pick handler, the part it shows and that part's
        // sprite set; option 3 is picked for each.
        Action<int>[] pick = { d.OnCupClicked, d.OnFlavourClicked, d.OnCreamClicked, d.OnDecorationClicked, d.OnFruitClicked };
        GameObject[] parts = { d.cup, d.flavour, d.cream, d.decoration, d.fruit };
        Sprite[][] sprites = { d.cupSprite, d.flavourSprite, d.creamSprite, d.decorationSprite, d.fruitSprite };
        for (int i = 0; i < 5; i++)
        {
            d.SideBarIn(i);
            // FindIndex returns the first active bar, so getting i means bar i is open and no
            // earlier bar is still open.
            Assert.Equal(i, Array.FindIndex(d.sideBars, bar => bar.activeSelf));
            pick[i](3);
            Assert.True(parts[i].activeSelf);
            Assert.Same(sprites[i][3], parts[i].GetComponent<Image>().sprite);
            d.CompleteItem(i);
            // The level-complete button appears only once the fifth part is completed (i = 4).
            Assert.Equal(i == 4, d.levelCompleteButton.activeSelf);
        }
        Assert.Same(d.cupBackSprite[3], d.cakeBack.GetComponent<Image>().sprite);

        d.LevelComplete();

        // Level complete moves the finished cake under cupCakeParent at (-18, -195, 0), hides the
        // tray and enables the salad with cue 3.
        Assert.Same(c.cupCakeParent, c.cakeONPlate.transform.parent);
        Assert.Equal(new Vector3(-18, -195, 0), c.cakeONPlate.transform.localPosition);
        Assert.False(c.tray.activeSelf);
        Assert.True(c.saladDragable.GetComponent<CafeteriaItems>().enabled && c.cuesForCafe[3].activeSelf);
    }
}
