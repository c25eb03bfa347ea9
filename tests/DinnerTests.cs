/*
 * Plays the level 7 dinner scene from its intro popup to the return to the map. The test first
 * sets up the scene's objects as it holds them. It then places the candle, gift, flower, bottle
 * and speaker through their button callbacks, with the gift assembled in a box, lid and bow
 * mini-game. It checks that level complete appears only once the matchstick's flames are lit.
 * Finally it runs the end scene, with its second popup text and sound, until the map state
 * returns.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 16: the level 7 dinner.
[Collection("Engine")]
public class DinnerTests
{
    /// <summary>
    /// Each choice carries its own new sprite, so a sprite check tells which choice was applied.
    /// </summary>
    static Image Choice()
    {
        Image image = new GameObject("Choice").AddComponent<Image>();
        image.sprite = new Sprite();
        return image;
    }

    [Fact]
    public void DinnerCompletesWhenTheFiveItemsShowThenReturnsToTheMap()
    {
        MenuManager menus = Scene.Boot();
        // Two popup texts: the first for the intro, the second for the end scene.
        Scene.Prefab<RomanticDinnerScreen>(menus, GameManager.GameState.DinnerScene).startPopupText = new[] { "Hi", "Bye" };
        Engine.Step();
        menus.PushMenu(GameManager.GameState.DinnerScene);
        var d = Object.FindObjectOfType<RomanticDinnerScreen>();
        SoundManager s = SoundManager.Instance;
        // As the scene holds them: the items hidden, the candle a button, the gift with its box, lid and bow.
        foreach (GameObject go in new[] { d.candle, d.flames, d.gift, d.flower, d.speaker, d.levelCompleted, d.matchStickButton, d.girl })
            go.SetActive(false);
        d.maincandle.AddComponent<Button>();
        d.matchStick.AddComponent<TransitionMove>();
        d.giftMinigamePanel.AddComponent<TransitionScale>();
        d.flower.AddComponent<TransitionScale>();
        // Three children, so the gift's lid and bow land at children 1 and 2.
        for (int i = 0; i < 3; i++) Choice().transform.SetParent(d.gift.transform);
        Engine.Run(2.1f);
        Assert.Equal("Hi", d.popupTextLabel[0].GetComponent<Text>().text);
        // The music drops to 0.3 while the popup shows and rises to 0.9 when it closes.
        Assert.Equal(0.3f, s.BGM.volume);
        d.StartPopupCrossBtnCallBack();
        Assert.Equal(0.9f, s.BGM.volume);

        d.CandleBtnCallBack();
        // The first candle press disables the candle button and reveals the matchstick button.
        Assert.False(d.maincandle.GetComponent<Button>().enabled);
        Assert.True(d.matchStickButton.activeSelf);
        d.GiftBtnCallBack();
        Image box = Choice(), lid = Choice(), bow = Choice();
        d.miniGameBoxBtnCallBack();
        d.MiniGameSubBoxCallBack(box);
        d.miniGameLidBtnCallBack();
        d.MiniGameSubLidCallBack(lid);
        d.miniGameBowBtnCallBack();
        d.MiniGameSubBowCallBack(bow);
        // After the bow choice, only the bow panel stays open.
        Assert.True(d.miniGameBowPanel.activeSelf);
        Assert.False(d.miniGameBoxPanel.activeSelf);
        d.MiniGameEndBtnCallBack();
        Engine.Run(1.1f);
        Assert.False(d.giftMinigamePanel.activeSelf);
        // The lid and bow sprites go onto the gift's second and third children.
        Assert.Equal(lid.sprite, d.gift.transform.GetChild(1).GetComponent<Image>().sprite);
        Assert.Equal(bow.sprite, d.gift.transform.GetChild(2).GetComponent<Image>().sprite);

        d.FlowerBtnCallBack();
        Assert.False(d.mainSideBar.activeSelf);
        Image rose = Choice();
        d.SubFlowerBtnCallBack(rose);
        d.FlowerSubAllSetBtnCallBack();
        Assert.Equal(rose.sprite, d.flower.GetComponent<Image>().sprite);
        Assert.True(d.mainSideBar.activeSelf);
        d.BottleBtnCallBack();
        // The items are placed but the flames are not lit, so level complete stays hidden.
        Assert.False(d.levelCompleted.activeSelf);
        d.SpeakerBtnCallBack();
        // The matchstick last: level complete shows once its flames are on.
        d.MatchstickBtnCallBack();
        Assert.False(d.levelCompleted.activeSelf);
        d.TurnOnFlames(); // the matchstick animation's event
        Assert.True(d.levelCompleted.activeSelf);
        // 2.6 s after the flames, the matchstick is put away.
        Engine.Run(2.6f);
        Assert.False(d.matchStick.activeSelf);

        d.LevelCompleteBtnCallBack();
        Assert.True(d.endScenePanel.activeSelf);
        // 0.6 s into the end scene, its text is typed and its sound played.
        Engine.Run(0.6f);
        Assert.Equal("Bye", d.popupTextLabel[1].GetComponent<Text>().text);
        Assert.Equal(s.endScene, s.oneshot.lastOneShot);
        d.AfterCongratsPopup();
        Assert.True(d.girl.activeSelf);
        Assert.False(d.levelCompleted.activeSelf);
        // 5 s after the girl appears, the game returns to the map.
        Engine.Run(5f);
        Assert.Equal(GameManager.GameState.MapScreen, GameManager.Instance.currentState);
    }
}
