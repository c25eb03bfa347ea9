/*
 * Shows the map screen after a boot and checks how it follows the saved stats. With levels 2 and 3
 * unlocked it shows their unlock sprites and plays the background music. It also shows one
 * interstitial and logs the analytics screen, and once ads are removed it does neither.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MapTests
{
    /// <summary>
    /// Registers a MapScreen prefab for the map state, steps once, pushes the state and runs 2
    /// seconds, then returns the live screen.
    /// </summary>
    static MapScreen ShowMap(MenuManager menus)
    {
        Scene.Prefab<MapScreen>(menus, GameManager.GameState.MapScreen);
        Engine.Step();
        menus.PushMenu(GameManager.GameState.MapScreen);
        Engine.Run(2f);
        return Object.FindObjectOfType<MapScreen>();
    }

    [Fact]
    public void MapShowsTheSavedUnlocksWithMusicAndAnAd()
    {
        Scene.Boot();
        GameManager.Instance.gameStats.IsLevel2locked = "False";
        GameManager.Instance.gameStats.IsLevel3locked = "False";
        int ads = ConsoliAds.interstitialsShown;

        MapScreen map = ShowMap(Object.FindObjectOfType<MenuManager>());

        Assert.True(SoundManager.Instance.BGM.isPlaying);
        Assert.Equal(SoundManager.Instance.bgm, SoundManager.Instance.BGM.clip);
        Assert.Equal(map.unlockSprites[1], map.levels[1].sprite);
        Assert.Equal(map.unlockSprites[2], map.levels[2].sprite);
        // Level 3 is still locked, so its image has no sprite.
        Assert.Null(map.levels[3].sprite);
        Assert.Equal(ads + 1, ConsoliAds.interstitialsShown);
        Assert.Equal("Map Scene", GameManager.Instance.googleAnalytic.lastScreen);
    }

    [Fact]
    public void MapShowsNoAdOnceAdsAreRemoved()
    {
        Scene.Boot();
        GameManager.Instance.gameStats.AdsRemoved = "True";
        int ads = ConsoliAds.interstitialsShown;

        ShowMap(Object.FindObjectOfType<MenuManager>());

        Assert.Equal(ads, ConsoliAds.interstitialsShown);
        // The analytics screen stays unlogged as well when ads are removed.
        Assert.Null(GameManager.Instance.googleAnalytic.lastScreen);
    }
}
