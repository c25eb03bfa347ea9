/*
 * Runs a phone mini-game. The player first copies four randomly blinking digits on a lock screen.
 * A home screen and a messages screen follow, then a drag activity whose texts report back here.
 * The ending shows a gift popup, a waiting clip with typed text and a return to the map. Tapping
 * the phone, or closing the start popup, starts StartUnlocking. When it ends, CheckLockNumbers
 * counts what the digit buttons appended to lockScreenText. Steps are chained with Invoke by
 * method name, so every string must match its method.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GAF.Core;

public class MobileActivityScene : MonoBehaviour {

    #region instance
    private static MobileActivityScene instance;

    /// <summary>
    /// Same lazy FindObjectOfType lookup as Mixer and Oven; MobileActivityText uses it to reach
    /// handIcon and CheckIfTextDone.
    /// </summary>
    public static MobileActivityScene Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MobileActivityScene>();
            }

            return MobileActivityScene.instance;
        }

    }
    #endregion

    /// <summary>
    /// Becomes true on the first phone tap; CheckIfMobileClicked shows the hand hint only while it
    /// is still false.
    /// </summary>
    bool isMobileClicked = false;
    public GameObject mobileHand;

    public UITextTypeWriter endScreenText;
    public string endText;
    public GameObject bg;
    public GAFMovieClip waitingClip;

    public GameObject mobile_Normal;
    public GameObject mobile_Vibrating;
    public GameObject mobileLockPanel;
    public GameObject mobileHomePanel;
    public GameObject mobileMessagesPanel;
    public GameObject mobileMessagesPanel2;
    public GameObject mobileTextActivityPanel;
    public Text lockScreenText;
    public GameObject[] blinkingNumbers;
    int numbersBlinked;
    GameObject currentNumberBlinking;
    /// <summary>
    /// Index of the digit currently or last blinking. NumberBtnCallBack hides that digit on any key
    /// press, whichever key it was.
    /// </summary>
    int randNum = 0;
    public TransitionMove startPopup;
    public string startPopupText;
    public UITextTypeWriter textWriter;


    public GameObject giftPopUp;
    public GameObject openGiftBox;
    public GameObject closeGiftBox;
    public GameObject[] gifts;
    public GameObject levelCompleteBtn;

    /// <summary>
    /// Counts texts dropped on their targets and is never reset here, so the exit sequence runs on
    /// the fifth report and again on any later one.
    /// </summary>
    int textActivityCounter;

    public GameObject handIcon;
    public GameObject stageLockIcon;

    private MobileActivityScene()
    {
    }
   
	// Use this for initialization
	void Start () {
      
        giftPopUp.SetActive(false);

    }

    void ShowStartPopup()
    {
        // Halves the music while the popup shows; StartPopupCrossBtnCallBack restores it to 1.0.
        SoundManager.Instance.SetBGMVolume(0.5f);
        startPopup.playForward();
    }

    public void StartPopupCrossBtnCallBack()
    {
        SoundManager.Instance.SetBGMVolume(1.0f);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);

        startPopup.playReverse();

        // Closing the popup goes straight into the lock-screen step, as if the phone had been
        // tapped.
        MobileBtnCallBack();
    }

    void CheckIfMobileClicked()
    {
        if (!isMobileClicked)
        {
            mobileHand.SetActive(true);
        }
    }

	// Update is called once per frame
	void Update () {
	
	}

    public void MobileBtnCallBack()
    {
        isMobileClicked = true;
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.ohNoItsLocked);

        mobile_Normal.SetActive(true);
        mobile_Vibrating.SetActive(false);
        mobileLockPanel.SetActive(true);
        // Each call starts another StartUnlocking coroutine, so repeated taps run several blink
        // sequences at once.
        StartCoroutine(StartUnlocking());
        mobileHand.SetActive(false);
    }

    void VibrateMobile()
    {
        
        mobile_Normal.SetActive(false);
        mobile_Vibrating.SetActive(true);
        


    }

    /// <summary>
    /// Timeline: wait 2 s and clear the text, then four rounds of a random digit lit for 1 s. The
    /// rounds are 1 s apart, and the check runs the moment the fourth digit goes dark, 9 s after
    /// the start. Random.Range(int, int) excludes the maximum, so the index is 0 to Length-1, and a
    /// digit may repeat.
    /// </summary>
    IEnumerator StartUnlocking()
    {
        yield return new WaitForSeconds(2.0f);

        if (lockScreenText.text != null)
        {
            // String concatenation treats null as empty, so the appends that follow start from
            // nothing.
            lockScreenText.text = null;
        }

        randNum = Random.Range(0, blinkingNumbers.Length);
        blinkingNumbers[randNum].SetActive(true);
        
        yield return new WaitForSeconds(1.0f);
        blinkingNumbers[randNum].SetActive(false);
        yield return new WaitForSeconds(1.0f);

        randNum = Random.Range(0, blinkingNumbers.Length);
        blinkingNumbers[randNum].SetActive(true);

        yield return new WaitForSeconds(1.0f);
        blinkingNumbers[randNum].SetActive(false);
        yield return new WaitForSeconds(1.0f);

        randNum = Random.Range(0, blinkingNumbers.Length);
        blinkingNumbers[randNum].SetActive(true);

        yield return new WaitForSeconds(1.0f);
        blinkingNumbers[randNum].SetActive(false);
        yield return new WaitForSeconds(1.0f);

        randNum = Random.Range(0, blinkingNumbers.Length);
        blinkingNumbers[randNum].SetActive(true);

        yield return new WaitForSeconds(1.0f);
        blinkingNumbers[randNum].SetActive(false);
        CheckLockNumbers();
    }

    void CheckLockNumbers()
    {
        

        // Only the character count is checked, not which digits were pressed. Any four presses
        // unlock, for example "1111" after 2, 5, 7 and 9 blinked, while three or five presses
        // fail.
        if (lockScreenText.text.Length == 4)
        {
            print("Unlocked");
            mobileLockPanel.SetActive(false);
            mobileHomePanel.SetActive(true);
            SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
            GameManager.Instance.taskCompleteParticle.Play();
        }
        else
        {
            print("Try Again!!!");
            StopCoroutine(StartUnlocking());
            // The new coroutine clears the text only after its 2 s wait, so "Try Again!!!" stays
            // visible for those 2 s.
            StartCoroutine(StartUnlocking());
            lockScreenText.text = "Try Again!!!";
           
        }
    }

    public void NumberBtnCallBack(GameObject sender)
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.keyPress);

        blinkingNumbers[randNum].SetActive(false);
        
        // Appends the pressed button's GameObject name, so each digit button must be named with
        // just its digit for the length check to count one per press.
        lockScreenText.text += sender.name;
    }

    public void MessgeIconBtnCallBack()
    {
        mobileHomePanel.SetActive(false);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        mobileMessagesPanel.SetActive(true);

    }

    public void ContactIconBtnCallBack()
    {
        mobileMessagesPanel.SetActive(false);
        mobileMessagesPanel2.SetActive(true);
        mobileTextActivityPanel.SetActive(true);
        // Slides in the panel's first child; CheckIfTextDone later reverses the same child's
        // tween.
        mobileTextActivityPanel.transform.GetChild(0).GetComponent<TransitionMove>().playForward();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();
        // The hint appears 0.65 s later; MobileActivityText hides it when any drag starts.
        Invoke("PlayHandIconAnimation", 0.65f);
    }

    void PlayHandIconAnimation()
    {
        handIcon.SetActive(true);
    }
    /// <summary>
    /// Returns control to DressUpForparty by hiding its mobile activity object and showing its
    /// dress-up panel.
    /// </summary>
    void BackToStartScreen()
    {
        DressUpForparty.Instance.mobileActivity.SetActive(false);
        DressUpForparty.Instance.dressUpPanel.SetActive(true);
        mobileMessagesPanel2.SetActive(false);
    }

    public void LevelCompleteBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);

        ShowGiftBox();
    }

    public void GiftButtonClicked()
    {
        // The maximum of Random.Range(int, int) is exclusive, so this picks gifts 0 to 3, and
        // gifts needs at least four entries.
        int random = Random.Range(0, 4);
        openGiftBox.SetActive(true);
        closeGiftBox.SetActive(false);
        gifts[random].SetActive(true);
        Invoke("CloseGiftPopUp", 3.0f);
    }

    void ShowGiftBox()
    {
        giftPopUp.SetActive(true);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.congratulations);
    }

    /// <summary>
    /// The popup is disabled once its reverse scale tween has played.
    /// </summary>
    void CloseGiftPopUp()
    {
        giftPopUp.GetComponent<TransitionScale>().playReverse();
        // The popup is deactivated only once the reverse tween's duration has passed, but the
        // waiting clip starts at the same moment rather than after.
        Invoke("TurnOffGiftPopUp", giftPopUp.GetComponent<TransitionScale>().duration);
        PlayWaitingClip();
    }

    void TurnOffGiftPopUp()
    {
        giftPopUp.SetActive(false);
    }

    void PlayWaitingClip()
    {
        bg.SetActive(false);
        waitingClip.gameObject.SetActive(true);
        waitingClip.gotoAndPlay(0);
        endScreenText.gameObject.SetActive(true);
        endScreenText.StartTyping(endText);
        SoundManager.Instance.SetBGMVolume(0.5f);
        // From the gift tap: popup closes and the clip starts at 3 s, and the map is pushed at 9
        // s, with the music back at full volume.
        Invoke("GoToMap", 6.0f);
    }

    void GoToMap()
    {
        SoundManager.Instance.SetBGMVolume(1.0f);
        MenuManager.Instance.PushMenu(GameManager.GameState.MapScreen);
    }

    public void CheckIfTextDone()
    {
        textActivityCounter++;
        // On the fifth report the slide-out waits 1 s through its delay, and the panel is disabled
        // at 2 s. BackToStartScreen then runs 4.5 s later, 6.5 s after the fifth drop.
        if (textActivityCounter >= 5)
        {
            mobileTextActivityPanel.transform.GetChild(0).GetComponent<TransitionMove>().delay=1.0f;
            mobileTextActivityPanel.transform.GetChild(0).GetComponent<TransitionMove>().playReverse();
            Invoke("DisableActivityPanel",2.0f);
        }
    }

    void DisableActivityPanel()
    {
        mobileTextActivityPanel.SetActive(false);
        Invoke("BackToStartScreen", 4.5f);
    }
}
