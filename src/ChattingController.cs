/*
 * Reveals a chat one message every five seconds and then moves to the cinema scene. Before each
 * reveal, HandControllerAfterMovie checks whether the message index is listed in girlMsgNumber;
 * any other index counts as a boy message and rings the phone. When the number of shown messages
 * equals startMapLevel, PushCinemaScene is scheduled four seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChattingController : MonoBehaviour
{
	public TransitionRotate hand;
	public GameObject[] messagesForMovie;
	public int messageNumber;
	private int chatComplete;
	bool isHandUp;
	public int[] girlMsgNumber;
	public int startMapLevel;
	public bool isHandRotateContinuosly;
	
	void Start ()
	{
		StartCoroutine(SMSControllerForMovie());
	}
	
	void Update ()
	{
		
	}
	
	IEnumerator SMSControllerForMovie()
	{
		// After each wait, the TransitionMove is replayed on every message shown so far, including
		// the newest one. Messages without a TransitionMove are skipped. The loop keeps revealing
		// messages even after the scene push is scheduled.
		while(messageNumber < messagesForMovie.Length)
		{
			messagesForMovie[messageNumber].SetActive(true);
			messagesForMovie[messageNumber].GetComponent<TransitionScale>().playForward();
            // Runs before messageNumber is incremented, so it checks the index of the message just
            // revealed.
            HandControllerAfterMovie();
			messageNumber++;
			yield return new WaitForSeconds(5);
			for(int a = 0; a < messageNumber; a++)
			{
				if(messagesForMovie[a].GetComponent<TransitionMove>() != null)
				{
					messagesForMovie[a].GetComponent<TransitionMove>().playForward();
				}
			}
			if(messageNumber == startMapLevel)
			{
				Invoke("PushCinemaScene", 4);
			}
		}
	}

	void PushCinemaScene()
	{
		MenuManager.Instance.PushMenu(GameManager.GameState.CinemaScene);
	}
	
	void HandControllerAfterMovie()
	{
        // Listed indices return early, so they skip the bell. isHandUp changes only when
        // isHandRotateContinuosly is set.
        for (int a = 0; a < girlMsgNumber.Length; a++)
        {
            if(messageNumber == girlMsgNumber[a])
			{
				print("Girl Message!!!");
                if(isHandRotateContinuosly)
				{
					isHandUp = false;
				}
				return;
			}
        }
		print("Boy Message!!!");
		SoundManager.Instance.Play_OneShot(SoundManager.Instance.mobileBell);
		if(isHandRotateContinuosly)
		{
			isHandUp = true;
		}
    }

}
