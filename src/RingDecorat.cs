using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ring decoration panel: crusher, then tissue, then ring colour, jewels and motifs, each with
/// its hint hand.
/// </summary>
public class RingDecorat : MonoBehaviour
{
    private static RingDecorat instance;
    public static RingDecorat Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<RingDecorat>();
            }
            return instance;
        }
    }

    public GameObject crusherHand, TissueHand, jewlsHand, motifsHand, ringHand;
    public GameObject crusherCue;

    public Image tissueRoll;
    public Sprite tissueSprite, rollSprite;

    public GameObject tissueBtn, ringcolorBtn, jewlesBtn, motifsBtn;
    public bool isTissueHandActive, isTissueUsed;

    // Side bar per item: RingColor 0, Jewels 1, Motifs 2.
    public GameObject[] sideBars;
    public GameObject sideMenuMain;

    /// <summary>
    /// The crusher is on the ring: show where to crush.
    /// </summary>
    public void AfterCrusherActive()
    {
        crusherCue.SetActive(true);
    }

    /// <summary>
    /// The seven hits are done: hand over to the tissue.
    /// </summary>
    public void AfterCrusherDone()
    {
        crusherCue.SetActive(false);
        GameManager.Instance.taskCompleteParticle.Play();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        tissueBtn.GetComponent<RingDragItems>().enabled = true;
        TissueHand.SetActive(true);
        isTissueHandActive = true;
    }
}
