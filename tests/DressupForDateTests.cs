/*
 * Plays the two dress-up levels, the first scene and the final one, through the menu stack and the
 * engine's simulated frames and drags. Open builds either scene as it starts: placeholders hidden,
 * and the five main items named Hair, Dress, Shoes, Bag and Lipstick. All five drag onto one girl
 * target and only Hair is enabled; Open then runs 8 s of intro. The first test dresses each part
 * in order, unlocking Bag through an interstitial ad, until level 3 unlocks. The second test
 * checks the final scene's own unlock order and its end text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class DressupForDateTests
{
    /// <summary>Hides the screen's placeholders but the given ones, as the scene starts.</summary>
    internal static void Only(Component screen, params GameObject[] shown)
    {
        // Every direct child is hidden first, so only the given ones end up showing.
        for (int i = 0; i < screen.transform.childCount; i++) screen.transform.GetChild(i).gameObject.SetActive(false);
        foreach (GameObject go in shown) go.SetActive(true);
    }

    /// <summary>A drop target at a screen point.</summary>
    internal static GameObject Spot(string name, float x, float y)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<Image>();
        return go;
    }

    /// <summary>A draggable item: named as the code tests it, with its trigger collider.</summary>
    internal static T Item<T>(GameObject go, string name) where T : Component
    {
        go.name = name;
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<Rigidbody2D>();
        // Reuses the component when the object already has one.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static DressupForDate Open(GameManager.GameState state, out Vector3 girl)
    {
        MenuManager menus = Scene.Boot();
        Scene.Prefab<DressupForDate>(menus, state);
        Engine.Step();
        menus.PushMenu(state);
        var d = UnityEngine.Object.FindObjectOfType<DressupForDate>();
        Only(d, d.mainGrid, d.blackScreen, d.gamePlayPanel, d.endText.gameObject);
        new GameObject("Body").AddComponent<TransitionMove>().transform.SetParent(d.startAnim.transform);
        GameObject target = Spot("Girl", 300, 0);
        girl = target.transform.position;
        string[] names = { "Hair", "Dress", "Shoes", "Bag", "Lipstick" };
        for (int i = 0; i < 5; i++)
        {
            DressupForDateItems item = Item<DressupForDateItems>(d.mainGridItems[i].gameObject, names[i]);
            item.gameObject.SetActive(true);
            item.myCollider = target;
            // Only Hair starts enabled. The Done callbacks enable the later items.
            item.enabled = i == 0;
        }
        // Each sub-grid gets a ScrollRect child for its list.
        foreach (GameObject grid in new[] { d.subGridHair, d.subGridDress, d.subGridShoes, d.subGridBag, d.subGridLipstick })
            new GameObject("List").AddComponent<ScrollRect>().transform.SetParent(grid.transform);
        // 8 s runs the intro through, leaving the black screen off and the first hand showing.
        Engine.Run(8);
        return d;
    }

    [Fact]
    public void EachPartIsDressedInOrderThenLevel3Unlocks()
    {
        DressupForDate d = Open(GameManager.GameState.DressupForDate, out Vector3 girl);
        Assert.False(d.blackScreen.activeSelf);
        Assert.True(d.hands[0].activeSelf);
        Assert.Equal(SoundManager.Instance.scene1StartVoiceOver, SoundManager.Instance.oneshot.lastOneShot);
        Assert.Equal("DressUp For Date Scene", GameManager.Instance.googleAnalytic.lastScreen);
        // Ad count taken before the loop, to show that the Bag lock opens exactly one
        // interstitial.
        int ads = ConsoliAds.interstitialsShown;
        GameObject[] grids = { d.subGridHair, d.subGridDress, d.subGridShoes, d.subGridBag, d.subGridLipstick };
        Action<int>[] pick = { d.HairBtnCallBack, d.DressBtnCallBack, d.ShoesBtnCallBack, d.BagBtnCallBack, d.LipstickBtnCallBack };
        Image[] parts = { d.hair, d.dress, d.shoes, d.bag, d.lipStick };
        Sprite[][] sprites = { d.hairSprites, d.dressSprites, d.shoesSprites, d.bagSprites, d.lipstickSprites };
        for (int i = 0; i < 5; i++)
        {
            GameObject item = d.mainGridItems[i].gameObject;
            Engine.Step(); // the player's next drag comes on a later frame, after the item's Start
            // At Bag the first drag must not open its grid.
            if (i == 3)
            {
                // In the first scene Shoes' Done leaves Bag locked: its lock button opens it.
                Engine.Drag(item, girl);
                Assert.False(grids[3].activeSelf);
                d.MainItemLockBtnCallBack();
                Assert.Equal(ads + 1, ConsoliAds.interstitialsShown);
                Engine.Step();
            }
            Engine.Drag(item, girl);
            Assert.True(grids[i].activeSelf && parts[i].gameObject.activeSelf);
            Assert.False(d.mainGrid.activeSelf || d.hands[i].activeSelf);
            // Picks choice 2 for the part, which must show sprite 2 of its set.
            pick[i](2);
            Assert.Same(sprites[i][2], parts[i].sprite);
            d.GridDoneBtnCallBack(item.name);
            Assert.False(grids[i].activeSelf);
            Assert.True(d.mainGrid.activeSelf);
            // After each Done the next hand shows. The next item is enabled in every case except
            // Bag after Shoes (i = 2).
            if (i < 4) Assert.Equal((i != 2, true), (d.mainGridItems[i + 1].enabled, d.hands[i + 1].activeSelf));
        }
        Assert.True(d.levelCompletBtn.activeSelf);

        d.LevelCompleteBtnCallBack();

        Assert.Equal("False", GameManager.Instance.gameStats.IsLevel3locked);
        Assert.Equal(GameManager.GameState.CongratulationsPopup, GameManager.Instance.currentState);
    }

    [Fact]
    public void TheFinalSceneUnlocksByItsOwnOrderAndTypesTheEndText()
    {
        // The girl position is discarded because this test drags nothing.
        DressupForDate d = Open(GameManager.GameState.DressupForDateFinalScene, out _);
        Assert.Equal(SoundManager.Instance.scene7StartVoiceOver, SoundManager.Instance.oneshot.lastOneShot);
        Assert.Equal("DressUp For Date Last Scene", GameManager.Instance.googleAnalytic.lastScreen);
        d.GridDoneBtnCallBack("Hair");
        // In this scene Hair's Done leaves Dress locked until the lock button. Shoes' Done, by
        // contrast, enables Bag directly.
        Assert.False(d.mainGridItems[1].enabled);
        d.MainItemLockBtnCallBack();
        Assert.True(d.mainGridItems[1].enabled);
        d.GridDoneBtnCallBack("Shoes");
        Assert.True(d.mainGridItems[3].enabled);
        d.endTextString = "The end";

        d.PlayEndAnimation();
        Assert.True(d.animationPanel.activeSelf);
        Assert.False(d.gamePlayPanel.activeSelf);
        // 26.2 s carries the end animation to the end panel with its text typed.
        Engine.Run(26.2f);

        Assert.True(d.endPanel.activeSelf);
        Assert.False(d.animationPanel.activeSelf);
        Assert.Equal("The end", d.endText.GetComponent<Text>().text);
        Assert.Equal(SoundManager.Instance.endScreenVoiceOver, SoundManager.Instance.oneshot.lastOneShot);
    }
}
