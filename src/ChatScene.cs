/*
 * Plays the chat scene intro, then hands over to one of two chat controllers. Start waits 1.5 s,
 * the intro clip plays from frame 0 with its voice-over, and 6.5 s later its first child slides
 * back. One second after that the black screen is removed, and GameManager.Instance.isAngry picks
 * the angry or the calm controller.
 */
using UnityEngine;
using GAF.Core;

public class ChatScene : BaseMenu
{

    public GAFMovieClip startAnim;

    public GameObject blackScreen;

    public GameObject chattingControllerAngry;

    public GameObject chattingControllerNotAngry;
    // Start is called before the first frame update
    void Start()
    {
        
        Invoke("PlayStartAnimation",1.5f);
    }
    

    private void PlayStartAnimation()
    {
        startAnim.gotoAndPlay(0);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.scene5StartVoiceOver);
        Invoke("SendBackGirl", 6.5f);
    }

    void SendBackGirl()
    {
        startAnim.transform.GetChild(0).GetComponent<TransitionMove>().playReverse();
        Invoke("StartGamePlay",1f) ;
    }

    void StartGamePlay()
    {
        blackScreen.SetActive(false);
        if (GameManager.Instance.isAngry)
        {
            chattingControllerAngry.SetActive(true);
        }
        else
        {
            chattingControllerNotAngry.SetActive(true);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
