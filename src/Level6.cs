/*
 * Runs the level's opening on timers. Half a second after Start, the popup slides in and
 * background music drops to 0.3. After another 1.5 seconds the voice-over plays and the text
 * starts typing. Closing the popup restores the volume and starts the animation. Thirty seconds
 * later the level is completed.
 */
using UnityEngine;

public class Level6 : BaseMenu {

	public UITextTypeWriter popupTextLabel;
	public string startPopupText;
	public TransitionMove startPopup;
	public GameObject animationStart;

	void ShowStartPopup ()
	{
          Invoke("StartTypingPopupText",1.5f);
	}

	void StartTypingPopupText()
	{
		
		SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene6StartVoiceOver);
		popupTextLabel.StartTyping (startPopupText);

	}

	public void StartPopupCrossBtnCallBack()
	{
		// If the popup is closed within 1.5 seconds, the pending typing and voice-over never
		// start.
		CancelInvoke("StartTypingPopupText");
		startPopup.playReverse();
		SoundManager.Instance.BGM.volume=.9f;
		SoundManager.Instance.oneshot.Stop();
		Invoke("StartAnimation", .5f);
		SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);



	}


	void StartAnimation()
	{
		AnimationStartFunc();
	}



	void Start ()
	{
		Invoke("StartPopUpFunc", 0.5f);
	}

	void StartPopUpFunc()
	{
		startPopup.playForward();
		SoundManager.Instance.BGM.volume=.3f;
		ShowStartPopup ();

	}

	public void AnimationStartFunc()
	{
		animationStart.SetActive(true);
		SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene6Animation);
		// A fixed 30-second timer, not tied to the animation's actual length.
		Invoke("LevelComplete",30f);

	}
	public void LevelComplete()
	{
		animationStart.SetActive(false);
		// The unlock flag is stored as the string "False", not as a bool.
		GameManager.Instance.gameStats.IsLevel7locked = "False";
			MenuManager.Instance.PushMenu (GameManager.GameState.CongratulationsPopup);
	}

}
