/*
 * Runs a dinner-decorating scene with a start popup, buttons that reveal decorations, a gift
 * mini-game and an end sequence. The popup slides in shortly after Start and types its text with a
 * voice-over. The mini-game copies the chosen box, lid and bow sprites onto the gift. Many
 * interactions call LevelCompleteChecker, which plays feedback and shows the completion object
 * once the candle, flames, gift, flower and speaker are all active. Lock buttons are cleared after
 * an interstitial, or by a rewarded-video event that is subscribed only while the component is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RomanticDinnerScreen : BaseMenu
{
    //Singlton
    private static RomanticDinnerScreen instance = null;
    private RomanticDinnerScreen() { }
    /// <summary>
    /// Finds the component lazily with FindObjectOfType and caches it. A destroyed cached component
    /// compares equal to null under Unity's equality, so the lookup runs again; the result is null
    /// if none exists.
    /// </summary>
    public static RomanticDinnerScreen Instance
    {
        get
        {
            if (RomanticDinnerScreen.instance == null)
            {
                RomanticDinnerScreen.instance = FindObjectOfType<RomanticDinnerScreen>();
            }
            return RomanticDinnerScreen.instance;
        }
    }
    //fields
    public GameObject candle,maincandle, speaker, matchStick, flames, bottle, flower, gift;
    public GameObject giftMinigamePanel, miniGameBoxPanel, miniGameBowPanel, miniGameLidPanel;
    public GameObject mainSideBar;
    public Transform mainSideContent;
    public GameObject flowerSideBar;
    public Image miniGameBox, miniGameBow, miniGameLid;
    public GameObject levelCompleted;
    public GameObject matchStickButton;
    /// <summary>
    /// Set by the matching callbacks, but LevelCompleteChecker tests active objects instead of
    /// these flags.
    /// </summary>
    public bool isMatchStickComplete, isGiftBoxComplete, isFlowerComplete, isSpeakerComplete, isJuiceBottleComplete;


    public Sprite soundOnSprite, soundOffSprite;
    public Image soundBtn;
    public GameObject giftBoxHand;
    GameObject lockdisable;

    #region PopUp    
    
    public GameObject girl;
    public GameObject[] lockBtns;
    /// <summary>
    /// Parent of the last sub-item lock pressed; RewardUser hides it.
    /// </summary>
    GameObject lockBtnClicked;
    /// <summary>
    /// Index 0 holds the start text and index 1 the end-scene text, so both arrays need at least
    /// two entries.
    /// </summary>
    public UITextTypeWriter[] popupTextLabel;
    public string[] startPopupText;
    public TransitionMove startPopup;

    void ShowStartPopup()  // call when pop is open
    {
        // The popup begins 0.5 s after Start, so typing starts 2 s after Start in total.
        Invoke("StartTypingPopupText", 1.5f);
    }
    void StartTypingPopupText()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene7StartVoiceOver);
        popupTextLabel[0].StartTyping(startPopupText[0]);
    }
    public void StartPopupCrossBtnCallBack()  // btn in pop
    {
        // If the popup closes within the 1.5 s delay, this stops the voice-over and typing from
        // starting afterwards.
        CancelInvoke("StartTypingPopupText");
        startPopup.playReverse();
        // Restores the music that StartPopUpFunc lowered to 0.3 while the popup was open.
        SoundManager.Instance.BGM.volume = 0.9f;
        SoundManager.Instance.oneshot.Stop();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
    }
    void StartPopUpFunc() //call at start
    {
        startPopup.playForward();
        SoundManager.Instance.BGM.volume = 0.3f;
        ShowStartPopup();
    }
    #endregion
    
	void Start()
	{
        Invoke("StartPopUpFunc", 0.5f);
        GameManager.Instance.googleAnalytic.LogScreen("Dinner Scene");
	}
    public void SoundBtnCallBack()
    {
        // The button's current sprite is the toggle state; stats store it as the strings "True"
        // and "False".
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

    public void CandleBtnCallBack()
    {
        candle.SetActive(true);
        // Disabling the main candle's button stops a repeat press; the match button appears only
        // after this.
        maincandle.GetComponent<Button>().enabled = false;
        LevelCompleteChecker();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        matchStickButton.SetActive(true);
    }
    public void MatchstickBtnCallBack()
    {
        
        isMatchStickComplete = true;
        matchStick.SetActive(true);
        LevelCompleteChecker();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
    }
    public void GiftBtnCallBack()
    {
        LevelCompleteChecker();
        isGiftBoxComplete = true;
        giftMinigamePanel.SetActive(true);
        giftMinigamePanel.GetComponent<TransitionScale>().playForward();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
    }
    public void FlowerBtnCallBack()
    {
        isFlowerComplete = true;
        LevelCompleteChecker();
        mainSideBar.SetActive(false);
        flowerSideBar.SetActive(true);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
    }
    public void SpeakerBtnCallBack()
    {
        isSpeakerComplete = true;
        speaker.SetActive(true);
        LevelCompleteChecker();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
    }
    public void BottleBtnCallBack()
    {
        isJuiceBottleComplete = true;
        bottle.SetActive(true);
        LevelCompleteChecker();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
    }
    /// <summary>
    /// The flower takes the sprite of the option pressed. The check runs first but only reads
    /// active state, so the order has no effect on it.
    /// </summary>
    public void SubFlowerBtnCallBack(Image sender)
    {
        flower.SetActive(true);
        LevelCompleteChecker();
        flower.GetComponent<Image>().sprite = sender.sprite;
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();
        flower.GetComponent<TransitionScale>().playForward();
    }
    public void FlowerSubAllSetBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        mainSideBar.SetActive(true);
        flowerSideBar.SetActive(false);
        LevelCompleteChecker();
    }
    public void TurnOnFlames()
    {
        flames.SetActive(true);
        LevelCompleteChecker();
        // The match moves back and is hidden 2.5 s later, while the flames stay on for the
        // completion check.
        matchStick.GetComponent<TransitionMove>().playReverse();
        Invoke("TurnOffMatchstick", 2.5f);
    }

    void TurnOffMatchstick()
    {
        matchStick.SetActive(false);
    }

    public void miniGameBoxBtnCallBack()
    {
        // Each tab hides all three panels and then shows only its own, so one panel is visible at
        // a time.
        TurnOffMiniGamePanels();
        miniGameBoxPanel.SetActive(true);
    }
    public void miniGameBowBtnCallBack()
    {
        TurnOffMiniGamePanels();
        miniGameBowPanel.SetActive(true);
    }
    public void miniGameLidBtnCallBack()
    {
        TurnOffMiniGamePanels();
        miniGameLidPanel.SetActive(true);
    }

    void TurnOffMiniGamePanels()
    {
        miniGameBoxPanel.SetActive(false);
        miniGameBowPanel.SetActive(false);
        miniGameLidPanel.SetActive(false);
        // Runs on every tab switch, so each switch also plays the sparkle sound and particle.
        LevelCompleteChecker();
    }

    public void MiniGameSubBoxCallBack(Image sender)
    {
        miniGameBox.sprite = sender.sprite;
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
    }
    public void MiniGameSubBowCallBack(Image sender)
    {
        miniGameBow.sprite = sender.sprite;
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
    }
    public void MiniGameSubLidCallBack(Image sender)
    {
        miniGameLid.sprite = sender.sprite;
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
    }
    public void MiniGameEndBtnCallBack()
    {
        // The gift's children must be box, lid and bow in that order, each with an Image.
        gift.transform.GetChild(0).GetComponent<Image>().sprite = miniGameBox.sprite;
        gift.transform.GetChild(1).GetComponent<Image>().sprite = miniGameLid.sprite;
        gift.transform.GetChild(2).GetComponent<Image>().sprite = miniGameBow.sprite;
        gift.SetActive(true);
        LevelCompleteChecker();
        giftMinigamePanel.GetComponent<TransitionScale>().playReverse();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        // Deactivates the panel 1 s later, leaving the reverse scale time to play.
        Invoke("TurnOffMiniGame", 1f);
    }
    
    
	void TurnOffMiniGame()
	{
		giftMinigamePanel.SetActive(false);
	}


	/// <summary>
	/// Unsubscribing here pairs with OnEnable, so a disabled screen ignores rewards and leaves no
	/// handler on the static event.
	/// </summary>
	void OnDisable()
	{
		ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardUser;
	}


	void OnEnable()
	{
		ConsoliAds.onRewardedVideoAdCompletedEvent += RewardUser;
	}
  
    
    /// <summary>
    /// Feedback plays on every call. activeInHierarchy counts an object only if it and all its
    /// parents are active. The bottle and match are not required.
    /// </summary>
    void LevelCompleteChecker()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();
        if (candle.activeInHierarchy && flames.activeInHierarchy && gift.activeInHierarchy && flower.activeInHierarchy && speaker.activeInHierarchy)
        {
            levelCompleted.SetActive(true);            
        }
    }
    public void GoOnMenuButton()
    {
       
        // Restarts the main music before returning to the map.
        SoundManager.Instance.Play_BGM(SoundManager.Instance.bgm);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        MenuManager.Instance.PushMenu(GameManager.GameState.MapScreen);
    }
    public void SoundOn()
    {
        SoundManager.Instance.BGM.mute = false;
        SoundManager.Instance.oneshot.mute = false;
    }
    public void SoundOff()
    {
        SoundManager.Instance.BGM.mute = true;
        SoundManager.Instance.oneshot.mute = true;
    }
    #region EndScene
    public GameObject endScenePanel;
    public void LevelCompleteBtnCallBack()
    {
        // Shows the end panel at once and starts the end voice-over and text 0.5 s later.
        Invoke("endScrenText", 0.5f);
        endScenePanel.SetActive(true);
    }
    void endScrenText()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.endScene);
        popupTextLabel[1].StartTyping(startPopupText[1]);
    }
    public void AfterCongratsPopup()
    {
        girl.SetActive(true);
        mainSideBar.SetActive(false);
        levelCompleted.SetActive(false);
        // Switches to the map 5 s after the girl appears.
        Invoke("GoToMap", 5);
    }
    void GoToMap()
    {
        MenuManager.Instance.PushMenu(GameManager.GameState.MapScreen);
    }
    #endregion

    #region BtnFunctionality
    public void MainItemLockBtnCallBack()
    {
        // Clears the first lock at once, whatever happens with the interstitial.
        lockBtns[0].SetActive(false);
        ConsoliAds.Instance.ShowInterstitial(1);
    }
    public void SubItemsLockBtnCallBack(Transform sender)
    {
        // Remembers the lock's parent so the rewarded-video callback knows what to hide.
        lockBtnClicked = sender.parent.gameObject;
        ConsoliAds.Instance.ShowRewardedVideo(2);
    }
    public void neigbhor2()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.my.neighbor.love.story.mystery.solved");
    }
    public void HighSchool3()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.high.school.secret.admirer");
    }
    void RewardUser()
    {
        // Needs SubItemsLockBtnCallBack to have set lockBtnClicked before a reward arrives.
        lockBtnClicked.SetActive(false);
    }
    #endregion
}
