/*
 * Runs the health care level. A timed intro plays first; then the player works through draggable
 * tool tasks, each unlocking the next; then an end animation plays before returning to the map.
 * The intro is a chain of name-based Invoke calls: 1.5 s to PlayStartAnimation, 5.5 s to
 * SendBackGirl, 1 s to StartAnimation, then 8.5 s to StartGamePlay. StartGamePlay shows the tool
 * grid and wires the injection lever. HealthCareSceneItems reaches this component through Instance
 * to open panels and start timers. Progress is kept by toggling enabled on mainGridItems and
 * showing the next hint in hands. A rewarded ad hides whichever lock button was clicked last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GAF.Core;
public class HealthCareScene : BaseMenu
{
    #region Singleton
    private static HealthCareScene instance;
    HealthCareScene()
    { }

    // Lazy Singleton
    public static HealthCareScene Instance
    {
        // Lazily looks the component up with FindObjectOfType the first time and caches it.
        // Instance stays null if the scene has no HealthCareScene.
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<HealthCareScene>();
            }
            return instance;
        }
    }
    #endregion

    public GameObject gamePlayBG;
    public GameObject animationPanel;
    public GAFMovieClip scene_Start;
    public GAFMovieClip scene_End;
    public Image nose;
    public GameObject sweat;
    public Image tissueRoll;
    public Sprite tissueRollSprite;
    public Sprite tissueSprite;
    public GameObject sadLips;
    public GameObject bpChecker;
    public GameObject bpCheckerCounter;

    public GameObject blackScreen;
    public GAFMovieClip startAnim;
    public GameObject mainGrid;
    /// <summary>
    /// Toggling enabled locks or unlocks a tool for dragging. Tissue disables 0 and enables 1,
    /// thermometer completion enables 2, injection completion disables 2, BP completion enables 4,
    /// and the lock button enables 3.
    /// </summary>
    public HealthCareSceneItems[] mainGridItems;
    public TransitionMove[] mainGridItemTransitions;

    public GameObject subGridThermoMeter;
    public Sprite[] thermoMeterSprites;
    public TransitionMove thermoMeter;

    public GameObject injectionPanel;
    public Image injectionPanelBG;
    public Sprite injectionPanelBGHandSprite;
    public Image injectionBottleLiquid;
    public Image injectionLiquid;
    /// <summary>
    /// Gates InjectionLiquidGrideDoneBtnCallBack until a liquid is picked.
    /// </summary>
    bool liquidSelected;
    public TransitionMove injectionBottle;
    public Sprite[] injectionBottleLiquidSprites;
    /// <summary>
    /// Index shared by injectionBottleLiquidSprites and injectionLiquidSprites, so both arrays must
    /// line up.
    /// </summary>
    int liquidIndex;
    public GameObject injectionLiquidGrid;
    public TransitionMove injection;
    public Sprite[] injectionLiquidSprites;
    public Button injectionLever;

    public GameObject soupPanel;
    /// <summary>
    /// Raised by soup ingredients named 1, 5 and 7. Reaching 3 starts the soup finish.
    /// </summary>
    public int soupItemsCounter;

    public GameObject[] hands;

    public GameObject levelCompletBtn;

    public GameObject[] lockBtns;
    /// <summary>
    /// Set by SubItemsLockBtnCallBack and hidden by RewardUser, so the reward applies to the most
    /// recent click.
    /// </summary>
    GameObject lockBtnClicked;
    void Start()
    {
        // Invoke calls methods by string name, so renaming any method in the intro chain silently
        // breaks it.
        Invoke("PlayStartAnimation", 1.5f);
        // AdsRemoved is stored as text. Only the exact string "True" hides the lock buttons.
        if (GameManager.Instance.gameStats.AdsRemoved == "True")
        {
            foreach (GameObject go in lockBtns)
            {
                go.SetActive(false);
            }
        }
        GameManager.Instance.googleAnalytic.LogScreen("Health Care Scene");
    }
    void PlayStartAnimation()
    {
        startAnim.gotoAndPlay(0);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene3StartVoiceOver);
        Invoke("SendBackGirl", 5.5f);
    }
    void SendBackGirl()
    {
        startAnim.transform.GetChild(0).GetComponent<TransitionMove>().playReverse();
        Invoke("StartAnimation", 1f);
    }
    void StartAnimation()
    {
        blackScreen.SetActive(false);
        scene_Start.gameObject.SetActive(true);
        scene_Start.gotoAndPlay(0);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene3StartAnimVoiceOver);
        Invoke("StartGamePlay", 8.5f);
    }
    void StartGamePlay()
    {
        scene_Start.gameObject.SetActive(false);
        animationPanel.SetActive(false);
        gamePlayBG.SetActive(true);
        PlayMainGridItemsTransition(true);

        // The lever starts out filling the syringe. SendBackInjectionBottle later swaps this
        // listener for InjectInHand.
        injectionLever.onClick.AddListener(InjectionPullBtnCallBack);
    }
    void OnEnable()
    {
        // RewardUser is subscribed only while this component is enabled, so rewards finishing
        // while it is disabled are not applied.
        ConsoliAds.onRewardedVideoAdShownEvent += RewardUser;
    }
    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdShownEvent -= RewardUser;
    }
    void Update()
    {

    }

    /// <summary>
    /// Plays every main grid transition in the same direction: forward slides the tools in, reverse
    /// hides them.
    /// </summary>
    public void PlayMainGridItemsTransition(bool isForward)
    {
        foreach (TransitionMove item in mainGridItemTransitions)
        {
            if (isForward)
            {
                item.playForward();
            }
            else
            {
                item.playReverse();
            }
        }
    }

    /// <summary>
    /// index picks the thermometer reading sprite. It must be within thermoMeterSprites.
    /// </summary>
    public void SubThermoMeterbtnCallBack(int index)
    {
        thermoMeter.GetComponent<Image>().sprite = thermoMeterSprites[index];
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();
    }
    /// <summary>
    /// Closes the reading grid and restores the main grid. It locks the thermometer item, then
    /// after 5 s PlayReverseThermoMeter unlocks the injection and shows its hint.
    /// </summary>
    public void ThermoMeterDoneBtnCallBack()
    {
        subGridThermoMeter.SetActive(false);
        mainGrid.SetActive(true);
        PlayMainGridItemsTransition(true);
        mainGridItems[1].enabled = false;
        Invoke("PlayReverseThermoMeter", 5f);
    }
    void PlayReverseThermoMeter()
    {
        thermoMeter.playReverse();
        mainGridItems[2].enabled = true;
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();
        hands[2].SetActive(true);
    }


    public void InjectionLiquidBtnCallBack(int index)
    {
        // The Done button below does nothing until a liquid has been picked. liquidIndex chooses
        // the matching syringe sprite later.
        liquidSelected = true;
        liquidIndex = index;
        injectionBottleLiquid.sprite = injectionBottleLiquidSprites[index];
        // Slides the bottle in as soon as any liquid is picked. Picking again only changes the
        // sprite and index.
        injectionBottle.playForward();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();
    }
    public void InjectionLiquidGrideDoneBtnCallBack()
    {
        if (liquidSelected)
        {
            injectionLiquidGrid.SetActive(false);
            // Ignored until a liquid has been picked.
            injection.playForward();
        }
    }
    public void InjectionPullBtnCallBack()
    {
        injectionLever.interactable = false;
        injectionLever.GetComponent<TransitionMove>().playForward();
        // A tick every 0.1 s moves 0.02 fill from bottle to syringe. From empty, the syringe
        // reaches 1 after about 50 ticks, roughly 5 s.
        InvokeRepeating("FillLiquidInInjection", 0f, 0.1f);

    }
    void FillLiquidInInjection()
    {
        injectionLiquid.sprite = injectionLiquidSprites[liquidIndex];
        injectionBottleLiquid.fillAmount -= .02f;
        injectionLiquid.fillAmount += .02f;
        // Image.fillAmount is clamped to 0..1, so this check is eventually met even if float steps
        // fall just short.
        if (injectionLiquid.fillAmount >= 1f)
        {
            CancelInvoke("FillLiquidInInjection");
            Invoke("SendBackInjectionBottle", 2f);
        }

    }
    void SendBackInjectionBottle()
    {
        injectionBottle.playReverse();
        injectionPanelBG.sprite = injectionPanelBGHandSprite;
        injectionLever.interactable = true;
        // Swaps the lever's action so the next press empties the syringe into the hand instead of
        // refilling it.
        injectionLever.onClick.RemoveListener(InjectionPullBtnCallBack);
        injectionLever.onClick.AddListener(InjectInHand);
    }
    void InjectInHand()
    {
        injectionLever.interactable = false;
        injectionLever.GetComponent<TransitionMove>().playReverse();
        InvokeRepeating("FillLiquidInHand", 0f, 0.1f);
    }
    void FillLiquidInHand()
    {
        // Drains 0.02 every 0.1 s, so a full syringe empties in about 50 ticks. Clamping at 0 ends
        // the loop.
        injectionLiquid.fillAmount -= .02f;

        if (injectionLiquid.fillAmount <= 0f)
        {
            CancelInvoke("FillLiquidInHand");
            Invoke("ShutDownInjectionPanel", 1f);
        }
    }
    void ShutDownInjectionPanel()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();
        injectionPanel.SetActive(false);
        sweat.SetActive(false);
        // Locks the injection tool once used and shows the hint for the next task.
        mainGridItems[2].enabled = false;
        hands[3].SetActive(true);
    }


    /// <summary>
    /// Started by name from HealthCareSceneItems 2 s after the BP checker is dropped on its target.
    /// It shows the counter, then finishes 2 s later.
    /// </summary>
    public void ShowBPOperatorCounter()
    {
        bpCheckerCounter.SetActive(true);
        Invoke("PlayBPOperatorReverseAnimation", 2f);
    }
    void PlayBPOperatorReverseAnimation()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();
        // Plays the checker's TransitionMove forward, unlocks the soup item and shows its hint.
        bpChecker.GetComponent<TransitionMove>().playForward();
        mainGridItems[4].enabled = true;
        hands[4].SetActive(true);
    }
    /// <summary>
    /// Invoked 5 s after the third soup ingredient lands. The panel's child slides out, and the
    /// panel itself is turned off 0.55 s later.
    /// </summary>
    public void ReverseSoupPanel()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();
        soupPanel.transform.GetChild(0).GetComponent<TransitionMove>().playReverse();
        levelCompletBtn.SetActive(true);
        Invoke("TurnOffSoupPanel", .55f);
    }
    void TurnOffSoupPanel()
    {
        soupPanel.SetActive(false);
    }



    public void LevelCompleteBtnCallBack()
    {
        //Show congratulations popup
        MenuManager.Instance.PushMenu(GameManager.GameState.CongratulationsPopup);
    }

    /// <summary>
    /// Swaps gameplay for the end clip, then moves to the map screen after 11 s.
    /// </summary>
    public void PlayEndAnimation()
    {
        gamePlayBG.SetActive(false);
        animationPanel.SetActive(true);
        scene_End.gameObject.SetActive(true);
        scene_End.gotoAndPlay(0);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene3EndAnimVoiceOver);
        Invoke("GoToMap", 11f);
    }
    void GoToMap()
    {
        MenuManager.Instance.PushMenu(GameManager.GameState.MapScreen);
    }

    /// <summary>
    /// Plays five pop sounds 0.2 s apart, about 1 s in total.
    /// </summary>
    IEnumerator PlaySounds()
    {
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
    /// <summary>
    /// Uses the first lock button to unlock mainGridItems[3], then shows an interstitial ad.
    /// </summary>
    public void MainItemLockBtnCallBack()
    {
        lockBtns[0].SetActive(false);
        mainGridItems[3].enabled = true;
        ConsoliAds.Instance.ShowInterstitial(1);

    }    
    /// <summary>
    /// Remembers the lock button's parent object. RewardUser hides it when the rewarded video
    /// reports it was shown.
    /// </summary>
    public void SubItemsLockBtnCallBack(Transform sender)
    {        
        lockBtnClicked = sender.parent.gameObject;
        ConsoliAds.Instance.ShowRewardedVideo(2);
    }
    void RewardUser()
    {
        lockBtnClicked.SetActive(false);
    }
}
