/*
 * Plays the cinema level and its two mini-games, popcorn and glasses, through the menu stack and
 * the engine's simulated clock. Cinema opens the scene the way the map does, and GlassParts builds
 * the four glasses parts with their slots. The first test follows the level from the ticking clock
 * and intro popup through the snack choices, the stick, the puzzle and the end animation to the
 * SMS screen, then restarts it. The second test fills the popcorn bar by clicking ten spawned
 * corns. The third checks how each side of the glasses counts its parts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 12 (cinema level), 13 (popcorn mini-game), 14 (glasses puzzle).
[Collection("Engine")]
public class CinemaTests
{
    // The cinema level as the map opens it.
    internal static CinemaScene Cinema()
    {
        MenuManager menus = Scene.Boot();
        // The popup text is set on the prefab before the push, so the instance made from it
        // carries "Shh".
        Scene.Prefab<CinemaScene>(menus, GameManager.GameState.CinemaScene).startPopupText = "Shh";
        Engine.Step();
        menus.PushMenu(GameManager.GameState.CinemaScene);
        Engine.Step();
        // The pushed scene is a new instance, so it is looked up rather than taken from the
        // prefab.
        return Object.FindObjectOfType<CinemaScene>();
    }

    // The puzzle: Part1, Part3 (blue) and Part2, Part4 (red), each with its slot glassBase[i] at (10i, 0).
    static GlassesParts[] GlassParts(CinemaScene c)
    {
        var panel = new GameObject("Panel");
        panel.AddComponent<TransitionMove>();
        panel.transform.SetParent(c.glassesMiniGame.transform);
        c.boyGlasses.SetActive(false);
        // Index i sets both the slot's position and the part's. The parts therefore run Part1,
        // Part3, Part2, Part4 at x 0, 10, 20, 30, each 50 units above its slot.
        return new[] { "Part1", "Part3", "Part2", "Part4" }.Select((name, i) =>
        {
            GameObject slot = c.glassBase[i], part = new GameObject(name);
            slot.AddComponent<BoxCollider2D>();
            slot.AddComponent<TransitionRotate>();
            // Slots start with their image off; an enabled image is what marks a placed part.
            slot.GetComponent<Image>().enabled = false;
            slot.transform.position = new Vector3(10 * i, 0, 0);
            part.transform.SetParent(panel.transform);
            part.transform.position = new Vector3(10 * i, 50, 0);
            part.AddComponent<Image>();
            part.AddComponent<BoxCollider2D>();
            part.AddComponent<Rigidbody2D>();
            GlassesParts p = part.AddComponent<GlassesParts>();
            p.itemToCollideWith = slot;
            return p;
        }).ToArray();
    }

    [Fact]
    public void CinemaRunsFromTheClockToTheSmsScreenAndRestarts()
    {
        CinemaScene c = Cinema();
        SoundManager s = SoundManager.Instance;
        Assert.True(c.clock.activeSelf);
        Assert.Equal(s.clockTicking, s.otherLoop.clip);
        // 9 s covers the clock and the start of the intro popup.
        Engine.Run(9f);
        Assert.False(c.clock.activeSelf);
        Assert.Equal("Shh", c.textWriter.GetComponent<Text>().text);
        Assert.Equal(s.scene4StartVoiceOver, s.oneshot.lastOneShot);
        c.StartPopupCrossBtnCallBack();
        Engine.Run(1f);
        Assert.Equal(s.snoringSound, s.otherLoop.clip);
        Assert.True(s.otherLoop.isPlaying);

        c.levelCompleteBtn.SetActive(false);
        c.PopcornBtnCallBack();
        // Picks popcorn 2, drink 1 and ice cream 3, each checked against the matching sprite array
        // below.
        c.SubSideBarPopcornBtnCallBack(2);
        c.DrinkBtnCallBack();
        c.SubSideBarDrinkBtnCallBack(1);
        c.iceCream.AddComponent<TransitionScale>();
        c.IceCreamBtnCallBack();
        c.SubSideBarIceCreamBtnCallBack(3);
        Assert.Equal(c.popCornSprites[2], c.popCorn1.GetComponent<Image>().sprite);
        Assert.Equal(c.drinkSprites[1], c.drink.GetComponent<Image>().sprite);
        Assert.Equal(c.iceCreamSprites[3], c.iceCream.GetComponent<Image>().sprite);
        c.StickBtnCallBack();
        Assert.True(c.auntyGeStick.activeSelf);
        c.OnStickSmashed(); // the stick animation's event
        Assert.False(c.babaGeSleeping.activeSelf);
        Assert.Equal(s.stickHit, s.oneshot.lastOneShot);
        // The complete button must still be hidden, because the glasses puzzle remains.
        Assert.False(c.levelCompleteBtn.activeSelf);

        GlassesParts[] parts = GlassParts(c);
        c.GlassesBtnCallBack();
        Engine.Step();
        // Each part is dropped on its own slot at x 10i. The 3.5 s that follow let the puzzle
        // close.
        for (int i = 0; i < 4; i++) Engine.Drag(parts[i].gameObject, new Vector3(10 * i, 0, 0));
        Engine.Run(3.5f);
        Assert.True(c.levelCompleteBtn.activeSelf);

        c.LevelCompleteBtnCallBack();
        Assert.Equal("False", GameManager.Instance.gameStats.IsLevel5locked);
        Assert.True(c.scene4Animation.activeSelf);
        Assert.False(c.cinemaScenePanel.activeSelf);
        // 11 s must carry the end animation through to the SMS screen.
        Engine.Run(11f);
        Assert.False(c.scene4Animation.activeSelf);
        Assert.True(c.smsScreen.activeSelf);

        c.Restart();
        Engine.Step();
        // Once the old instance is destroyed, c equals null through Unity's overloaded ==. The
        // scene found next is the new one, back at its clock.
        Assert.True(c == null);
        Assert.True(Object.FindObjectOfType<CinemaScene>().clock.activeSelf);
        Assert.Equal(GameManager.GameState.CinemaScene, GameManager.Instance.currentState);
        Assert.Equal(s.clockTicking, s.otherLoop.clip);
    }

    [Fact]
    public void TenPoppedCornsFillTheBarAndTheSnoringResumes()
    {
        CinemaScene c = Cinema();
        SoundManager s = SoundManager.Instance;
        // Waits past the intro so the cross button closes its popup.
        Engine.Run(8f);
        c.StartPopupCrossBtnCallBack();
        GameObject game = Scene.Prefab("PopCorn"), prefabs = Scene.Prefab("Prefabs"), corn = new GameObject("Corn");
        PopCornMiniGame g = Scene.Fill(game.AddComponent<PopCornMiniGame>());
        corn.transform.SetParent(prefabs.transform);
        corn.AddComponent<Image>();
        corn.AddComponent<Button>();
        // Both corn kinds share the one prefab.
        g.corn1 = g.corn2 = Scene.Fill(corn.AddComponent<Corn>()).gameObject;
        g.progressBar.fillAmount = 0;
        c.popCornMiniGame = game;
        c.PopcornBtnCallBack();
        Assert.False(s.otherLoop.isPlaying);
        // After 3.1 s exactly one corn has spawned.
        Engine.Run(3.1f);
        Corn first = Corns(g).Single();
        float y = first.transform.position.y;
        // 37 s later the first corn must be more than 70 units lower. By then at least ten corns
        // must exist, because ten clicks fill the bar.
        Engine.Run(37f);
        Assert.True(first.transform.position.y < y - 70);
        Corn[] corns = Corns(g);

        first.OnClick(); // the corn's Button calls it
        Engine.Step();
        Assert.Contains(first.GetComponent<Image>().sprite, new[] { first.paataHuaPopcorn1, first.paataHuaPopcorn2 });
        Assert.False(first.GetComponent<Button>().interactable);
        Assert.Equal(s.popCornPop, s.oneshot.lastOneShot);
        // One click fills 0.1, compared to three decimals. Ten clicks fill the bar to 1.
        Assert.Equal(0.1f, g.progressBar.fillAmount, 3);
        // The next nine corns bring the clicks to ten, after which the bar must be full. The
        // mini-game then closes within 1.6 s.
        foreach (Corn k in corns.Skip(1).Take(9)) k.OnClick();
        Assert.Equal(1f, g.progressBar.fillAmount);
        Assert.True(game.activeSelf);
        Engine.Run(1.6f);
        Assert.False(game.activeSelf);
        Assert.True(s.otherLoop.isPlaying);
        Assert.Equal(s.snoringSound, s.otherLoop.clip);
    }

    /// <summary>
    /// Gathers the corns under every spawn point: spawn points in order, and each point's children
    /// in order.
    /// </summary>
    static Corn[] Corns(PopCornMiniGame g)
    {
        return g.spawnPoints.SelectMany(p => Enumerable.Range(0, p.childCount).Select(p.GetChild)).Select(t => t.GetComponent<Corn>()).ToArray();
    }

    [Fact]
    public void GlassPartsJoinTheirSidesAndCloseThePuzzle()
    {
        CinemaScene c = Cinema();
        // Hiding slots 4 and 5 lets the test see which side's finish shows them.
        c.glassBase[4].SetActive(false);
        c.glassBase[5].SetActive(false);
        GlassesParts[] parts = GlassParts(c);
        c.GlassesBtnCallBack();
        Engine.Step();

        Engine.Drag(parts[0].gameObject, new Vector3(10, 0, 0)); // onto Part3's slot
        // A drop onto another part's slot must not count.
        Assert.Equal(0, c.glassBlueSide);
        // A 0.5 s drag onto its own slot places Part1: the blue side counts 1, slot 0 shows its
        // image and the part is destroyed.
        Engine.Drag(parts[0].gameObject, Vector3.zero, 0.5f);
        Assert.Equal(1, c.glassBlueSide);
        Assert.True(c.glassBase[0].GetComponent<Image>().enabled);
        Assert.True(parts[0] == null);
        // Part3 completes the blue side: slot 4 shows, slot 1 is destroyed, and the red side's
        // slot 5 stays hidden.
        Engine.Drag(parts[1].gameObject, new Vector3(10, 0, 0), 0.5f);
        Assert.True(c.glassBase[4].activeSelf);
        Assert.True(c.glassBase[1] == null);
        Assert.False(c.glassBase[5].activeSelf);

        Engine.Drag(parts[2].gameObject, new Vector3(20, 0, 0));
        Engine.Drag(parts[3].gameObject, new Vector3(30, 0, 0), 0.5f);
        // Part2 and Part4 land on their own slots at x 20 and 30, bringing red to 2 and showing
        // slot 5.
        Assert.Equal(2, c.glassRedSide);
        Assert.True(c.glassBase[5].activeSelf);
        Assert.True(c.glassesMiniGame.activeSelf);
        // 3.5 s after the last part the puzzle closes, the boy wears the glasses and the mini-game
        // counts as played.
        Engine.Run(3.5f);
        Assert.True(c.boyGlasses.activeSelf);
        Assert.False(c.glassesMiniGame.activeSelf);
        Assert.True(c.miniGameplayed);
    }
}
