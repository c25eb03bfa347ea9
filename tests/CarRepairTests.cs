/*
 * Plays the whole car-repair level in order (dirt, tyre, bulb, wire, scratches) on the engine's
 * simulated frames and drags, ending with level 2 unlocked. Finishing each stage enables or
 * reveals the next stage's tool. The test therefore wires that tool into the level before the drag
 * that should unlock it. Helpers build drop targets, draggable tools with the collider and body a
 * drag needs, and image children that a popup animates. The constructor boots a fresh scene, and
 * xUnit creates a new instance for each test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using A = CarRepairItem.ActionOnItem;

[Collection("Engine")]
public class CarRepairTests
{
    CarRepair level;
    /// <summary>
    /// The fallback drop target at x 0, used by tools made without a target of their own.
    /// </summary>
    readonly GameObject spot;

    /// <summary>
    /// Drop targets sit at y 300 with a box collider that a dragged tool's collider can meet. The x
    /// argument spreads several targets apart.
    /// </summary>
    static GameObject Target(string name, float x)
    {
        var go = new GameObject(name);
        go.AddComponent<BoxCollider2D>();
        go.transform.position = new Vector3(x, 300, 0);
        return go;
    }

    // A tool of the side bar or a popup, away from its target, with the collider and body it drags with.
    CarRepairItem Tool(string name, GameObject target, bool on = false, A action = A.SimpleDragDrop)
    {
        var item = Scene.Make<CarRepairItem>(name);
        item.actionOnItem = action;
        // One object serves as both drop base and rub target, so the same helper covers drag-drop
        // and rubbing actions.
        item.itemDropBase = item.itemToRub = target ?? spot;
        item.enabled = on;
        item.gameObject.AddComponent<Image>();
        item.gameObject.AddComponent<BoxCollider2D>();
        item.gameObject.AddComponent<Rigidbody2D>();
        // Placed at x 1000, clear of every target, so only a drag can bring it onto one.
        item.transform.position = new Vector3(1000, 0, 0);
        // Lets the item's Start run before any drag.
        Engine.Step();
        return item;
    }

    /// <summary>
    /// Each kid carries an Image and a TransitionMove, as the popups' children do.
    /// </summary>
    static void Kids(GameObject parent, int count)
    {
        for (int i = 0; i < count; i++)
        {
            var kid = new GameObject("kid");
            kid.AddComponent<Image>();
            kid.AddComponent<TransitionMove>();
            kid.transform.SetParent(parent.transform);
        }
    }

    public CarRepairTests()
    {
        Scene.Boot();
        // Adds the transition components and the Animator that the level is built with.
        level = Scene.Make<CarRepair>("CarRepair", typeof(TransitionMove), typeof(TransitionScale), typeof(TransitionRotate), typeof(Animator));
        level.blackScreen.AddComponent<TransitionAlpha>();
        spot = Target("spot", 0);
    }

    [Fact]
    public void TheWholeLevelUnlocksLevel2()
    {
        // Intro popup
        level.startPopupText = "Fix it";
        Engine.Run(3);
        Assert.Equal("Fix it", level.popupTextLabel.GetComponent<Text>().text);
        Assert.Equal(SoundManager.Instance.scene1StartVoiceOver, SoundManager.Instance.oneshot.lastOneShot);
        level.StartPopupCrossBtnCallBack();
        Engine.Run(7);
        Assert.False(level.scene1Animation.activeSelf);

        // Dirt: the brush rubs it off and unlocks the screw tool
        level.dirtOnCar.gameObject.AddComponent<BoxCollider2D>();
        CarRepairItem brush = Tool("Brush", level.dirtOnCar.gameObject, true, A.DragRubExit);
        brush.timeToCompleteRubbing = 0.02f;
        Kids(brush.barFiller, 1);
        Image bar = brush.barFiller.transform.GetChild(0).GetComponent<Image>();
        bar.fillAmount = 0;
        CarRepairItem screw = Tool("screw", null);
        level.dragableScrew = screw.gameObject;
        Engine.Drag(brush.gameObject, Vector3.zero, 0.2f);
        Assert.InRange(bar.fillAmount, 0.02f, 0.03f); // a tick per timeToCompleteRubbing, the first showing the bar
        Assert.True(level.dirtOnCar.color.a < 1);
        // After release the brush must be back at its start, x 1000.
        Assert.Equal(new Vector3(1000, 0, 0), brush.transform.position);
        // A longer rub of 6.7 s must clear the dirt completely and enable the screw tool.
        Engine.Drag(brush.gameObject, Vector3.zero, 6.7f);
        Assert.False(level.dirtOnCar.gameObject.activeSelf);
        Assert.True(screw.enabled);

        // Tyre: the popup, the jack up, 4 nuts off, tyres swapped, the jack down, 4 nuts back
        level.tyreRepairPopUp.SetActive(false);
        Kids(level.tyreRepairPopUp, 3);
        Engine.Drag(screw.gameObject, spot.transform.position);
        Assert.True(level.tyreRepairPopUp.activeSelf);
        level.jeckPin.transform.SetParent(level.jeckHandle.transform);
        // The six jack animations expected in turn: three presses up before the wheel work, then
        // three back down.
        string[] jack = { "1", "2", "3", "3 0", "2 0", "1 0" };
        for (int i = 0; i < 6; i++)
        {
            // The wheel work happens between the third and fourth press.
            if (i == 3)
            {
                CarRepairItem driver = Tool("screw drive", new GameObject("nut"), true);
                // Four nut targets at x 100, 200, 300 and 400. After the fourth, the driver must
                // be disabled.
                for (int n = 0; n < 4; n++) Engine.Drag(driver.gameObject, Target("nut", 100 * n + 100).transform.position);
                Assert.False(driver.enabled);
                level.TapOnPussTyre();
                level.GoodTyreIn();
                level.TapOnGoodTyre();
            }
            level.JeckUp();
            level.isJeckClickable = false; // the scene releases the jack between presses
            Assert.Equal("Carup" + jack[i], level.carInMiniPopUp.GetComponent<Animator>().playing);
        }
        level.bulbDragable = Tool("blub", null).gameObject;
        Engine.Run(2);
        // Clicks the ground nuts at indices 1 to 4. Afterwards the fourth must be hidden, and 2 s
        // later the popup must be closed with the flat tyre gone.
        for (int n = 1; n < 5; n++) level.ScrewOnGroundClicked(level.nutOnGround[n]);
        Assert.False(level.nutOnGround[4].activeSelf);
        Engine.Run(2);
        Assert.False(level.tyreRepairPopUp.activeSelf);
        Assert.False(level.mainCarPussTyre.activeSelf);

        // Bulb
        Kids(level.blubPopUp, 1);
        level.wireDragable = Tool("wire", null).gameObject;
        Engine.Drag(level.bulbDragable, spot.transform.position);
        Assert.False(level.bulbDragable.activeSelf);
        level.BlucbCrackDrag();
        Engine.Run(1);
        level.DragBlub();
        level.LightOn();
        Engine.Run(3);
        Assert.Equal(level.freshBlubWithLight, level.blub.GetComponent<Image>().sprite);
        Assert.False(level.blubPopUp.activeSelf);

        // Wire: the six ends
        Kids(level.wirePopUp, 1);
        // Made now because finishing the wire stage enables the scratch remover. Its own target is
        // a fresh object, and the scratches come as separate targets later.
        level.scratchRemoverDragable = Tool("ScratchRemove", new GameObject("scratch")).gameObject;
        Engine.Drag(level.wireDragable, spot.transform.position);
        Assert.False(level.wireDragable.activeSelf);
        // One enabled tool per wire end, each dropped onto the spot. All six must be joined before
        // the popup closes and the smoke stops.
        foreach (string end in new[] { "yellow left", "yellow right", "red left", "red right", "Green left", "green right" })
            Engine.Drag(Tool(end, null, true).gameObject, spot.transform.position);
        Engine.Run(2.5f);
        Assert.False(level.wirePopUp.activeSelf);
        Assert.False(level.carSmoke.activeSelf);

        // Scratches, then level complete
        for (int n = 0; n < 4; n++)
            Engine.Drag(level.scratchRemoverDragable, Target("scratch", 100 * n + 100).transform.position);
        // Four scratch targets at x 100 to 400 have been cleared, so the damaged car and the
        // remover must both be hidden.
        Assert.False(level.fullInjirdCar.activeSelf);
        Assert.False(level.scratchRemoverDragable.activeSelf);
        level.OnLevelCompleteButtonClicked();
        // The stat is a string, so the check compares it with "False".
        Assert.Equal("False", GameManager.Instance.gameStats.IsLevel2locked);
        Assert.Equal(GameManager.GameState.CongratulationsPopup, GameManager.Instance.currentState);
    }
}
