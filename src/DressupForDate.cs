/*
 * Runs the dress-up scene: a timed intro, a grid of clothing categories unlocked one after
 * another, and an ending animation. Start chains three Invoke delays: 1.5 s to the intro clip, 5 s
 * more to send the character back, and 1 s more to show the grid, so play begins 7.5 s after
 * Start. Each sub-grid's done button closes it, enables the next main grid item and shows the next
 * hint hand. GameManager's current state picks the voice-overs and which item stays locked. Lock
 * buttons are cleared through an interstitial, or through a rewarded video whose event is handled
 * only while this object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using GAF.Core;


public class DressupForDate : BaseMenu
{
    private static DressupForDate instance;

    public static DressupForDate Instance
    {
        get
        {
            // Looks the scene instance up on first use and caches it; with the constructor
            // private, this property is how other code reaches it.
            if (instance == null)
            {
                instance = FindObjectOfType<DressupForDate>();
            }
            return instance;
        }
    }

    public GameObject gamePlayPanel;
    public GameObject animationPanel;
    public GameObject endPanel;
    public UITextTypeWriter endText;
    public string endTextString;
    public GameObject blackScreen;

    public GAFMovieClip startAnim;
    public GAFMovieClip endAnim;

    public GameObject mainGrid;
    public DressupForDateItems[] mainGridItems;
    public TransitionMove[] mainGridItemTransitions;
    public GameObject subGridHair;
    public GameObject subGridDress;
    public GameObject subGridShoes;
    public GameObject subGridBag;
    public GameObject subGridLipstick;
    public Image hair, dress, shoes, bag, lipStick;
    public Sprite[] hairSprites;
    public Sprite[] dressSprites;
    public Sprite[] shoesSprites;
    public Sprite[] bagSprites;
    public Sprite[] lipstickSprites;
    public GameObject[] hands;
    public GameObject levelCompletBtn;
    public GameObject[] lockBtns;
    private GameObject lockBtnClicked;
    /// <summary>
    /// Read by GridDoneBtnCallBack to skip the hint hand for a category already done.
    /// </summary>
    public bool isDressDone, isShoesDone, isBagDone, isLipstickDone;

    private DressupForDate()
    {
    }

    void Start()
    {
        Invoke("PlayStartAnimation", 1.5f);
    }

    void PlayStartAnimation()
    {
        startAnim.gotoAndPlay(0);

        // The DressupForDate state plays the first-scene voice-over; any other state is treated as
        // the last scene.
        if(GameManager.Instance.currentState == GameManager.GameState.DressupForDate)
        {
            SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene1StartVoiceOver);
            GameManager.Instance.googleAnalytic.LogScreen("DressUp For Date Scene");
        }
        else
        {
            SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene7StartVoiceOver);
            GameManager.Instance.googleAnalytic.LogScreen("DressUp For Date Last Scene");
        }

        Invoke("SendBackGirl", 5f);
    }

    void SendBackGirl()
    {
        startAnim.transform.GetChild(0).GetComponent<TransitionMove>().playReverse();
        Invoke("StartGamePlay", 1);
    }


	void StartGamePlay()
	{
		blackScreen.SetActive(false);
		PlayMainGridItemsTransition(true);
        hands[0].SetActive(true);
	}

    private void OnEnable()
    {
        // Subscribed while enabled and removed in OnDisable, so a rewarded video shown while this
        // object is inactive does not call RewardUser.
        ConsoliAds.onRewardedVideoAdShownEvent += RewardUser;
    }
    private void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdShownEvent -= RewardUser;
    }

    // Update is called once per frame
    void Update()
    {

    }

	public void PlayMainGridItemsTransition(bool isForward)
    {
		// Runs every main grid transition in the same direction.
		foreach (TransitionMove transition in mainGridItemTransitions)
        {
			if(isForward)
            {
				transition.playForward();
			}
            else
            {
				transition.playReverse();
			}
		}
	}

	public void HairBtnCallBack(int index)
	{
		// index comes from the button and must lie within the matching sprite array; each callback
		// swaps one sprite and plays the same particle and sparkle.
		hair.sprite = hairSprites[index];
		GameManager.Instance.taskCompleteParticle.Play();
		SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
	}

	public void DressBtnCallBack(int index)
	{
		dress.sprite = dressSprites[index];
        GameManager.Instance.taskCompleteParticle.Play();
		SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
	}

	public void ShoesBtnCallBack(int index)
	{
		shoes.sprite = shoesSprites[index];
        GameManager.Instance.taskCompleteParticle.Play();
		SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
	}

	public void BagBtnCallBack(int index)
	{
		bag.sprite = bagSprites[index];
        GameManager.Instance.taskCompleteParticle.Play();
		SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
	}

	public void LipstickBtnCallBack(int index)
	{
		lipStick.sprite = lipstickSprites[index];
        GameManager.Instance.taskCompleteParticle.Play();
		SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
	}

	public void GridDoneBtnCallBack(string subGridName)
	{
		// Each case closes its sub-grid, enables the next main grid item and shows the next hand
		// unless that category is done; Lipstick ends the chain with the level complete button.
		switch(subGridName)
		{
			case "Hair":
				{
					subGridHair.SetActive(false);
					// In the final-scene state item 1 stays disabled here and
					// MainItemLockBtnCallBack enables it; in the first-scene state the Shoes case
					// leaves item 3 to it instead.
					if(GameManager.Instance.currentState != GameManager.GameState.DressupForDateFinalScene)
					    mainGridItems[1].enabled = true;
                    if (!isDressDone)
                        hands[1].SetActive(true);
                }
				break;

			case "Dress":
				{
					subGridDress.SetActive(false);
					mainGridItems[2].enabled = true;
                    if (!isShoesDone)
                        hands[2].SetActive(true);
                }
				break;

			case "Shoes":
				{
					subGridShoes.SetActive(false);
                    if (GameManager.Instance.currentState != GameManager.GameState.DressupForDate)
                        mainGridItems[3].enabled = true;
                    if (!isBagDone)
                        hands[3].SetActive(true);
                }
				break;

			case "Bag":
				{
					subGridBag.SetActive(false);
					mainGridItems[4].enabled = true;
                    if (!isLipstickDone)
                        hands[4].SetActive(true);
                }
				break;

			case "Lipstick":
				{
					subGridLipstick.SetActive(false);
                    levelCompletBtn.SetActive(true);
                }
				break;
		}

        mainGrid.SetActive(true);
		PlayMainGridItemsTransition(true);

		SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
	}

	public void LevelCompleteBtnCallBack()
	{
        // unlock level 3
        GameManager.Instance.gameStats.IsLevel3locked = "False";
        MenuManager.Instance.PushMenu(GameManager.GameState.CongratulationsPopup);
    }

    public void PlayEndAnimation()
    {
		gamePlayPanel.SetActive(false);
		animationPanel.SetActive(true);
        endAnim.gotoAndPlay(0);
		SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene7EndVoiceOver);

        // The end screen appears 26 s after the end clip starts.
        Invoke("ShowEndScreen", 26f);
    }

    void ShowEndScreen()
    {
        animationPanel.SetActive(false);
        endPanel.SetActive(true);
        endText.StartTyping(endTextString);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.endScreenVoiceOver);
    }

    IEnumerator PlaySounds()
    {
        // Five pops 0.2 s apart, the last one second after the coroutine starts.
        yield return new WaitForSeconds(.2f);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.levelBtnPop);
        yield return new WaitForSeconds(.2f);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.levelBtnPop);
        yield return new WaitForSeconds(.2f);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.levelBtnPop);
        yield return new WaitForSeconds(.2f);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.levelBtnPop);
        yield return new WaitForSeconds(.2f);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.levelBtnPop);
    }

    public void MainItemLockBtnCallBack()
    {
        lockBtns[0].SetActive(false);
        // Enables the item that GridDoneBtnCallBack leaves disabled for this state: 3 in the first
        // scene, 1 otherwise.
        if(GameManager.Instance.currentState == GameManager.GameState.DressupForDate)
        {
            mainGridItems[3].enabled = true;
        }
        else
        {
            mainGridItems[1].enabled = true;
        }
        ConsoliAds.Instance.ShowInterstitial(1);
    }

    public void SubItemsLockBtnCallBack(Transform sender)
    {
        // Stores the lock button's parent; RewardUser hides whichever object was stored last once
        // the rewarded video reports shown.
        lockBtnClicked = sender.parent.gameObject;
        ConsoliAds.Instance.ShowRewardedVideo(2);
    }

    void RewardUser()
    {
        lockBtnClicked.SetActive(false);
    }

    public void EndScreenShomeBtnCallBack()
    {
        MenuManager.Instance.PushMenu(GameManager.GameState.MainMenu);
    }
}
