/*
 * Checks the sound and effects toggles and the slide-out menu on a MenuButtons object built by
 * hand with placeholder fields. Sound off is stored in the game stats and outlasts Scene.Restart,
 * which keeps the saved prefs, while Scene.Boot clears them.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SoundTests
{
    static SoundManager Sound => SoundManager.Instance;

    /// <summary>
    /// Fields are set while the object is still inactive, so they are in place before it wakes.
    /// </summary>
    static MenuButtons Buttons()
    {
        GameObject go = Scene.Prefab("MenuButtons");
        MenuButtons buttons = Scene.Fill(go.AddComponent<MenuButtons>());
        buttons.soundBtn.sprite = buttons.soundOnSprite; // the scene shows both on
        buttons.sfxBtn.sprite = buttons.sfxOnSprite;
        foreach (TransitionMove item in buttons.btns) // the slide-out items wait off, at begin
        {
            item.enabled = false;
            item.end = new Vector3(0, 120, 0);
        }
        go.SetActive(true);
        Engine.Step();
        return buttons;
    }

    [Fact]
    public void SoundOffIsSavedAndKeptForTheNextStartUntilTurnedOn()
    {
        Scene.Boot();
        Buttons().SoundBtnCallback();
        Assert.True(Sound.BGM.mute && Sound.oneshot.mute);
        Assert.Equal("False", GameManager.Instance.gameStats.IsSoundOn);

        // The second start reads the saved setting: both sources stay muted and the icon starts on
        // the off sprite, even though Buttons sets it to on.
        Scene.Restart();
        MenuButtons buttons = Buttons();
        Assert.True(Sound.BGM.mute && Sound.oneshot.mute);
        Assert.Equal(buttons.soundOffSprite, buttons.soundBtn.sprite);

        buttons.SoundBtnCallback();
        Assert.False(Sound.BGM.mute || Sound.oneshot.mute);
        Assert.Equal("True", GameManager.Instance.gameStats.IsSoundOn);
        Assert.Equal(buttons.soundOnSprite, buttons.soundBtn.sprite);
    }

    [Fact]
    public void SfxSwapsItsIconAndMutesEffectsAndTheMenuButtonsSlideOutAndBack()
    {
        Scene.Boot();
        MenuButtons buttons = Buttons();
        // Effects mute only the one-shot source; the music source stays on.
        buttons.SfxBtnCallback();
        Assert.Equal(buttons.sfxOffSprite, buttons.sfxBtn.sprite);
        Assert.True(Sound.oneshot.mute);
        Assert.False(Sound.BGM.mute);
        buttons.SfxBtnCallback();
        Assert.Equal(buttons.sfxOnSprite, buttons.sfxBtn.sprite);
        Assert.False(Sound.oneshot.mute);

        TransitionMove btn = buttons.btns[0];
        // The items start disabled, so after 1.1 seconds they have not moved; each menu press then
        // sends them to end and back to zero.
        Engine.Run(1.1f);
        Assert.Equal(btn.begin, btn.transform.localPosition);
        buttons.MenuBtnCallback();
        Engine.Run(1.1f);
        Assert.Equal(btn.end, btn.transform.localPosition);
        buttons.MenuBtnCallback();
        Engine.Run(1.1f);
        Assert.Equal(Vector3.zero, btn.transform.localPosition);
    }
}
