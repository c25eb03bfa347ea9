/*
 * Plays the health care scene from its start to the map in one test. It builds the scene with the
 * shared helpers and puts it in its opening state: only the tissue item is enabled and the panels
 * are hidden. It then drives the scene with timed runs, drags and direct callback calls. The
 * stages follow a fixed order: tissue, thermometer, injection, blood pressure behind the main
 * lock, soup, then level complete and the end animation. At each handover the test checks that the
 * next item is enabled only once the one before it has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameManager.GameState;

[Collection("Engine")]
public class HealthCareTests
{
    [Fact]
    public void HealthCareRunsItsFiveTasksThenTheEndAnimationThenTheMap()
    {
        Scene.Boot();
        // The scene object also gets a TransitionMove and an Animator, and the girl and bowl moves
        // are parented under the start animation and soup panel, so each of those parents holds a
        // moving child.
        var h = Scene.Make<HealthCareScene>("HealthCare", typeof(TransitionMove), typeof(Animator));
        Scene.Make<TransitionMove>("Girl").transform.SetParent(h.startAnim.transform);
        Scene.Make<TransitionMove>("Bowl").transform.SetParent(h.soupPanel.transform);
        HealthCareSceneItems[] items = h.mainGridItems;
        // As the scene starts: only the tissue open, panels hidden, an empty syringe.
        for (int i = 1; i < 5; i++) items[i].enabled = false;
        foreach (GameObject go in new[] { h.injectionPanel, h.soupPanel, h.bpChecker, h.bpCheckerCounter, h.levelCompletBtn, h.hands[3] })
            go.SetActive(false);
        h.injectionLiquid.fillAmount = 0;
        h.soupPanel.GetComponent<Animator>().enabled = false;
        SoundManager sm = SoundManager.Instance;

        // After 16.6 seconds the opening is over: the black screen and start animation are off,
        // the start voice-over was the last one-shot, and the analytics screen was logged.
        Engine.Run(16.6f);
        Assert.False(h.blackScreen.activeSelf || h.scene_Start.gameObject.activeSelf);
        Assert.Equal(sm.scene3StartAnimVoiceOver, sm.oneshot.lastOneShot);
        Assert.Equal("Health Care Scene", GameManager.Instance.googleAnalytic.lastScreen);

        // Each item is dragged onto the girl (the nose for the tissue); "2" is a wrong soup item.
        var girl = new GameObject("Patient").AddComponent<BoxCollider2D>().gameObject;
        // The patient and the nose share the point (300, 0, 0), so every drag below can drop on
        // that one spot.
        var at = new Vector3(300, 0, 0);
        girl.transform.position = h.nose.transform.position = at;
        h.nose.gameObject.AddComponent<BoxCollider2D>();
        // Nine grid items: the five tasks, then four soup choices, of which "2" is the wrong one.
        string[] names = { "Tissue", "ThermoMeter", "Injection", "BpOperator", "Soup", "2", "1", "5", "7" };
        for (int i = 0; i < names.Length; i++)
        {
            items[i].name = names[i];
            // Only the tissue collides with the nose; every other item targets the patient.
            items[i].myCollider = i == 0 ? h.nose.gameObject : girl;
            items[i].gameObject.AddComponent<BoxCollider2D>();
            items[i].gameObject.AddComponent<Rigidbody2D>();
        }

        // The tissue takes two drags. The nose is still showing after the first drag, held 1.5
        // seconds, and the second drag hides it.
        Engine.Drag(items[0].gameObject, at, 1.5f);
        Assert.True(h.nose.gameObject.activeSelf);
        Engine.Drag(items[0].gameObject, at, 1f);
        Assert.False(h.nose.gameObject.activeSelf);
        Assert.False(sm.otherLoop.isPlaying);
        Assert.Equal(h.tissueRollSprite, h.tissueRoll.sprite);
        Assert.True(items[1].enabled && h.hands[1].activeSelf);

        Engine.Drag(items[1].gameObject, at);
        Assert.True(h.subGridThermoMeter.activeSelf);
        // Thermometer sprite 2 is chosen; after the done button, 5.1 seconds pass before the item
        // retires and the injection item opens.
        h.SubThermoMeterbtnCallBack(2);
        Assert.Equal(h.thermoMeterSprites[2], h.thermoMeter.GetComponent<Image>().sprite);
        h.ThermoMeterDoneBtnCallBack();
        Engine.Run(5.1f);
        Assert.False(items[1].enabled || h.subGridThermoMeter.activeSelf);
        Assert.True(items[2].enabled);

        Engine.Drag(items[2].gameObject, at);
        Assert.True(h.injectionPanel.activeSelf);
        // Pressing done with no liquid chosen opens the liquid grid; after choice 1 the same
        // button closes it.
        h.InjectionLiquidGrideDoneBtnCallBack();
        Assert.True(h.injectionLiquidGrid.activeSelf);
        h.InjectionLiquidBtnCallBack(1);
        h.InjectionLiquidGrideDoneBtnCallBack();
        Assert.False(h.injectionLiquidGrid.activeSelf);
        // Three lever clicks: the first fills the syringe partway, to between 0.4 and 0.6 after
        // 2.5 seconds, with syringe and bottle summing to 1; the second fills it to 1 with liquid
        // sprite 1; the third empties it.
        Engine.Click(h.injectionLever.gameObject);
        Engine.Run(2.5f);
        Assert.InRange(h.injectionLiquid.fillAmount, 0.4f, 0.6f);
        Assert.Equal(1, h.injectionLiquid.fillAmount + h.injectionBottleLiquid.fillAmount, 3);
        Engine.Click(h.injectionLever.gameObject);
        Engine.Run(5);
        Assert.Equal(h.injectionLiquidSprites[1], h.injectionLiquid.sprite);
        Assert.Equal(1, h.injectionLiquid.fillAmount);
        Assert.Equal(h.injectionPanelBGHandSprite, h.injectionPanelBG.sprite);
        Engine.Click(h.injectionLever.gameObject);
        Engine.Run(6.2f);
        Assert.Equal(0, h.injectionLiquid.fillAmount);
        Assert.False(h.injectionPanel.activeSelf || h.sweat.activeSelf || items[2].enabled);
        Assert.True(h.hands[3].activeSelf);

        // The BP item waits behind the main lock.
        int ads = ConsoliAds.interstitialsShown;
        // Opening the main lock shows exactly one interstitial; one step passes before the BP item
        // is dragged.
        h.MainItemLockBtnCallBack();
        Assert.Equal(ads + 1, ConsoliAds.interstitialsShown);
        Engine.Step();
        Engine.Drag(items[3].gameObject, at);
        Assert.True(h.bpChecker.activeSelf);
        Assert.False(items[3].enabled);
        // The counter shows after 2.1 seconds, and the soup item stays disabled until about 2
        // seconds later.
        Engine.Run(2.1f);
        Assert.True(h.bpCheckerCounter.activeSelf);
        Assert.False(items[4].enabled);
        Engine.Run(2);
        Assert.True(items[4].enabled && h.hands[4].activeSelf);

        Engine.Drag(items[4].gameObject, at);
        Assert.True(h.soupPanel.activeSelf);
        // Four soup drops with one wrong: the counter reaches 3, the wrong item 5 stays enabled,
        // item 6 is used up, and the bowl's Animator starts.
        for (int i = 5; i < 9; i++) Engine.Drag(items[i].gameObject, at);
        Assert.Equal(3, h.soupItemsCounter);
        Assert.True(items[5].enabled && !items[6].enabled);
        Assert.True(h.soupPanel.GetComponent<Animator>().enabled);
        Engine.Run(5.1f);
        Assert.True(h.levelCompletBtn.activeSelf);
        Engine.Run(0.5f);
        Assert.False(h.soupPanel.activeSelf);

        h.LevelCompleteBtnCallBack();
        Assert.Equal(State.CongratulationsPopup, GameManager.Instance.currentState);
        h.PlayEndAnimation();
        Assert.True(h.animationPanel.activeSelf && h.scene_End.gameObject.activeSelf);
        Assert.False(h.gamePlayBG.activeSelf);
        // The map state arrives between 10.9 and 11.1 seconds after the end animation starts.
        Engine.Run(10.9f);
        Assert.Equal(State.CongratulationsPopup, GameManager.Instance.currentState);
        Engine.Run(0.2f);
        Assert.Equal(State.MapScreen, GameManager.Instance.currentState);
    }
}
