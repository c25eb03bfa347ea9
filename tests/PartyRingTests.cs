/*
 * Drives the party dress-up and ring decoration drag items through their drag-and-drop and rub
 * actions. Target makes colliding drop points and Item makes draggable items resting below them.
 * Bars sets the side menu and side bars to slide to In. The tests then check that each correct
 * drop opens that item's side bar and slides the main menu out. They also check the hint hands,
 * the rub bars that fill over held drags, and the ring's order: crush, wipe, then decorate.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Party = DragAndDropObjectPartyDress;
using Ring = RingDragItems;

[Collection("Engine")]
public class PartyRingTests
{
    /// <summary>
    /// The slid-in local position used for the main menu and the opened side bars.
    /// </summary>
    static readonly Vector3 In = new Vector3(0, 1, 0);

    /// <summary>
    /// A drop point with a collider and rigidbody; its scale tween runs from one to one, so it
    /// never changes the target's size.
    /// </summary>
    static GameObject Target(string name, float x, float y)
    {
        var go = new GameObject(name);
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<Rigidbody2D>();
        go.transform.position = new Vector3(x, y, 0);
        var s = go.AddComponent<TransitionScale>();
        s.begin = s.end = Vector3.one;
        return go;
    }

    // A draggable item resting below the targets, its drop base (or rub target) set as the scene does.
    static T Item<T>(string name, GameObject target, float x, bool on = true) where T : MonoBehaviour
    {
        // Both fields are set by reflection, so T must have public fields named itemDropBase and
        // itemToRub; otherwise GetField returns null and SetValue throws.
        T item = Scene.Make<T>(name);
        typeof(T).GetField("itemDropBase").SetValue(item, target);
        typeof(T).GetField("itemToRub").SetValue(item, target);
        item.gameObject.AddComponent<BoxCollider2D>();
        // Items rest at y = -50, apart from every target at y = 0, 20 or 40.
        item.transform.position = new Vector3(x, -50, 0);
        item.enabled = on;
        return item;
    }

    // Side bars slide to In when opened; the main menu slides from In back to (0,0) when it goes out.
    static void Bars(GameObject menu, GameObject[] bars)
    {
        // Opening a bar slides it to In, and the main menu leaves In for the origin.
        menu.GetComponent<TransitionMove>().end = In;
        foreach (GameObject b in bars) b.GetComponent<TransitionMove>().end = In;
        Engine.Run(1.1f); // the start-up tweens end; the bars are then put out of view
        foreach (GameObject b in bars) b.GetComponent<TransitionMove>().resetPositionToBegin();
    }

    [Fact]
    public void EachPartyItemOnTheGirlOpensItsSideBarSlidesTheMenuOutAndRetiresItsHand()
    {
        Scene.Boot();
        var party = Scene.Make<DressUpForparty>("DressUpForparty", typeof(TransitionMove));
        GameObject girl = Target("Girl", 0, 0);
        string[] names = { "Dress", "Hair", "Bands", "shoes", "Shirt" };
        GameObject[] hands = { party.dressHand, party.hairHand, party.bandHand, party.shoeHand, party.shirtHand };
        Party[] items = names.Select((n, i) => Item<Party>(n, girl, 10 * i + 10)).ToArray();
        foreach (Party p in items) p.actionOnItem = Party.ActionOnItem.SimpleDragDrop;
        Bars(party.sideMenuMain, party.sideBars);

        for (int i = 0; i < 5; i++)
        {
            // (0, 30) misses the girl at the origin, so the drop fails and the item's hint hand
            // comes back.
            Engine.Drag(items[i].gameObject, new Vector3(0, 30, 0));
            Assert.True(hands[i].activeSelf); // missed the girl: its hint comes back
            // The menu is put at In each round so its slide back to the origin can be seen.
            party.sideMenuMain.transform.localPosition = In;
            Engine.Drag(items[i].gameObject, Vector3.zero);
            // One second lets the bar and menu tweens finish, after which the item is gone and its
            // hand retired.
            Engine.Run(1);
            Assert.False(items[i].gameObject.activeSelf);
            Assert.False(hands[i].activeSelf);
            Assert.Equal(In, party.sideBars[i].transform.localPosition);
            Assert.Equal(Vector3.zero, party.sideMenuMain.transform.localPosition);
            Assert.Equal(SoundManager.Instance.sparkles, SoundManager.Instance.oneshot.lastOneShot);
        }
        // After all five drops every hand flag is set.
        Assert.True(party.isDressHandActive && party.isHairHandActive && party.isBandHandActive
            && party.isShoeHandActive && party.isShirtHandActive);
    }

    [Fact]
    public void RubbingFillsTheBarAcrossDragsAndEmptiesItOnceFull()
    {
        Scene.Boot();
        Scene.Make<DressUpForparty>("DressUpForparty");
        Party rub = Item<Party>("Brush", Target("Face", 0, 0), 10);
        rub.actionOnItem = Party.ActionOnItem.DragRubExit;
        rub.timeToCompleteRubbing = 0.1f;
        var fill = new GameObject("Fill").AddComponent<Image>();
        fill.transform.SetParent(rub.barFiller.transform);
        fill.fillAmount = 0;
        rub.barFiller.SetActive(false);
        Engine.Step();

        // A 3-second rub fills the bar partway, to 0.5 to 0.65, and releasing keeps that amount;
        // the next 3-second rub completes it, which hides the bar and resets the fill to 0.
        Engine.Drag(rub.gameObject, Vector3.zero, 3);
        Engine.Run(1); // released: the bar keeps its amount
        Assert.True(rub.barFiller.activeSelf);
        Assert.InRange(fill.fillAmount, 0.5f, 0.65f);

        Engine.Drag(rub.gameObject, Vector3.zero, 3);
        Assert.False(rub.barFiller.activeSelf);
        Assert.Equal(0, fill.fillAmount);

        // A ring item on a moved, scaled panel goes back to its start once its bar is full, while held.
        Scene.Make<RingDecorat>("RingDecorat");
        var panel = new GameObject("Panel");
        // The panel is moved by 100 and scaled by 2, so the item's world position differs from its
        // local one; the check uses the world start.
        panel.transform.localPosition = new Vector3(100, 0, 0);
        panel.transform.localScale = new Vector3(2, 2, 1);
        GameObject stone = Target("Stone", 0, 0);
        Ring polish = Item<Ring>("Polish", stone, 10);
        polish.transform.SetParent(panel.transform);
        polish.actionOnItem = Ring.ActionOnItem.DragRubExit;
        polish.timeToCompleteRubbing = 0.02f;
        new GameObject("Fill").AddComponent<Image>().transform.SetParent(polish.barFiller.transform);
        Engine.Step();
        Vector3 start = polish.transform.position;
        // The drag callbacks are called directly with null event data, while a click holds the
        // pointer on the stone.
        polish.OnBeginDrag(null);
        Engine.Click(stone); // the pointer is on the stone, held there
        polish.OnDrag(null);
        Engine.Run(1.2f);
        Assert.Equal(start, polish.transform.position);
    }

    [Fact]
    public void RingIsCrushedWipedThenEachDecorationOpensItsSideBar()
    {
        Scene.Boot();
        var ring = Scene.Make<RingDecorat>("RingDecorat", typeof(TransitionMove));
        GameObject target = Target("Ring", 0, 0);
        var crusher = Item<Ring>("Crusher", target, 10);
        var main = Item<Ring>("MainCrusher", Target("Spot", 0, 20), 20);
        var tissue = Item<Ring>("Tissue", Target("Dirt", 0, 40), 30, false);
        Ring[] decor = { Item<Ring>("RingColor", target, 40, false), Item<Ring>("Jewels", target, 50, false),
            Item<Ring>("Motifs", target, 60, false) };
        // The crusher and the decorations drop simply; the main crusher and the tissue keep the
        // action they were made with.
        crusher.actionOnItem = decor[0].actionOnItem = decor[1].actionOnItem = decor[2].actionOnItem = Ring.ActionOnItem.SimpleDragDrop;
        (ring.tissueBtn, ring.ringcolorBtn, ring.jewlesBtn, ring.motifsBtn) = (tissue.gameObject, decor[0].gameObject, decor[1].gameObject, decor[2].gameObject);
        foreach (GameObject g in new[] { ring.crusherCue, ring.TissueHand, ring.ringHand }) g.SetActive(false);
        // Seven spots for the main crusher (x = 0 to 60, y = 20) and four dirt patches (x = 0 to
        // 30, y = 40), each counting its target's own spot.
        for (int i = 1; i < 7; i++) Target("Spot", 10 * i, 20);
        for (int i = 1; i < 4; i++) Target("Dirt", 10 * i, 40);
        Bars(ring.sideMenuMain, ring.sideBars);
        // The bars are hidden after their tweens, so each decoration's drop is seen opening its
        // own one.
        foreach (GameObject b in ring.sideBars) b.SetActive(false);

        Engine.Drag(crusher.gameObject, Vector3.zero);
        Assert.False(crusher.gameObject.activeSelf);
        Assert.True(ring.crusherCue.activeSelf);

        // The tissue stays disabled until all seven spots are crushed; the cue goes at the first
        // one, and the crush count ends back at 0.
        for (int i = 0; i < 7; i++)
        {
            Assert.False(tissue.enabled);
            Engine.Drag(main.gameObject, new Vector3(10 * i, 20, 0));
            Assert.False(ring.crusherCue.activeSelf);
        }
        Assert.True(tissue.enabled && ring.TissueHand.activeSelf);
        Assert.Equal(0, GameManager.Instance.ringcrushCount);
        Engine.Step(); // the next drag comes on a later frame, once the enabled item has started

        // The decorations stay disabled until all four dirt patches are wiped, after which the
        // roll sprite shows and the tissue retires.
        for (int i = 0; i < 4; i++)
        {
            Assert.False(decor[0].enabled);
            Engine.Drag(tissue.gameObject, new Vector3(10 * i, 40, 0));
        }
        Assert.Equal(ring.rollSprite, ring.tissueRoll.sprite);
        Assert.True(!tissue.enabled && decor.All(d => d.enabled) && ring.ringHand.activeSelf && ring.isTissueUsed);
        Engine.Step();

        for (int i = 0; i < 3; i++)
        {
            ring.sideMenuMain.transform.localPosition = In;
            Engine.Drag(decor[i].gameObject, Vector3.zero);
            Engine.Run(1);
            Assert.True(ring.sideBars[i].activeSelf);
            Assert.Equal(In, ring.sideBars[i].transform.localPosition);
            Assert.Equal(Vector3.zero, ring.sideMenuMain.transform.localPosition);
        }
        // There are three decorations, so the fourth bar never opens.
        Assert.False(ring.sideBars[3].activeSelf);
    }
}
