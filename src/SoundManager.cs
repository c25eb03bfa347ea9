using UnityEngine;

/// <summary>
/// The music, effect and loop sources and every clip the scripts play.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;
    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SoundManager>();
            }
            return instance;
        }
    }

    public AudioSource BGM;
    public AudioSource oneshot;
    // Shared by every loop (clock, snoring, rubbing, clapping): a new loop replaces the old one.
    public AudioSource otherLoop;

    public AudioClip bgm, brush, cakedoorClose, cakedoorOpen, carJeck, clapping, click, clockTicking,
        congratulations, eggscrack, endScene, endScreenVoiceOver, faceRub, giftOpen, keyPress,
        levelBtnPop, mobileBell, ohNoItsLocked, popCornPop, pouring, scene1AnimationVoice,
        scene1StartVoiceOver, scene2StartVoiceOver, scene3EndAnimVoiceOver, scene3StartAnimVoiceOver,
        scene3StartFirstAnimVoiceOver, scene3StartVoiceOver, scene4NotAngryVoiceOver,
        scene4SecondVoiceOver, scene4StartVoiceOver, scene5StartVoiceOver, scene6Animation,
        scene6StartVoiceOver, scene7EndVoiceOver, scene7StartVoiceOver, screw, snoringSound, sparkles,
        stickHit, sugerMixer, tyreFit, uiItemAppear;
    public AudioClip[] cheerleadingSounds;

    void Start()
    {
        // The saved sound setting holds from one start to the next.
        if (GameManager.Instance.gameStats.IsSoundOn == "False")
        {
            BGM.mute = true;
            oneshot.mute = true;
        }
    }

    public void Play_OneShot(AudioClip clip)
    {
        oneshot.PlayOneShot(clip);
    }

    public void Play_BGM(AudioClip clip)
    {
        BGM.clip = clip;
        BGM.Play();
    }

    public void Play_loop(AudioClip clip)
    {
        otherLoop.clip = clip;
        otherLoop.loop = true;
        otherLoop.Play();
    }

    public void SetBGMVolume(float volume)
    {
        BGM.volume = volume;
    }
}
