/*
 * Plays a background slide and then seven message pop-in tweens, one after another.
 * BGTweenEndedCallback starts message 1, and each MessageNPopCallback schedules message N+1 for
 * 1.8 s later. The sequence therefore only advances when those callbacks are called in turn.
 * Messages 1, 2, 4 and 7 ring the bell. EndScene pushes the congratulations popup 1.5 s after it
 * is called.
 */
using UnityEngine;

public class MessagingPanel : MonoBehaviour {

    public TransitionMove bgTween;
    public TransitionScale msg1Tween;
    public TransitionScale msg2Tween;
    public TransitionScale msg3Tween;
    public TransitionScale msg4Tween;
    public TransitionScale msg5Tween;
    public TransitionScale msg6Tween;
    public TransitionScale msg7Tween;

	// Use this for initialization
	void Start () {
		
	}
	
    void OnEnable()
    {
       
    }


	// Update is called once per frame
	void Update () {
		
	}

    public void BGTweenEndedCallback()
    {
        msg1Tween.playForward();
    }

    public void Message1PopCallback()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.mobileBell);

        // The method name string must match waitMessage2 exactly, because Invoke resolves it at
        // run time.
        Invoke("waitMessage2", 1.8f);
    }

    public void Message2PopCallback()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.mobileBell);
        Invoke("waitMessage3", 1.8f);
    }

    public void Message3PopCallback()
    {

        Invoke("waitMessage4", 1.8f);
    }

    public void Message4PopCallback()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.mobileBell);
        Invoke("waitMessage5", 1.8f);
    }

    public void Message5PopCallback()
    {
        Invoke("waitMessage6", 1.8f);
    }

    public void Message6PopCallback()
    {

        Invoke("waitMessage7", 1.8f);
    }

    void waitPopUp()
    {
        bgTween.playReverse();
    }

    void waitMessage2()
    {
        msg2Tween.playForward();
    }

    void waitMessage3()
    {
        msg3Tween.playForward();
    }

    void waitMessage4()
    {
       
        msg4Tween.playForward();
    }

    void waitMessage5()
    {
        msg5Tween.playForward();

    }

    void waitMessage6()
    {
        msg6Tween.playForward();

        
    }
    /// <summary>
    /// Message 7 rings when its tween starts, whereas messages 1, 2 and 4 ring in their pop
    /// callbacks before the 1.8 s wait.
    /// </summary>
    void waitMessage7()
    {
        msg7Tween.playForward();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.mobileBell);

    }

    public void EndScene()
    {
        // LevelComplte is invoked by name, so the string has to keep that exact spelling.
        Invoke("LevelComplte", 1.5f);
    }

    private void LevelComplte()
    {
        MenuManager.Instance.PushMenu(GameManager.GameState.CongratulationsPopup);
    }


}
