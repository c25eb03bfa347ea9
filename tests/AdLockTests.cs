/*
 * Presses the levels' ad-lock buttons through their callbacks and checks the results: a sub-item
 * lock hides only itself and shows no interstitial, and the main-item lock hides itself, enables
 * its grid item and shows exactly one. With ads removed, every health-care lock starts hidden.
 */
using UnityEngine;
using Xunit;

// Job 26: the ad locks of the levels.
[Collection("Engine")]
public class AdLockTests
{
    // The lock's button; the callbacks hide its parent, the lock.
    static Transform Button(GameObject lockObject)
    {
        var button = new GameObject("LockBtn");
        button.transform.SetParent(lockObject.transform);
        return button.transform;
    }

    [Fact]
    public void SubLockTakesAVideoAndMainLockAnInterstitialThatOpensItsItem()
    {
        Scene.Boot();
        var h = Scene.Make<HealthCareScene>("HealthCareScene");
        // Disabled first so the final assertion shows the main lock's callback enabling it again.
        h.mainGridItems[3].enabled = false;
        Engine.Step();
        // Baseline for the interstitial count checked after each lock.
        int ads = ConsoliAds.interstitialsShown;

        h.SubItemsLockBtnCallBack(Button(h.lockBtns[2]));
        Assert.False(h.lockBtns[2].activeSelf);
        Assert.True(h.lockBtns[1].activeSelf);
        Assert.Equal(ads, ConsoliAds.interstitialsShown);
        h.MainItemLockBtnCallBack();
        Assert.False(h.lockBtns[0].activeSelf);
        Assert.True(h.mainGridItems[3].enabled);
        Assert.Equal(ads + 1, ConsoliAds.interstitialsShown);
    }

    [Fact]
    public void AVideoRewardsOnlyTheLevelOnShow()
    {
        MenuManager menus = Scene.Boot();
        Scene.Prefab<RomanticDinnerScreen>(menus, GameManager.GameState.DinnerScene);
        Scene.Prefab<CinemaScene>(menus, GameManager.GameState.CinemaScene);
        Engine.Step();
        menus.PushMenu(GameManager.GameState.DinnerScene);
        Engine.Step();
        // The dinner is left with no lock pressed; its handler must not outlive it.
        menus.PushMenu(GameManager.GameState.CinemaScene);
        Engine.Step();
        var c = Object.FindObjectOfType<CinemaScene>();

        // The cinema's sub lock must hide lock 1 and leave lock 2 shown, whatever the dinner level
        // left behind.
        c.SubItemsLockBtnCallBack(Button(c.lockBtns[1]));
        Assert.False(c.lockBtns[1].activeSelf);
        Assert.True(c.lockBtns[2].activeSelf);
    }

    [Fact]
    public void HealthCareLocksAreHiddenOnceAdsAreRemoved()
    {
        Scene.Boot();
        // Stored as the string "True", and set before the scene is made and stepped.
        GameManager.Instance.gameStats.AdsRemoved = "True";
        var h = Scene.Make<HealthCareScene>("HealthCareScene");
        Engine.Step();
        Assert.All(h.lockBtns, l => Assert.False(l.activeSelf));
    }
}
