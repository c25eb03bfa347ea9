/*
 * Drives two short story scenes through the menu stack. Each test boots a clean game, registers a
 * filled menu prefab for one state with Scene.Prefab, edits that inactive prefab and pushes its
 * state. It then runs the engine for set spans, checking voice-overs, music volume, shown objects
 * and the state reached. The spans add up, so each Run carries on from where the previous one
 * stopped.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using S = GameManager.GameState;

[Collection("Engine")]
public class ShortLevelTests
{
    static GameManager GM => GameManager.Instance;
    static SoundManager Sound => SoundManager.Instance;

    [Fact]
    public void Level6TypesItsPopupThenPlaysTheAnimationAndUnlocksLevel7()
    {
        MenuManager menus = Scene.Boot();
        Level6 prefab = Scene.Prefab<Level6>(menus, S.level6);
        prefab.startPopupText = "Story";
        // Fill leaves placeholders active, so the animation is hidden here for the later check
        // that the level itself turns it on.
        prefab.animationStart.SetActive(false);
        Engine.Step();
        menus.PushMenu(S.level6);
        Engine.Run(2.2f);
        // FindObjectOfType skips inactive objects, so this finds the pushed copy rather than the
        // inactive prefab.
        Level6 level = Object.FindObjectOfType<Level6>();
        Assert.Equal("Story", level.popupTextLabel.GetComponent<Text>().text);
        Assert.Equal(Sound.scene6StartVoiceOver, Sound.oneshot.lastOneShot);
        Assert.Equal(0.3f, Sound.BGM.volume);

        level.StartPopupCrossBtnCallBack();
        Assert.Equal(0.9f, Sound.BGM.volume);
        Engine.Run(0.6f);
        Assert.True(level.animationStart.activeSelf);
        Assert.Equal(Sound.scene6Animation, Sound.oneshot.lastOneShot);
        // 0.6 + 29.8 = 30.4 seconds after the popup is closed, level 7 is still locked; by 30.6
        // seconds it is unlocked and the congratulations popup is current.
        Engine.Run(29.8f);
        Assert.Equal("True", GM.gameStats.IsLevel7locked);
        Engine.Run(0.2f);
        Assert.Equal("False", GM.gameStats.IsLevel7locked);
        Assert.Equal(S.CongratulationsPopup, GM.currentState);
    }

    [Fact]
    public void DinnerOrDrivePlaysItsIntroThenEachButtonPushesItsScene()
    {
        MenuManager menus = Scene.Boot();
        var prefab = Scene.Prefab<DinnerOrDriveScene>(menus, S.DinnerOrDriveScene);
        prefab.choices_Hand.SetActive(false);
        GameObject girl = Scene.Prefab("girl");
        girl.transform.SetParent(prefab.startAnim.transform);
        girl.SetActive(true);
        girl.AddComponent<TransitionMove>().begin = new Vector3(-900, 0, 0);
        Engine.Step();
        menus.PushMenu(S.DinnerOrDriveScene);
        Engine.Run(1.6f);
        var scene = Object.FindObjectOfType<DinnerOrDriveScene>();
        Assert.Equal("Dinner Or Drive Scene", GM.googleAnalytic.lastScreen);
        Assert.Equal(Sound.scene2StartVoiceOver, Sound.oneshot.lastOneShot);
        Assert.True(scene.blackScreen.activeSelf);
        Engine.Run(4.3f);
        Assert.False(scene.blackScreen.activeSelf);
        Assert.Equal(new Vector3(-900, 0, 0), scene.startAnim.transform.GetChild(0).localPosition);
        Assert.False(scene.choices_Hand.activeSelf);
        Engine.Run(4.2f);
        Assert.True(scene.choices_Hand.activeSelf);

        scene.DinnerBtnCallBack();
        Assert.Equal(S.DinnerScene, GM.currentState);
        menus.PopMenu();
        Engine.Step();
        Object.FindObjectOfType<DinnerOrDriveScene>().DriveBtnCallBack();
        Assert.Equal(S.CarScene, GM.currentState);
    }
}
