/*
 * Runs the car repair level as a chain of timed steps: an intro popup and scene animation, then
 * the tyre, bulb, wire and scratch repairs in that order, ending with a level-complete button.
 * Most steps are public callbacks that show the next hint hand, enable the next CarRepairItem, or
 * schedule the next private step with Invoke by method name, so the delays add up into the visible
 * timing. Progress lives in public counters and flags such as jeckCounter, jeckBack and
 * screwOnTyreNumber, reachable through the lazily found Instance. The sound toggle, the slide-out
 * menu, the task list and the store links sit alongside.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CarRepair : BaseMenu
{

    //Singleton
    private static CarRepair instance;
    
    public Sprite soundOnSprite, soundOffSprite;

    public Image soundBtn;

    public Sprite musicOnSprite, musicOffSprite;

    public Image musicBtn;
    public GameObject[] menuButtonItems;

    private bool isMenuButtonPressed;

    private bool isSideBarIn;

   public GameObject sideBarMainItemBar;

    public Image dirtOnCar;

    public GameObject dragableScrew;

    //Task List Button
    public GameObject tasklistButton;

    //Car in Minipopup
    public GameObject carInMiniPopUp;

    //Jack in minipopup
    public GameObject jeckPin;

    /// <summary>
    /// Jack height in steps. JeckUp raises it from 0 up to a cap of 4, and TapOnGoodTyre sets it to
    /// 4 before the jack is lowered.
    /// </summary>
    public int jeckCounter;

    /// <summary>
    /// Set by each accepted JeckUp press. While it is true, further presses are ignored, and JeckUp
    /// itself never clears it; TapOnGoodTyre does.
    /// </summary>
    public bool isJeckClickable;

    public GameObject jeckHandle;

    public GameObject tyreRepairPopUp;

    //Desable Scew on ground
    public int nutOnGroundNumber;

    public GameObject[] nutOnGround;

    public GameObject screwDriver;

    public GameObject pussTyre;

    public GameObject goodTyre;

    /// <summary>
    /// jeckBack switches JeckUp from raising to lowering. TapOnGoodTyre sets it once the new tyre
    /// is tapped.
    /// </summary>
    public bool isPussTyreClickable, isGoodTyreClicked, jeckBack;

    //Tyre minipopup sceen variables

    public GameObject[] screwOnTyre;

    /// <summary>
    /// Number of nuts placed on the tyre. ScrewOnGroundClicked increments it before indexing
    /// screwOnTyre, and reaching 4 finishes the tyre.
    /// </summary>
    public int screwOnTyreNumber;

    /// <summary>
    /// Turned on only when the jack leaves the screen, so ground nuts can't be placed before then.
    /// </summary>
    private bool screwOnGroundClickable;

    // Common for car repair
    public GameObject mainCar;

    public GameObject mainCarPussTyre;

    public GameObject mainCarGoodTyre;


    //blub variables
    public GameObject bulbDragable;

    public GameObject blubPopUp;

    public GameObject blub;

    public GameObject blubCrack;

    public GameObject blubCrackWithLightalpha;

    public Sprite freshBlub;

    public Sprite freshBlubWithLight;

    /// <summary>
    /// Opens when the cracked bulb is dragged out, and the first DragBlub uses it up.
    /// </summary>
    private bool isBulbDragable;

    public GameObject lightButtonOn;

    public GameObject lightInBulb;

    public GameObject lightGood;

    //Wire remove variables

    public GameObject wireDragable;

    public GameObject wirePopUp;

    public GameObject yellowLeft, yellowRight, redLeft, redRight, greenLeft, greenRight;

    public int wireCounter;

    //Scratch count
    public GameObject scratchRemoverDragable;

    public int scratchCounter;

    public GameObject fullCorrectCar;

    public GameObject fullInjirdCar;

    public GameObject levelCompleteButton;

    public GameObject  gamePlay;

    public GameObject animatinPlayBG;

    public GameObject brushHand, tyreHand, bulbHand, wireHand;

    public GameObject[] scratchHand;

    /// <summary>
    /// Limits the screw hint to the first ScrewInSide call.
    /// </summary>
    private bool oneTimeScrewHand;

    public GameObject jeckPressHand;

    public GameObject screwHand;

    public GameObject tyrePressHand;

    public GameObject nuttHand;

    public GameObject finalBlackScreen;

    public string voiceOverText;

    public UITextTypeWriter textToType;

    public GameObject lockButton;

    public GameObject adLock;

    public GameObject carSmoke;

    public GameObject taskPopup;

    public GameObject taskMenuTransitions;

    public GameObject bulbDragHand;

    public GameObject scene1Animation;

    public GameObject carRepairPanel;

    public GameObject rateUsPopUp;

    public GameObject blackScreen;


    //popup
    public UITextTypeWriter popupTextLabel;

    public string startPopupText;

    public TransitionMove startPopup;


    //Singleton for Car Repair Instance
    CarRepair() { }

    /// <summary>
    /// Found on first access with FindObjectOfType and then cached. If no CarRepair is in the scene
    /// it stays null and is looked up again on the next access.
    /// </summary>
    public static CarRepair Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CarRepair>();
            }
            return instance;
        }
    }

  
    /// <summary>
    /// Scheduled 0.5 s after Start. Slides the popup in and lowers BGM to 0.3 while the voice-over
    /// plays.
    /// </summary>
    private void StartPopUpFunc()
    {

        startPopup.playForward();
        SoundManager.Instance.BGM.volume = 0.3f;
        ShowStartPopup();
    }

    void ShowStartPopup()
    {
        
        // Typing starts 1.5 s later, about 2 s after Start. The close button cancels it if pressed
        // first.
        Invoke("StartTypingPopupText", 1.5f);

    }

    private void StartTypingPopupText()
    {
       
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene1StartVoiceOver);
       
        popupTextLabel.StartTyping(startPopupText);
       
       
    }
    // Start is called before the first frame update
    void Start()
    {

        // StartPopUpFunc fires at 0.5 s and StartGameFromStart at 1 s. Neither waits for the popup
        // to close.
        SoundManager.Instance.Play_BGM(SoundManager.Instance.bgm);
        Invoke("StartGameFromStart",1f);
        Invoke("StartPopUpFunc", 0.5f);
       
    }


    public void StartPopupCrossBtnCallBack()
    {
        // Cancelling the pending typing stops the text from starting after the popup is gone.
        // Stopping the oneshot source cuts the voice-over, and BGM goes back to 0.9.
        CancelInvoke("StartTypingPopupText");
        startPopup.playReverse();
        SoundManager.Instance.oneshot.Stop();
        SoundManager.Instance.BGM.volume = 0.9f;
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        // Starts the intro chain: the scene animation runs 0.8 s after the click, the black fade
        // at 5.3 s and the repair panel at 6.8 s.
        Invoke("SceneAnimationFunc", 0.8f);
       
    }

    void SceneAnimationFunc()
    {
        scene1Animation.SetActive(true);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene1AnimationVoice);
        Invoke("CarRepairPanelFunc", 4.5f);

    }

    void CarRepairPanelFunc()
    {
        blackScreen.SetActive(true);
        blackScreen.GetComponent<TransitionAlpha>().playForward();
        Invoke("OnCarPanel", 1.5f);
    }

    void OnCarPanel()
    {
        // Ends the intro: removes the fade screen and the scene animation, then shows the repair
        // panel.
        blackScreen.SetActive(false);
        tyrePressHand.SetActive(false);
        blackScreen.GetComponent<TransitionAlpha>().playReverse();
        scene1Animation.SetActive(false);
        carRepairPanel.SetActive(true);
    }

    public void AdLockButtonCickedBG()
    {
        adLock.SetActive(false);
        // Hides the lock overlay and shows interstitial 0. OnLockButtonClicked uses slot 1.
        ConsoliAds.Instance.ShowInterstitial(0);
    }

    public void TextStart()
    {

        // Types voiceOverText into textToType. LastFinalScenOn calls this.
        textToType.StartTyping(voiceOverText);
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

   
    /// <summary>
    /// The button's current sprite decides the on/off state. The choice is saved as the string
    /// "True" or "False", and it mutes only the oneshot source, so BGM keeps playing.
    /// </summary>
    public void InMenuSoundBtnCallBack()
    {
        if (soundBtn.sprite == soundOnSprite)
        {
            soundBtn.sprite = soundOffSprite;
            GameManager.Instance.gameStats.IsSoundOn = "False";
            SoundManager.Instance.oneshot.mute = true;
        }
        else
        {
            soundBtn.sprite = soundOnSprite;
            GameManager.Instance.gameStats.IsSoundOn = "True";
            SoundManager.Instance.oneshot.mute = false;
        }
    }

    public void InMenuHomeButtonCallBack()
    {
        MenuManager.Instance.PushMenu(GameManager.GameState.MainMenu);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
    }


    public void OnMenuButtonClicked()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        // Toggles between sliding the items out and sliding them back. Items are activated in both
        // cases so the reverse transition can run on them.
        if (isMenuButtonPressed == false)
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

    public void OnLockButtonClicked()
    {
        ConsoliAds.Instance.ShowInterstitial(1);
      
        lockButton.SetActive(false);
    }
    
    public void StartGameFromStart()
    {
       
        sideBarMainItemBar.GetComponent<TransitionMove>().playForward();
        brushHand.SetActive(true);
    }

    public void SideBarMainItemBarIn()
    {
        // Runs only once. Later calls leave the side bar as it is.
        if (isSideBarIn == false)
        {
            isSideBarIn = true;
            // GetComponentsInChildren runs again on every pass and picks up only active children.
            for (int i = 0; i < sideBarMainItemBar.transform.GetComponentsInChildren<TransitionScale>().Length; i++)
            {
                sideBarMainItemBar.transform.GetComponentsInChildren<TransitionScale>()[i].playForward();
            }
        }

    }

    public void TakListButtonClickedCallBack()
    {
        
        tasklistButton.GetComponent<TransitionRotate>().playForward();
        taskPopup.SetActive(true);
        // The four TransitionMove components on taskMenuTransitions are used by index, so their
        // order on the object matters. Index 0 opens the list, 1 runs through
        // TaskMenuTransitionController, 2 closes it, and 3 runs through ReverseTaskMenu.
        taskMenuTransitions.GetComponents<TransitionMove>()[0].playForward();

        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);

    }

    public void OnTaskListCloseButtonCallBack()
    {
        
        tasklistButton.GetComponent<TransitionRotate>().playForward();
        taskMenuTransitions.GetComponents<TransitionMove>()[2].playForward();

        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);

    }

    public void TaskMenuTransitionController()
    {
        taskMenuTransitions.GetComponents<TransitionMove>()[1].playForward();
    }

    public void ReverseTaskMenu()
    {
        taskMenuTransitions.GetComponents<TransitionMove>()[3].playForward();
        // The popup is hidden 0.4 s after the last reverse move starts.
        Invoke("TaskListTransitionComplete",0.4f);
    }

    void TaskListTransitionComplete()
    {
        taskPopup.SetActive(false);
    }

    public void JeckUp()
    {
        // jeckBack decides whether a press raises or lowers the car.
        if (jeckBack == false)
        {
            if (isJeckClickable == false)

            {
                isJeckClickable = true;

                // Raising: from 0, presses play Carup1 to Carup3 with the matching jack pin
                // states, and the hint hand goes away at step 3. A press at 3 only moves the
                // counter to 4, with no animation.
                if (jeckCounter < 4)
                {
                    jeckCounter++;

                    if (jeckCounter == 1)
                    {
                        carInMiniPopUp.GetComponent<Animator>().Play("Carup1");
                        jeckPin.GetComponent<Animator>().Play("jeckup1");
                        jeckHandle.GetComponent<TransitionRotate>().playForward();
                        SoundManager.Instance.Play_OneShot(SoundManager.Instance.carJeck);
                    }
                    else if (jeckCounter == 2)
                    {
                        carInMiniPopUp.GetComponent<Animator>().Play("Carup2");
                        jeckPin.GetComponent<Animator>().Play("jeckup2");
                        jeckHandle.GetComponent<TransitionRotate>().playForward();
                        SoundManager.Instance.Play_OneShot(SoundManager.Instance.carJeck);
                    }
                    else if (jeckCounter == 3)
                    {
                        carInMiniPopUp.GetComponent<Animator>().Play("Carup3");
                        jeckPin.GetComponent<Animator>().Play("jeckup3");
                        jeckHandle.GetComponent<TransitionRotate>().playForward();
                        SoundManager.Instance.Play_OneShot(SoundManager.Instance.carJeck);
                        jeckPressHand.SetActive(false);
                    }
                }
            }
        }
        else if(jeckBack == true && isJeckClickable == false)
            {
                isJeckClickable = true;

                // Lowering: from 4, presses play "Carup3 0", "Carup2 0" and "Carup1 0" in turn.
                // Reaching 1 schedules RemoveJeckFromScreen 2 s later. A press at 1 only drops the
                // counter to 0.
                if (jeckCounter > 0)
                {
                    jeckCounter--;

                    if (jeckCounter == 3)
                    {
                        carInMiniPopUp.GetComponent<Animator>().Play("Carup3 0");
                        jeckPin.GetComponent<Animator>().Play("jeckup3 0");
                        jeckHandle.GetComponent<TransitionRotate>().playForward();
                        SoundManager.Instance.Play_OneShot(SoundManager.Instance.carJeck);
                    }
                    else if (jeckCounter == 2)
                    {
                        carInMiniPopUp.GetComponent<Animator>().Play("Carup2 0");
                        jeckPin.GetComponent<Animator>().Play("jeckup2 0");
                        jeckHandle.GetComponent<TransitionRotate>().playForward();
                        SoundManager.Instance.Play_OneShot(SoundManager.Instance.carJeck);
                    }
                    else if (jeckCounter == 1)
                    {
                        carInMiniPopUp.GetComponent<Animator>().Play("Carup1 0");
                        jeckPin.GetComponent<Animator>().Play("jeckup1 0");
                        jeckHandle.GetComponent<TransitionRotate>().playForward();
                        SoundManager.Instance.Play_OneShot(SoundManager.Instance.carJeck);
                        jeckPressHand.SetActive(false);
                        Invoke("RemoveJeckFromScreen",2f);
                    }
                }
            }
        
    }

    void RemoveJeckFromScreen()
    {
        // Slides the jack's parent out, unlocks taps on the ground nuts and shows the nut hint.
        jeckPin.transform.parent.gameObject.GetComponent<TransitionMove>().playReverse();
        screwOnGroundClickable = true;
        nuttHand.SetActive(true);
    }

    public void TyrePopUpINSideComplete()
    {
        tyreRepairPopUp.transform.GetChild(1).GetComponent<TransitionMove>().playForward();
    }

    public void TapOnPussTyre()
    {
        if (isPussTyreClickable)
        {
            isPussTyreClickable = false;
            pussTyre.GetComponent<TransitionMove>().playForward();
            tyrePressHand.SetActive(false);
        }
    }

    public void GoodTyreIn()
    {
        goodTyre.GetComponent<TransitionMove>().playForward();
    }

    public void TapOnGoodTyre()
    {
        if (isGoodTyreClicked == false)
        {
            goodTyre.GetComponent<TransitionScale>().playForward();
            isGoodTyreClicked = true;

            jeckBack = true;
            jeckCounter = 4;
            isJeckClickable = false;
            tyrePressHand.SetActive(false);
            SoundManager.Instance.Play_OneShot(SoundManager.Instance.tyreFit);
        }
    }
    
    public void ScrewOnGroundClicked(GameObject screwClickedNumber)
    {
        if (screwOnGroundClickable)
        {
            // Example: starting at 0, the first nut shows screwOnTyre[1] and the fourth shows
            // screwOnTyre[4]. The array therefore needs at least 5 entries, and element 0 is never
            // turned on here.
            screwOnTyreNumber++;
            nuttHand.SetActive(false);
            screwClickedNumber.SetActive(false);
            screwOnTyre[screwOnTyreNumber].SetActive(true);
            SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);

            if (screwOnTyreNumber == 4)
            {
                tyreRepairPopUp.transform.GetChild(0).GetComponent<TransitionMove>().playReverse();
                // Moves child 2 under child 0 so it leaves with the closing panel.
                // TyreCorrectionComplete then runs 2 s later.
                tyreRepairPopUp.transform.GetChild(2).transform.SetParent(tyreRepairPopUp.transform.GetChild(0).transform);
                Invoke("TyreCorrectionComplete", 2);
            }
        }
    }

    void TyreCorrectionComplete()
    {
        // Swaps in the good tyre on the main car and unlocks the bulb step by enabling the bulb's
        // CarRepairItem.
        tyreRepairPopUp.SetActive(false);
        mainCar.GetComponent<TransitionRotate>().playForward();
        mainCarPussTyre.SetActive(false);
        mainCarGoodTyre.SetActive(true);
        bulbDragable.GetComponent<CarRepairItem>().enabled = true;
        sideBarMainItemBar.GetComponent<TransitionMove>().playForward();
        bulbHand.SetActive(true);
    }

    public void BlubPopUpCameIn()
    {
        blubCrack.GetComponent<TransitionMove>().playForward();
    }

    public void BlucbCrackDrag()
    {
       
        blubCrack.SetActive(false);
        blubCrackWithLightalpha.GetComponent<TransitionMove>().playForward();

        // The sprite changes to a fresh bulb 1 s later. The drag hint appears at 3 s unless
        // DragBlub cancels it first.
        isBulbDragable = true;
        Invoke("ChangeBlubSprite", 1f);
        Invoke("BulbHandShow",3f);
    }

    void BulbHandShow()
    {
        bulbDragHand.SetActive(true);
    }

    void ChangeBlubSprite()
    {
        blub.GetComponent<Image>().sprite = freshBlub;
        blubCrackWithLightalpha.SetActive(false);
    }

    public void DragBlub()
    {
        if(isBulbDragable)
        {
            // Only the first drag after the crack is removed counts.
            isBulbDragable = false;
            bulbDragHand.SetActive(false);
            CancelInvoke("BulbHandShow");

            SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
            GameManager.Instance.taskCompleteParticle.Play();
            blub.GetComponent<TransitionMove>().playForward();
            lightButtonOn.SetActive(true);
        }
    }

    public void LightOn()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        lightButtonOn.SetActive(false);
        lightInBulb.SetActive(true);
        blub.GetComponent<Image>().sprite = freshBlubWithLight;
        lightGood.SetActive(true);
        // BlubComplete follows 1 s later, and BulbPopUpClose runs 1 s after that, which unlocks
        // the wire step.
        Invoke("BlubComplete", 1f);

    }

    void BlubComplete()
    {
        GameManager.Instance.TaskCompleteParticle();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();
        blubPopUp.transform.GetChild(0).GetComponent<TransitionMove>().playReverse();
        sideBarMainItemBar.GetComponent<TransitionMove>().playForward();

        Invoke("BulbPopUpClose", 1f);
    }

    void BulbPopUpClose()
    {
        blubPopUp.SetActive(false);
        wireDragable.GetComponent<CarRepairItem>().enabled = true;
        wireHand.SetActive(true);
    }

    public void WireComplete()
    {
        GameManager.Instance.TaskCompleteParticle();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();
        wirePopUp.transform.GetChild(0).GetComponent<TransitionMove>().playReverse();
        // Unlocks scratch removal and shows every scratch hint at once. WireFisnish hides the
        // popup and the car smoke 2 s later.
        scratchRemoverDragable.GetComponent<CarRepairItem>().enabled = true;

        for (int i = 0; i < scratchHand.Length; i++)
        {
            scratchHand[i].SetActive(true);
        }
        Invoke("WireFisnish", 2f);
    }

    void WireFisnish()
    {
        sideBarMainItemBar.GetComponent<TransitionMove>().playForward();
        wirePopUp.SetActive(false);
        carSmoke.SetActive(false);
    }
    

    /// <summary>
    /// Swaps the damaged car for the repaired one, hides the side bar and shows the level-complete
    /// button.
    /// </summary>
    public void ScratchComplete()
    {
        scratchRemoverDragable.SetActive(false);
        fullCorrectCar.SetActive(true);
        fullInjirdCar.SetActive(false);
        sideBarMainItemBar.GetComponent<TransitionMove>().playReverse();
        levelCompleteButton.SetActive(true);

    }

    public void OnLevelCompleteButtonClicked()
    {
        // Unlocks level 2 by storing the string "False" in the game stats, then shows the
        // congratulations popup.
        GameManager.Instance.gameStats.IsLevel2locked = "False";
        MenuManager.Instance.PushMenu(GameManager.GameState.CongratulationsPopup);
      
    }

    /// <summary>
    /// Hides the animation background and shows the final black screen while the voice-over text
    /// types.
    /// </summary>
    void LastFinalScenOn()
    {
        animatinPlayBG.SetActive(false);
        finalBlackScreen.SetActive(true);
        TextStart();
    }
  
    public void JeckMoveIn() 
    {
        jeckPressHand.SetActive(true);
    }


    public void ScrewInSide()
    {
        if (oneTimeScrewHand == false)
        {
            oneTimeScrewHand = true;
            screwHand.SetActive(true);
        }
    }

    public void NewTyreIn()
    {
        
            tyrePressHand.SetActive(true);
        
       
    }

    /// <summary>
    /// Shows the jack press hint again once the new tyre scales down, ready for the lowering
    /// presses.
    /// </summary>
    public void NewTyreScaleDown()
    {
        jeckPressHand.SetActive(true);
    }

	//Promotional Games

	public void NewNeighbour()
	{

		// The promotional buttons open store pages through Application.OpenURL.
		Application.OpenURL("https://store.example/apps/new-neighbor-love-mystery");

	}

	public void High3()
	{

		Application.OpenURL("https://store.example/apps/high-school-secret-admirer");
		
	}

	public void PoolParty()
	{

		Application.OpenURL("https://store.example/apps/high-school-mystery-breakup");
		
	}

	public void OnLastHomeButtonClicked()
	{
		// Pressing home on the final screen first asks for a rating. NoRate then goes to the main
		// menu, and YesRate opens a store page without leaving the scene.
		rateUsPopUp.SetActive(true);
		SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
	}

	public void NoRate()
	{
		MenuManager.Instance.PushMenu(GameManager.GameState.MainMenu);
		SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
	}

	public void YesRate()
	{
		
		Application.OpenURL("https://store.example/apps/high-school-breakup-vampire");
		SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
	}

}
