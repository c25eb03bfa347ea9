/*
 * Drives the cinema level. A clock intro runs for seven seconds, then the start popup types its
 * text, and closing it opens a sidebar of tasks: popcorn, drink, ice cream, the stick and the
 * glasses. Two sets of flags are kept. The is*Complete flags are set as soon as a task's button is
 * pressed and only drive the task-list ticks. The selection flags (popcornSelected, drinkSelected,
 * icecreamSelected, stickHit, miniGameplayed) are set when an item is chosen or the glasses game
 * ends, and CheckIfTasksCompleted shows the level-complete button once all five are true. The
 * scene also subscribes to rewarded-video completion so it can remove lock buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CinemaScene : BaseMenu
{
    private static CinemaScene instance;
    /// <summary>
    /// Lazily finds and caches the scene's CinemaScene. PopCornMiniGame reaches back into the scene
    /// through this property.
    /// </summary>
    public static CinemaScene Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CinemaScene>();
            }
            return instance;
        }
    }

    public TransitionMove startPopup;
    public string startPopupText;
    public GameObject popCorn, popCorn1, drink, iceCream, boyGlasses;
    public TransitionMove sideBar;
    public TransitionMove subSideBar;
    public GameObject[] subSidebarItems;
    public GameObject scrollRectContent;
    public GameObject babaGeSleeping, auntyGeStick;
    public Sprite[] popCornSprites;
    public Sprite[] drinkSprites;
    public Sprite[] iceCreamSprites;
    public GameObject[] glassBase;
    public GameObject glassesMiniGame;
    /// <summary>
    /// Count of glasses parts placed on each side, raised by GlassesParts. The value 2 means that
    /// side is assembled.
    /// </summary>
    public int glassBlueSide, glassRedSide;
    public GameObject thaaaa;
    public bool miniGameplayed, stickHit;
    public bool popcornSelected, icecreamSelected, drinkSelected;
    public GameObject levelCompleteBtn;
    public GameObject popup, giftPopUp, openGiftBox, closeGiftBox;
    public GameObject[] gifts;
    public UITextTypeWriter textWriter;
    /// <summary>
    /// Set when a task's button is pressed, and used only by TaskListTickController.
    /// </summary>
    public bool isPopCornComplete, isDrinkComplete, isStickComplete, isIcecreamComplete, isGlassessComplete;
    public GameObject popcornTick, drinktick, stickTick, icecreamTick, glassessTick;
    public GameObject lockButton;
    bool isMenuButtonPressed;
    public GameObject[] menuButtonItems;
    public GameObject movieLight;
    public GameObject popCornMiniGame;
    bool isMiniGamePlayed;
    public GameObject chat;
    public Sprite soundOnSprite, soundOffSprite;
    public Image soundBtn;
    public GameObject giftBoxHand;
    GameObject lockdisable;
    public GameObject[] lockBtns;
    GameObject lockBtnClicked;
    public GameObject smsScreen;
    public GameObject scene4Animation;
    public GameObject cinemaScenePanel;
    public GameObject phoneImage;
    public GameObject textImage;
    public GameObject clock;

    private CinemaScene()
    {
    }

	/// <summary>
	/// The clock ticks on a loop with the music lowered to 0.3. After 7 seconds, RemoveClock stops
	/// the loop and, 0.5 seconds later, opens the start popup.
	/// </summary>
	void Start ()
	{
        SoundManager.Instance.Play_loop(SoundManager.Instance.clockTicking);
        SoundManager.Instance.BGM.volume = 0.3f;
        Invoke("RemoveClock", 7);
        clock.SetActive(true);
        GameManager.Instance.googleAnalytic.LogScreen("Cinema Scene");
    }

    /// <summary>
    /// Unsubscribes when disabled, paired with OnEnable, so a disabled scene does not react to ad
    /// completions and the handler is not added twice when the object is enabled again.
    /// </summary>
    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardUser;
    }

    void OnEnable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += RewardUser;
    }

    public void videolockCallBack(GameObject sender)
    {
        // Stores the object to hide when GainRewardAfterAdCompleted runs, so that method depends
        // on this being called first.
        lockdisable = sender;
    }

    void GainRewardAfterAdCompleted()
    {
        lockdisable.SetActive(false);
    }


    public void SoundBtnCallBack()
    {
        // The current sprite is the toggle state. The choice is also saved to gameStats as the
        // string "True" or "False", and the music and one-shot sources are muted or unmuted
        // together.
        if (soundBtn.sprite == soundOnSprite)
        {
            soundBtn.sprite = soundOffSprite;
            GameManager.Instance.gameStats.IsSoundOn = "False";
            SoundManager.Instance.BGM.mute = true;
            SoundManager.Instance.oneshot.mute = true;
        }
        else
        {
            soundBtn.sprite = soundOnSprite;
            GameManager.Instance.gameStats.IsSoundOn = "True";
            SoundManager.Instance.BGM.mute = false;
            SoundManager.Instance.oneshot.mute = false;
        }
    }

    void PlaySnoringSound()
    {
        SoundManager.Instance.Play_loop(SoundManager.Instance.snoringSound);
    }

	void Update ()
	{
        
    }

    void ShowStartPopup()
    {
        // The popup slides in, and its text starts typing one second later through a pending
        // Invoke.
        startPopup.playForward();
        Invoke("StartTypingPopupText", 1);
    }

    void StartTypingPopupText()
    {
        textWriter.StartTyping(startPopupText);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene4StartVoiceOver);
    }

    public void StartPopupCrossBtnCallBack()
    {
        // Cancels the pending typing in case the popup is closed within that first second.
        CancelInvoke("StartTypingPopupText");
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        SoundManager.Instance.BGM.volume = 0.9f;
        startPopup.playReverse();
        // Random.Range with int arguments excludes the maximum, so the snoring repeats every 2, 3
        // or 4 seconds. The interval is chosen once here and does not change later.
        InvokeRepeating("PlaySnoringSound", 0.5f, UnityEngine.Random.Range(2, 5));
        sideBar.playForward();
    }

    void RemoveClock()
    {
        
        // Stops SoundManager's otherLoop source, which is the same source PopcornBtnCallBack and
        // OnStickSmashed stop when they end the snoring.
        SoundManager.Instance.otherLoop.Stop();
        clock.SetActive(false);
        Invoke("ShowStartPopup", 0.5f);
    }

    /// <summary>
    /// Every task button opens its own sub-sidebar page in the same way: all pages are hidden, one
    /// is shown, the scroll content is reset to the top and the two bars swap.
    /// </summary>
    public void PopcornBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        InactiveSubSideBarItems();
        subSidebarItems[0].SetActive(true);
        scrollRectContent.transform.localPosition = Vector3.zero;
        subSideBar.playForward();
        sideBar.playReverse();
        isPopCornComplete = true;
        // The popcorn mini-game opens only on the first press, and the snoring is paused while it
        // runs. PopCornMiniGame resumes the snoring when it closes, unless the stick task has been
        // done.
        if(!isMiniGamePlayed)
        {
            popCornMiniGame.SetActive(true);
            SoundManager.Instance.otherLoop.Stop();
            CancelInvoke("PlaySnoringSound");
            isMiniGamePlayed = true;
        }
    }

    public void DrinkBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        InactiveSubSideBarItems();
        subSidebarItems[1].SetActive(true);
        scrollRectContent.transform.localPosition = Vector3.zero;
        subSideBar.playForward();
        sideBar.playReverse();
        isDrinkComplete = true;
    }

    public void StickBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);

        // The stick appears only on the first press, and stickHit is the flag that counts toward
        // level completion. The particles and sound still play on every press, and the sparkles
        // play twice per press.
        if (!stickHit)
        {
            auntyGeStick.SetActive(true);
            stickHit = true;
            CheckIfTasksCompleted();
        }

        GameManager.Instance.taskCompleteParticle.Play();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
    }

    public void InterstitialLockClicked()
    {
        MenuManager.Instance.PushMenu(GameManager.GameState.Store);
    }

    /// <summary>
    /// Marks the stick task for the task list, stops the snoring for good and removes the sleeping
    /// figure. The effect and the stick are then hidden after half a second.
    /// </summary>
    public void OnStickSmashed()
    {
        SoundManager.Instance.otherLoop.Stop();
        CancelInvoke("PlaySnoringSound");
        thaaaa.SetActive(true);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.stickHit);
        babaGeSleeping.SetActive(false);
        isStickComplete = true;
        Invoke("TurnOffStick", 0.5f);
    }

    void TurnOffStick ()
    {
        thaaaa.SetActive(false);
        auntyGeStick.SetActive(false);
    }

    public void IceCreamBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        InactiveSubSideBarItems();
        subSidebarItems[2].SetActive(true);
        scrollRectContent.transform.localPosition = Vector3.zero;
        subSideBar.playForward();
        sideBar.playReverse();
        isIcecreamComplete = true;
    }

    public void GlassesBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);

        // The glasses mini-game reopens on each press until it has been finished, and it is marked
        // finished only in TurnOffMiniGamePanel.
        if(!miniGameplayed)
        {
            glassesMiniGame.SetActive(true);
        }
        isGlassessComplete = true;
    }

    public void SubSideBarTickBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        subSideBar.playReverse();
        sideBar.playForward();
    }

    void InactiveSubSideBarItems()
    {
        foreach(GameObject obj in subSidebarItems)
        {
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// id indexes both the sprite array and the chosen item, so it must be a valid index into
    /// popCornSprites. The same applies to the drink and ice-cream callbacks with their own arrays.
    /// </summary>
    public void SubSideBarPopcornBtnCallBack(int id)
    {
        GameManager.Instance.taskCompleteParticle.Play();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        popcornSelected = true;
        CheckIfTasksCompleted();
        popCorn.GetComponent<Image>().sprite = popCornSprites[id];
        popCorn1.GetComponent<Image>().sprite = popCornSprites[id];
    }

    public void SubSideBarDrinkBtnCallBack(int id)
    {
        GameManager.Instance.taskCompleteParticle.Play();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        drinkSelected = true;
        CheckIfTasksCompleted();
        drink.GetComponent<Image>().sprite = drinkSprites[id];
        drink.GetComponent<Image>().enabled = true;
    }

    public void SubSideBarIceCreamBtnCallBack(int id)
    {
        GameManager.Instance.taskCompleteParticle.Play();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        icecreamSelected = true;
        CheckIfTasksCompleted();
        iceCream.GetComponent<Image>().sprite = iceCreamSprites[id];
        iceCream.GetComponent<Image>().enabled = true;
        iceCream.GetComponent<TransitionScale>().playForward();
    }

    /// <summary>
    /// GlassesParts calls this after every part it places, so once a side reaches 2, every later
    /// call schedules that side's swap again.
    /// </summary>
    public void CheckGlassGameComplete()
    {
        if(glassRedSide == 2)
        {
            Invoke("TurnOnRedGlass", 0.3f);
        }
        if(glassBlueSide == 2)
        {
            Invoke("TurnOnBlueGlass", 0.3f);
        }
    }

    /// <summary>
    /// The two red base pieces, indices 2 and 3, are replaced by the assembled piece at index 5.
    /// The blue side uses indices 0 and 1 with 4. Whichever side finishes second is the one that
    /// sees both counts at 2 and starts the close sequence.
    /// </summary>
    void TurnOnRedGlass()
    {
        Destroy(glassBase[2]);
        Destroy(glassBase[3]);
        glassBase[5].SetActive(true);

        if(glassRedSide == 2 && glassBlueSide == 2)
        {
            Invoke("PopMiniGame", 2);
        }
    }

    void TurnOnBlueGlass()
    {
        Destroy(glassBase[0]);
        Destroy(glassBase[1]);
        glassBase[4].SetActive(true);

        if(glassRedSide == 2 && glassBlueSide == 2)
        {
            Invoke("PopMiniGame", 2);
        }
    }

    /// <summary>
    /// The glasses appear on the boy, the panel's first child slides back, and one second later
    /// TurnOffMiniGamePanel hides the panel and sets the last completion flag.
    /// </summary>
    void PopMiniGame()
    {
        boyGlasses.SetActive(true);
        glassesMiniGame.transform.GetChild(0).GetComponent<TransitionMove>().playReverse();
        Invoke("TurnOffMiniGamePanel", 1);
    }

    void TurnOffMiniGamePanel()
    {
        glassesMiniGame.SetActive(false);
        miniGameplayed = true;
        CheckIfTasksCompleted();
    }

    void CheckIfTasksCompleted()
    {
        // All five flags are needed. For example, choosing all three items and smashing the stick
        // still leaves the button hidden until the glasses game has ended.
        if(popcornSelected && icecreamSelected && drinkSelected && miniGameplayed && stickHit)
        {
            levelCompleteBtn.SetActive(true);
        }
    }

    public void LevelCompleteBtnCallBack()
    {
        
        // The level-5 unlock is stored as the string "False". The animation then plays for 11
        // seconds before AfterAnimationScene swaps it for the SMS screen.
        GameManager.Instance.gameStats.IsLevel5locked = "False";

        

        boyGlasses.SetActive(false);
        scene4Animation.SetActive(true);
        cinemaScenePanel.SetActive(false);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene4SecondVoiceOver);
        Invoke("AfterAnimationScene", 11);

    }

    public void PhoneImageFunc()
    {
        phoneImage.SetActive(false);
        textImage.SetActive(true);
    }

    void AfterAnimationScene ()
    {
        scene4Animation.SetActive(false);
        smsScreen.SetActive(true);
    }

    void PushCongratsPopup ()
    {
        popup.SetActive(false);
        MenuManager.Instance.PushMenu(GameManager.GameState.CongratulationsPopup);
    }

    public void GiftButtonClicked()
    {
        // The int overload of Random.Range returns 0 to 3, so gifts needs at least four entries.
        int id = UnityEngine.Random.Range(0, 4);
        openGiftBox.SetActive(true);
        closeGiftBox.SetActive(false);
        gifts[id].SetActive(true);
        giftBoxHand.SetActive(false);
        // Cancels the pending hand hint from ShowGiftBox when the box is opened within its three
        // seconds.
        CancelInvoke("ShowGiftBoxHand");
        Invoke("CloseGiftPopUp", 3);
    }

    void ShowGiftBoxHand ()
    {
        giftBoxHand.SetActive(true);
    }

    void ShowGiftBox ()
    {
        giftPopUp.SetActive(true);
        Invoke("ShowGiftBoxHand", 3);
    }

    void CloseGiftPopUp ()
    {
        giftPopUp.GetComponent<TransitionScale>().playReverse();
        // Hidden once its reverse scale has played.
        Invoke("TurnOffGiftPopUp", giftPopUp.GetComponent<TransitionScale>().duration);
        chat.SetActive(true);
    }

    void TurnOffGiftPopUp ()
    {
        giftPopUp.SetActive(false);
    }

    public void TakListButtonClicked()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        TaskListTickController();
    }

    
    /// <summary>
    /// Ticks are only switched on here, never off, so a tick stays visible once its task button has
    /// been pressed.
    /// </summary>
    void TaskListTickController ()
    {
        if(isPopCornComplete)
        {
            popcornTick.SetActive(true);
        }
        if(isDrinkComplete)
        {
            drinktick.SetActive(true);
        }
        if(isStickComplete)
        {
            stickTick.SetActive(true);
        }
        if(isIcecreamComplete)
        {
            icecreamTick.SetActive(true);
        }
        if(isGlassessComplete)
        {
            glassessTick.SetActive(true);
        }
    }

    public void OnTaskListClose()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
    }

    public void WatchRewardedVideo()
    {
        MenuManager.Instance.PushMenu(GameManager.GameState.Store);
    }

    public void UserReward ()
    {
        lockButton.SetActive(false);
    }

    public void OnMenuButtonClicked()
    {
        // Both branches activate every item first, so the reverse transition has an active object
        // to play on. The items stay active after they slide back.
        if (!isMenuButtonPressed)
        {
            isMenuButtonPressed = true;
            for (int i = 0; i < menuButtonItems.Length; i++)
            {
                menuButtonItems[i].SetActive(true);
                menuButtonItems[i].GetComponent<TransitionMove>().playForward();
            }
        }
        else
        {
            isMenuButtonPressed = false;
            for (int i = 0; i < menuButtonItems.Length; i++)
            {
                menuButtonItems[i].SetActive(true);
                menuButtonItems[i].GetComponent<TransitionMove>().playReverse();
            }
        }
    }

    public void HomeBtnCallBack()
    {
        MenuManager.Instance.PushMenu(GameManager.GameState.MainMenu);
    }

    public void Restart ()
    {
        MenuManager.Instance.PushMenu(GameManager.GameState.CinemaScene);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
    }

    public void MainItemLockBtnCallBack ()
    {
        lockBtns[0].SetActive(false);
        ConsoliAds.Instance.ShowInterstitial(1);

    }

    public void SubItemsLockBtnCallBack (Transform sender)
    {
        // The lock's parent object is stored and hidden later by RewardUser when the rewarded
        // video finishes.
        lockBtnClicked = sender.parent.gameObject;
        ConsoliAds.Instance.ShowRewardedVideo(2);
    }

    /// <summary>
    /// Depends on SubItemsLockBtnCallBack having set lockBtnClicked before the completion event
    /// arrives.
    /// </summary>
    void RewardUser()
    {
        
        lockBtnClicked.SetActive(false);
    }


}
