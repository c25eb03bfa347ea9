/*
 * Runs the in-game settings buttons. MenuBtnCallback slides every button in btns forward or back,
 * and the playForward flag tracks which way they moved last. The sound button mutes both audio
 * sources and saves the choice to gameStats as a string. The sfx button only mutes the oneshot
 * source. The home button returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtons : MonoBehaviour
{
    public TransitionMove[] btns;
    public Image soundBtn;
    public Sprite soundOnSprite;
    public Sprite soundOffSprite;
    public Image sfxBtn;
    public Sprite sfxOnSprite;
    public Sprite sfxOffSprite;

    /// <summary>
    /// True while the buttons are slid out.
    /// </summary>
    bool playForward = false;

    void Start()
    {
        // Only the sound icon is restored from the saved setting; the mute itself and the sfx icon
        // are not changed here.
        if (GameManager.Instance.gameStats.IsSoundOn == "False")
        {
            soundBtn.sprite = soundOffSprite;
        }
    }

    void Update()
    {
        
    }

    public void MenuBtnCallback()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        if (!playForward)
        {
            foreach (TransitionMove item in btns)
            {
                item.playForward();
            }
            playForward = true;
        }else
        {
            foreach (TransitionMove item in btns)
            {
                item.playReverse();
            }
            playForward = false;
        }
    }

    public void HomeBtnCallback()
    {
        MenuManager.Instance.PopMenuToState(GameManager.GameState.MainMenu);
    }

    public void SoundBtnCallback()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        // The current sprite serves as the on/off state, so any sprite other than soundOnSprite is
        // treated as off and the next tap turns sound on.
        if (soundBtn.sprite == soundOnSprite)
        {
            soundBtn.sprite = soundOffSprite;
            SoundManager.Instance.BGM.mute = true;
            SoundManager.Instance.oneshot.mute = true;
            GameManager.Instance.gameStats.IsSoundOn = "False";
        }else
        {
            soundBtn.sprite = soundOnSprite;
            SoundManager.Instance.BGM.mute = false;
            SoundManager.Instance.oneshot.mute = false;
            GameManager.Instance.gameStats.IsSoundOn = "True";
        }
    }

    public void SfxBtnCallback()
    {
        // Swaps the sfx icon and mutes or unmutes the oneshot source; no sfx state is saved.
        if (sfxBtn.sprite == sfxOnSprite)
        {
            sfxBtn.sprite = sfxOffSprite;
            SoundManager.Instance.oneshot.mute = true;
        } else
        {
            sfxBtn.sprite = sfxOnSprite;
            SoundManager.Instance.oneshot.mute = false;
        }
    }
}
