/*
 * Plays a congratulations sound and starts a clapping clip on the shared otherLoop source when the
 * popup appears, and stops that source when the popup is destroyed. Clicking the gift shows one
 * gift picked by GameManager.Instance.previousState and swaps the closed box for the open one.
 * After one second the open box fades through TransitionAlpha, and after four seconds the popup is
 * replaced by the map screen. The home and retry buttons unwind the menu stack to the main menu or
 * to the state just played.
 */
using UnityEngine;
using UnityEngine.UI;

public class CongratulationsPopup : BaseMenu
{
    public GameObject openGiftBox, closeGiftBox;
    public GameObject[] gifts;

    // Use this for initialization
    void Start()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.congratulations);
        // The clapping clip goes on otherLoop, a source owned by SoundManager. OnDestroy stops it,
        // so the clapping lasts only while this popup exists.
        SoundManager.Instance.otherLoop.clip = SoundManager.Instance.clapping;
        SoundManager.Instance.otherLoop.Play();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void GiftButtonClicked()
    {       
            // Each previousState maps to a fixed slot in gifts, so the array needs at least seven
            // entries in this order. For a state not listed, no gift appears, but the box still
            // opens and the timers still run.
            if (GameManager.Instance.previousState == GameManager.GameState.CarRepair)
        {
            gifts[0].SetActive(true);
        }
            if (GameManager.Instance.previousState == GameManager.GameState.DressupForDate)
        {
            gifts[1].SetActive(true);
        }
        if (GameManager.Instance.previousState == GameManager.GameState.CafeScene)
        {
            gifts[2].SetActive(true);
        }
        if (GameManager.Instance.previousState == GameManager.GameState.CinemaScene)
        {
            gifts[3].SetActive(true);
        }
        if (GameManager.Instance.previousState == GameManager.GameState.RoomDecorator)
        {
            gifts[4].SetActive(true);
        }
        if (GameManager.Instance.previousState == GameManager.GameState.level6)
        {
            gifts[5].SetActive(true);
        }
        if (GameManager.Instance.previousState == GameManager.GameState.DinnerScene)
        {
            gifts[6].SetActive(true);
        }
        openGiftBox.SetActive(true);
        closeGiftBox.SetActive(false);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.giftOpen);
        // Both timers are counted from the click: the box fades at 1 s and the popup closes at 4
        // s.
        Invoke("CloseGiftPopUp", 4f);
        Invoke("OpenGiftBoxClose", 1f);
    }

    void OpenGiftBoxClose()
    {
        openGiftBox.GetComponent<TransitionAlpha>().playForward();
    }

    void CloseGiftPopUp()
    {
        // This popup is popped before MapScreen is pushed, so the map replaces the popup rather
        // than stacking on top of it.
        MenuManager.Instance.PopMenu();
        MenuManager.Instance.PushMenu(GameManager.GameState.MapScreen);
    }

    public void HomeBtnCallBack()
    {       
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        MenuManager.Instance.PopMenuToState(GameManager.GameState.MainMenu);
    }

    public void RetryBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        // Retry unwinds the stack back to the state the player just finished, using the same
        // previousState that chose the gift.
        MenuManager.Instance.PopMenuToState(GameManager.Instance.previousState);
    }
    void OnDestroy()
    {
        SoundManager.Instance.otherLoop.Stop();
    }
}
