/*
 * Runs a cafeteria level in three stages: a timed intro, a chain of food tasks, and a closing
 * step. The intro is a chain of Invoke calls that name their target methods by string, so renaming
 * any of those methods breaks the chain without a compile error. The tasks are menu card
 * decoration, cupcake, salad and pizza. Each finished task unlocks the next draggable by enabling
 * its CafeteriaItems component and showing a cue from cuesForCafe. Progress lives in the card and
 * salad bool flags, and subItemLock carries the tapped lock object between the ad request and the
 * reward event.
 */
using UnityEngine;
using UnityEngine.UI;

public class CafeteriaScene : BaseMenu 
{
    /// <summary>
    /// Cached singleton, filled lazily by Instance.
    /// </summary>
    private static CafeteriaScene instance;

    public GameObject mainGrid;
    public CafeteriaItems[] mainGridItems;
    public GameObject subGridPizza;
    public GameObject menuCardDecorationPanel;
    public GameObject saladMakerPanel;
    public GameObject pancakeBakingPanel;
    public GameObject pancakeMixingPanel;
    public GameObject pancakePouringPanel;
    public int dirtCounter;

    public Image menuBoardBG;
    public Image menuBoardBanner;
    public Image menuBoardSticker;
    public Image menuBoardPattern;
    public Image menuBG;
    public Image menuPattern;
    public Image menuBanner;
    public Image menuSticker;
    public Sprite[] menuBGSprite;
    public Sprite[] menuPatternSprite;
    public Sprite[] menuBannerSprite;
    public Sprite[] menuStickerSprite;

    /// <summary>
    /// Each flag is set by its matching On...Click handler and never reset in this class, so the
    /// completion check in OnCardSubBarCompleteButton stays satisfied once all four have been used.
    /// </summary>
    bool isCardBGUsed = false;
    bool isCardPatternUsed = false;
    bool isCardBannerUsed = false;
    bool isStickerUSed = false;
    public GameObject[] cardDecorationSubMenu;
    public GameObject cardMainGrid;
    public GameObject cardDecorationComplete;

    public Transform cupCakeParent;
    public GameObject cakeONPlate;
    public GameObject tray;

    public GameObject cupCakeDragable;
    

    public GameObject saladDragable;
    public GameObject lettuce_Bowl;
    public GameObject tomato_Bowl;
    public GameObject onion_Bowl;
    public GameObject cucumber_Bowl;
    public GameObject olive_Bowl;
    /// <summary>
    /// These are public and not written anywhere in this class, so other code must set all five
    /// before SaladComplete can show the complete button.
    /// </summary>
    public bool isLettuce;
    public bool isTomato;
    public bool isOnion;
    public bool isCucumber;
    public bool isOlive;

    public GameObject saladCompleteButton;
    public GameObject saladBowlReady;

    public GameObject pizzaDragable;
    public GameObject pizzaBar;
    public GameObject pizzaInPlate;
    public Sprite[] pizzaSprites;

    public GameObject animatinScene4;
    public GameObject cafePanel;
    public GameObject levelCompleteButton;

    public GameObject giftPopUp;
    public GameObject openGiftBox;
    public GameObject closeGiftBox;

    public GameObject[] cuesForCafe;

    public GameObject[] gifts;

    public GameObject firstAnimationBg1;
    public Sprite firstAnimationBg2;
    public GameObject firstAnimation;

    /// <summary>
    /// Chosen in GiftButtonClicked and read again in GirftTransitionComplete, so that method must
    /// only run after a gift has been picked.
    /// </summary>
    int giftNumber;

    public UITextTypeWriter popupTextLabel;
    [TextArea(3,10)] public string startPopupText;
    public TransitionMove startPopup;

    /// <summary>
    /// Must be set by VideolockCallBack before the rewarded-video event fires, because the handler
    /// calls SetActive on it.
    /// </summary>
    GameObject subItemLock;

    CafeteriaScene() {   }

    /// <summary>
    /// On first use this searches the scene with FindObjectOfType and caches the result; if no
    /// CafeteriaScene exists it returns null and searches again on the next access.
    /// </summary>
    public static CafeteriaScene Instance
    {
        get
        {

            if (instance == null)
            {

                instance = FindObjectOfType<CafeteriaScene>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Unsubscribing here pairs with the subscription in OnEnable, so the static ad event does not
    /// keep calling into a disabled or destroyed menu.
    /// </summary>
    private void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= GainRewardAfterRewardedVideoCompelete;
    }

    private void OnEnable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += GainRewardAfterRewardedVideoCompelete;        
    }

    private void GainRewardAfterRewardedVideoCompelete()
    {
        subItemLock.SetActive(false);       
    }

    /// <summary>
    /// Only remembers the lock and requests the video; the lock is hidden later by
    /// GainRewardAfterRewardedVideoCompelete when the completion event arrives.
    /// </summary>
    public void VideolockCallBack(GameObject sender)
    {
        subItemLock = sender;
        ConsoliAds.Instance.ShowRewardedVideo(2);
    }

    /// <summary>
    /// Unlike the video lock, this lock is hidden immediately without waiting for the ad to finish.
    /// </summary>
    public void InterstitialCallBack(GameObject sender)
    {
        sender.SetActive(false);
        ConsoliAds.Instance.ShowInterstitial(1);
    }

    #region Start Popup

    void StartTypingPopupText()
    {
        popupTextLabel.StartTyping(startPopupText);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene3StartVoiceOver);
    }

    /// <summary>
    /// CancelInvoke stops the typing if the popup is closed within its 1.5 s delay, BGM returns
    /// from the popup's 0.3 volume to 0.9, and the intro animation starts 0.5 s later.
    /// </summary>
    public void StartPopupCrossBtnCallBack()
    {
        CancelInvoke("StartTypingPopupText");
        startPopup.playReverse();
        SoundManager.Instance.BGM.volume = 0.9f;
        SoundManager.Instance.oneshot.Stop();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        Invoke("firstAnimationStart", 0.5f);
    }

    /// <summary>
    /// Intro timeline from here: the background swaps after 4.2 s, the second animation starts 2.4
    /// s after that, and the cafe appears 25 s later, about 32.1 s after the cross button is
    /// pressed.
    /// </summary>
    void firstAnimationStart()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene3StartFirstAnimVoiceOver);
        firstAnimation.SetActive(true);
        Invoke("BgChange",4.2f);
    }

    void BgChange()
    {
        firstAnimationBg1.GetComponent<Image>().sprite = firstAnimationBg2;
        Invoke("AnimationStart",2.4f);
    }

    void AnimationStart()
    {
        // The oneshot source was stopped in StartPopupCrossBtnCallBack, so it is played again here
        // before the next voiceover.
        SoundManager.Instance.oneshot.Play();
        firstAnimation.SetActive(false);
        print("PlayAudio");
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene3StartAnimVoiceOver);
        animatinScene4.SetActive(true);
        Invoke("hideAnimation", 25);
    }

    /// <summary>
    /// Ducks the music to 0.3 while the popup is open; StartPopupCrossBtnCallBack restores it.
    /// </summary>
    void ShowStartPopup()
    {
        startPopup.playForward();
        SoundManager.Instance.BGM.volume = 0.3f;
        Invoke("StartTypingPopupText", 1.5f);
    }

    #endregion

    private void Start()
    {
        Invoke("ShowStartPopup", 0.5f);

        GameManager.Instance.googleAnalytic.LogScreen("Cafe Scene");
    }


    /// <summary>
    /// Ends the intro and shows the first cue. Cue indices used across the level are 0 here, 2
    /// after the card, 3 after the cupcake (set in CakeBakeDecoration) and 4 after the salad.
    /// </summary>
    void hideAnimation()
    {
       animatinScene4.SetActive(false);
        cafePanel.SetActive(true);
        cuesForCafe[0].SetActive(true);
    }

    private void Update()
    {
    }

    #region Scene Main Click

    //Clicked item from grid
    //Which item was clicked
    //Story Board Item 1
    public void onPizzaClick(int pizzaNumber)
    {
        // pizzaNumber indexes pizzaSprites directly, so the button's value must lie within the
        // array. Choosing a pizza only changes its look; PizzaComplete ends the task.
        pizzaInPlate.GetComponent<Image>().sprite = pizzaSprites[pizzaNumber];

        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();

    }
    


    //Story Board Item 2
    
    public void SaladComplete()
    {
        print("111"  + isLettuce);
        print("222"  + isTomato);
        print("333"  + isOnion);
        print("444"  + isCucumber);
        print("555"  + isOlive);

        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();

        // The sparkle feedback above plays on every call, but the complete button appears only
        // after all five ingredients are flagged.
        if (isLettuce == true && isTomato == true && isOnion == true && isCucumber == true && isOlive == true)
        {
            saladCompleteButton.SetActive(true);
        }
    }


    //Menu Card Decorations
    public void OnMenuBGClick(int bgNumber)
    {

        // Every decoration handler writes the same sprite index to both the board image and the
        // card image, so the board always mirrors the card.
        menuBoardBG.enabled = true;
        menuBG.enabled = true;

        menuBoardBG.sprite = menuBGSprite[bgNumber];
        menuBG.sprite = menuBGSprite[bgNumber];

        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();

        isCardBGUsed = true;
        
    }

    public void OnMenuPatternClick(int patternNumber)
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();

        menuPattern.enabled = true;
        menuBoardPattern.enabled = true;

        menuPattern.sprite = menuPatternSprite[patternNumber];
        menuBoardPattern.sprite = menuPatternSprite[patternNumber];

        isCardPatternUsed = true;
    }

    public void OnMenuBannerClick(int bannerNumber)
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();

        menuBoardBanner.enabled = true;
        menuBanner.enabled = true;

        menuBoardBanner.sprite = menuBannerSprite[bannerNumber];
        menuBanner.sprite = menuBannerSprite[bannerNumber];

        isCardBannerUsed = true;
    }

    public void OnMenuStickerClick(int stickerNumber)
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();

        menuBoardSticker.enabled = true;
        menuSticker.enabled = true;

        menuBoardSticker.sprite = menuStickerSprite[stickerNumber];
        menuSticker.sprite = menuStickerSprite[stickerNumber];

        isStickerUSed = true;

    }

    /// <summary>
    /// Hides every sub menu before showing the chosen one, so only one is open at a time;
    /// cardBarNumber must be a valid index.
    /// </summary>
    public void CardSubBarIn(int cardBarNumber)
    {
        for (int a = 0; a < cardDecorationSubMenu.Length; a++)
        {
            cardDecorationSubMenu[a].SetActive(false);
        }

        cardDecorationSubMenu[cardBarNumber].SetActive(true);
        cardMainGrid.SetActive(false);
    }

    /// <summary>
    /// Returns to the main grid; the completion button appears only once background, pattern,
    /// banner and sticker have all been chosen.
    /// </summary>
    public void OnCardSubBarCompleteButton()
    {
        for (int a = 0; a < cardDecorationSubMenu.Length; a++)
        {
            cardDecorationSubMenu[a].SetActive(false);
        }
        
        cardMainGrid.SetActive(true);

        if (isCardBGUsed == true && isCardPatternUsed == true && isCardBannerUsed == true && isStickerUSed == true)
        {
            cardDecorationComplete.SetActive(true);
        }
    }

    /// <summary>
    /// Closing the card panel hands control to the cupcake task; CakeBakeDecoration.LevelComplete
    /// later unlocks the salad.
    /// </summary>
    public void CardDecorationComplete()
    {
        menuCardDecorationPanel.SetActive(false);
        cupCakeDragable.GetComponent<CafeteriaItems>().enabled = true;
        cuesForCafe[2].SetActive(true);

        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();
    }

   
    /// <summary>
    /// Salad finished: the pizza draggable is enabled and cue 4 is shown.
    /// </summary>
    public void OnSaladButtonClicked()
    {
        saladMakerPanel.SetActive(false);
        saladBowlReady.SetActive(true);

        pizzaDragable.GetComponent<CafeteriaItems>().enabled = true;
        cuesForCafe[4].SetActive(true);

        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();
    }





    /// <summary>
    /// Slides the pizza bar out and offers the level-complete button.
    /// </summary>
    public void PizzaComplete()
    {

        pizzaBar.GetComponent<TransitionMove>().playReverse();
        levelCompleteButton.SetActive(true);
    }

    void ShowGiftBox()
    {
        giftPopUp.SetActive(true);
    }

    /// <summary>
    /// Plays the second TransitionScale on the box, which depends on component order; the object
    /// needs at least two.
    /// </summary>
    public void GiftBoxSecondTransition()
    {
        closeGiftBox.GetComponents<TransitionScale>()[1].playForward();
    }

    /// <summary>
    /// The integer Random.Range excludes its upper bound, so giftNumber is 0 to 3 and gifts needs
    /// at least four entries. The open box fades after 1 s, and after 4 s the popup closes and the
    /// map is pushed.
    /// </summary>
    public void GiftButtonClicked()
    {
       giftNumber = Random.Range(0, 4);
        openGiftBox.SetActive(true);
        closeGiftBox.SetActive(false);
        gifts[giftNumber].SetActive(true);
        gifts[giftNumber].gameObject.GetComponent<TransitionMove>().playForward();
        Invoke("CloseGiftPopUp",4);
        Invoke("OpenGiftBoxClose",1);
    }

    void OpenGiftBoxClose()
    {
        openGiftBox.GetComponent<TransitionAlpha>().playForward();
    }

    public void GirftTransitionComplete()
    {
        gifts[giftNumber].gameObject.GetComponents<TransitionScale>()[1].playForward();
    }

    void CloseGiftPopUp()
    {
        giftPopUp.SetActive(false);
        MenuManager.Instance.PushMenu(GameManager.GameState.MapScreen);
    }

    /// <summary>
    /// Unlocks the next level by storing the string "False" in gameStats, not a bool.
    /// </summary>
    public void LevelComplete()
    {
        levelCompleteButton.SetActive(false);
        MenuManager.Instance.PushMenu(GameManager.GameState.CongratulationsPopup);
        GameManager.Instance.gameStats.IsLevel4locked = "False";

    }
    #endregion
}
