/*
 * Runs a cheerleading practice level. A timed intro leads into an unlock chain of four "down"
 * buttons, in the order full, left, right, side, and each must be pressed twice. After that,
 * random jump animations play while random tap targets appear, and each tap fills the progress bar
 * until the level-complete button shows. The choice screen sets GameManager.isAngry and returns to
 * the map. Delays run through Invoke with string method names, so those methods must keep their
 * names.
 */
using UnityEngine;
using UnityEngine.UI;
using GAF.Core;

public class PracticeScene : BaseMenu
{
    private static PracticeScene instance;

    public GameObject fullJumpBtn;
    public GameObject rightJumpBtn;
    public GameObject leftJumpBtn;
    public GameObject sideJumpBtn;

    public GAFMovieClip fullJump;
    public GAFMovieClip rightJump;
    public GAFMovieClip leftJump;
    public GAFMovieClip sideJump;

    public GameObject currentClipActive;

    public Image progressBar;
    public GameObject levelCompleteBtn;
    public GAFMovieClip startAnimation;
    public GameObject blackScreen;
    public GameObject bg;

    public Button fullJumpDownBtn;
    public Button leftJumpDownBtn;
    public Button rightJumpDownBtn;
    public Button sideJumpDownBtn;

    public GameObject hand;

    /// <summary>
    /// Press counts for the down buttons, used to unlock the next button on the second press.
    /// </summary>
    int fullJumps;
    int leftJumps;
    int rightJumps;
    int sideJumps;

    //Choice Screen
    public GameObject choicePanel;
    public GameObject choiceAnimBG;
    public GAFMovieClip choice1Anim;
    public GAFMovieClip choice2Anim;

    public GameObject choices_hand;


    PracticeScene() { }

    public static PracticeScene Instance
    {
        get
        {

            if (instance == null)
            {

                instance = FindObjectOfType<PracticeScene>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Intro timeline: the animation starts at 1.5 s, the girl is sent back 4 s later, and play
    /// begins 1 s after that.
    /// </summary>
    void Start()
    {
        Invoke("PlayStartAnimation", 1.5f);
        GameManager.Instance.googleAnalytic.LogScreen("Practice Scene");
    }

    void PlayStartAnimation()
    {
        startAnimation.gotoAndPlay(0);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene4StartVoiceOver);
        Invoke("SendBackGirl", 4);
    }

    void SendBackGirl()
    {
        startAnimation.transform.GetChild(0).GetComponent<TransitionMove>().playReverse();
        Invoke("StartGamePlay", 1);
    }

    /// <summary>
    /// The intro clip is destroyed here, so startAnimation must not be used afterwards.
    /// currentClipActive starts as sideJump so the first PlayRandomAnimation has a clip to hide.
    /// </summary>
    void StartGamePlay()
    {
        blackScreen.SetActive(false);
        Destroy(startAnimation.gameObject);
        currentClipActive = sideJump.gameObject;
        fullJumpDownBtn.gameObject.SetActive(true);
        leftJumpDownBtn.gameObject.SetActive(true);
        rightJumpDownBtn.gameObject.SetActive(true);
        sideJumpDownBtn.gameObject.SetActive(true);
        hand.SetActive(true);
    }

    void Update()
    {
        
    }

    #region ButtonCallBacks
    public void FullJumpBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        fullJumpBtn.SetActive(false);
        IncreaseProgress();
    }

    public void RightJumpBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        rightJumpBtn.SetActive(false);
        IncreaseProgress();
    }

    public void LeftJumpBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        leftJumpBtn.SetActive(false);
        IncreaseProgress();
    }

    public void SideJumpBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        sideJumpBtn.SetActive(false);
        IncreaseProgress();
    }


    #region DownButtonsCallBacks

    /// <summary>
    /// On the second press (count 2), this button locks and the left button becomes interactable;
    /// the tutorial hand hides on the first press.
    /// </summary>
    public void FullJumpDownBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.cheerleadingSounds[0]);
        fullJumps++;
        if (fullJumps > 1)
        {
            fullJumpDownBtn.interactable = false;
            leftJumpDownBtn.interactable = true;
        }
        hand.SetActive(false);
        DisableAllClips();
        fullJump.gameObject.SetActive(true);
        fullJump.gotoAndPlay(0);
    }

    public void LeftJumpDownBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.cheerleadingSounds[1]);
        leftJumps++;
        if (leftJumps > 1)
        {
            leftJumpDownBtn.interactable = false;
            rightJumpDownBtn.interactable = true;
        }
        DisableAllClips();
        leftJump.gameObject.SetActive(true);
        leftJump.gotoAndPlay(0);
    }

    public void RightJumpDownBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.cheerleadingSounds[2]);
        rightJumps++;
        if (rightJumps > 1)
        {
            rightJumpDownBtn.interactable = false;
            sideJumpDownBtn.interactable = true;
        }
        DisableAllClips();
        rightJump.gameObject.SetActive(true);
        rightJump.gotoAndPlay(0);
    }

    /// <summary>
    /// This uses cheerleadingSounds[0], the same sound as the full jump.
    /// </summary>
    public void SideJumpDownBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.cheerleadingSounds[0]);
        sideJumps++;
        if (sideJumps > 1)
        {
            sideJumpDownBtn.interactable = false;
            fullJumpDownBtn.gameObject.SetActive(false);
            leftJumpDownBtn.gameObject.SetActive(false);
            rightJumpDownBtn.gameObject.SetActive(false);
            sideJumpDownBtn.gameObject.SetActive(false);
            // Starts the random phase 2 s later, with an animation every 1.5 s. The integer
            // Random.Range(1, 2) always returns 1, so a new button appears every second.
            InvokeRepeating("PlayRandomAnimation", 2, 1.5f);
            InvokeRepeating("ShowRandomButton", 2, Random.Range(1, 2));
        }
        DisableAllClips();
        sideJump.gameObject.SetActive(true);
        sideJump.gotoAndPlay(0);
    }
    #endregion




    #endregion

    //Helper Functions
    private void DisableAllClips()
    {
        fullJump.gameObject.SetActive(false);
        leftJump.gameObject.SetActive(false);
        rightJump.gameObject.SetActive(false);
        sideJump.gameObject.SetActive(false);
    }

    /// <summary>
    /// The integer Random.Range(1, 5) returns 1 to 4, so the default case is never reached.
    /// Positions fall within x of -275 to 275 and y of -550 to 450.
    /// </summary>
    void ShowRandomButton()
    {
        int random = Random.Range(1, 5);
        float x = Random.Range(-275f, 275f);
        float y = Random.Range(-550, 450f);
        switch (random)
        {
            case 1:
                fullJumpBtn.SetActive(false);
                fullJumpBtn.transform.localPosition = new Vector3(x, y, 0);
                // Toggling off and on after moving makes the button reappear whether it was
                // showing or had been hidden by a tap.
                fullJumpBtn.SetActive(true);
                break;
            case 2:
                rightJumpBtn.SetActive(false);
                rightJumpBtn.transform.localPosition = new Vector3(x, y, 0);
                rightJumpBtn.SetActive(true);
                break;
            case 3:
                leftJumpBtn.SetActive(false);
                leftJumpBtn.transform.localPosition = new Vector3(x, y, 0);
                leftJumpBtn.SetActive(true);
                break;
            case 4:
                sideJumpBtn.SetActive(false);
                sideJumpBtn.transform.localPosition = new Vector3(x, y, 0);
                sideJumpBtn.SetActive(true);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Hides the last clip, picks one of the four at random, and records it so the next call can
    /// hide it.
    /// </summary>
    void PlayRandomAnimation()
    {
        currentClipActive.SetActive(false);
        switch (Random.Range(1, 5))
        {
            case 1:
                currentClipActive = fullJump.gameObject;
                fullJump.gotoAndPlay(0);
                break;
            case 2:
                currentClipActive = rightJump.gameObject;
                rightJump.gotoAndPlay(0);
                break;
            case 3:
                currentClipActive = leftJump.gameObject;
                leftJump.gotoAndPlay(0);
                break;
            case 4:
                currentClipActive = sideJump.gameObject;
                sideJump.gotoAndPlay(0);
                break;
            default:
                break;

        }
        currentClipActive.SetActive(true);
    }

    /// <summary>
    /// Image.fillAmount is clamped to 0..1, so from an empty bar 13 taps reach 0.975 and the 14th
    /// lands on 1. The random phase then stops and the complete button appears 2 s later.
    /// </summary>
    void IncreaseProgress()
    {
        progressBar.fillAmount += 0.075f;
        if (progressBar.fillAmount >= 1)
        {
            CancelInvoke("ShowRandomButton");
            CancelInvoke("PlayRandomAnimation");
            Invoke("CompleteScene", 2);
        }
    }

    void CompleteScene()
    {
        levelCompleteBtn.SetActive(true);
    }

    /// <summary>
    /// Clears the play area, hides the progress bar's parent, and pushes the congratulations popup
    /// after 0.5 s.
    /// </summary>
    public void LevelCompleteBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        fullJump.gameObject.SetActive(false);
        rightJump.gameObject.SetActive(false);
        leftJump.gameObject.SetActive(false);
        sideJump.gameObject.SetActive(false);
        bg.SetActive(true);
        progressBar.transform.parent.gameObject.SetActive(false);
        levelCompleteBtn.SetActive(false);
        Invoke("ShowCongratulationsPopup", 0.5f);
    }

    void ShowCongratulationsPopup()
    {
        MenuManager.Instance.PushMenu(GameManager.GameState.CongratulationsPopup);
    }

    #region ChoiceScreen

    /// <summary>
    /// Choice 1 plays a voiceover, clears isAngry and goes to the map after 5 s; choice 2 plays no
    /// voiceover here, sets isAngry and waits 8 s.
    /// </summary>
    public void Choice1BtnCallBack()
    {
        choiceAnimBG.SetActive(true);
        choice1Anim.gameObject.SetActive(true);
        choice1Anim.gotoAndPlay(0);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene4NotAngryVoiceOver);
        Invoke("GoToMap", 5);
        GameManager.Instance.isAngry = false;
    }

    public void Choice2BtnCallBack()
    {
        choiceAnimBG.SetActive(true);
        choice2Anim.gameObject.SetActive(true);
        choice2Anim.gotoAndPlay(0);
        Invoke("GoToMap", 8);
        GameManager.Instance.isAngry = true;
    }

    void GoToMap()
    {
        MenuManager.Instance.PushMenu(GameManager.GameState.MapScreen);
    }

    public void ShowChoiceHand()
    {
        choices_hand.SetActive(true);
    }

    #endregion
}
