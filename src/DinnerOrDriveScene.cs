/*
 * Runs a timed intro and then offers a choice between dinner and a drive. Start waits 1.5 s before
 * playing the GAF clip and voice-over. After 3.2 s more, the first child's TransitionMove is
 * reversed, and 1 s after that blackScreen is hidden. The two buttons push DinnerScene or
 * CarScene.
 */
using UnityEngine;
using GAF.Core;

public class DinnerOrDriveScene : BaseMenu
{

    public GameObject blackScreen;
    public GAFMovieClip startAnim;
    public GameObject choices_Hand;
    // Use this for initialization
    void Start()
    {
        Invoke("PlayStartAnimation", 1.5f);
        GameManager.Instance.googleAnalytic.LogScreen("Dinner Or Drive Scene");
        // This timer is counted from Start, separate from the intro chain, so the hint hand
        // appears at 10 s in any case.
        Invoke("ShowHand", 10.0f);
    }

    void ShowHand()
    {
        choices_Hand.SetActive(true);
    }

    void PlayStartAnimation()
    {
        startAnim.gotoAndPlay(0);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene2StartVoiceOver);
        Invoke("SendBackGirl", 3.2f);
        
    }

    void SendBackGirl()
    {
        startAnim.transform.GetChild(0).GetComponent<TransitionMove>().playReverse();
        Invoke("StartGamePlay", 1f);
    }

    void StartGamePlay()
    {
        blackScreen.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region Button_CallBacks
    public void DinnerBtnCallBack()
    {
        MenuManager.Instance.PushMenu(GameManager.GameState.DinnerScene);
    }


    public void DriveBtnCallBack()
    {
        MenuManager.Instance.PushMenu(GameManager.GameState.CarScene);
    }
    #endregion
}
