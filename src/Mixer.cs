/*
 * Holds the references for a mixing step behind a lazily found singleton. Start hides the
 * chocolate and egg draggables, the butter in the bowl, both mixer tools and the next button. It
 * also fades four draggable images to near transparency. NextScene hides this object and shows the
 * cafeteria scene's pancakeBakingPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mixer : MonoBehaviour {

    #region instance
    private static Mixer instance;

    /// <summary>
    /// Searches with FindObjectOfType only while the cached field is null. If no active Mixer
    /// exists, it returns null and searches again on the next access.
    /// </summary>
    public static Mixer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Mixer>();
            }

            return Mixer.instance;
        }

    }
    #endregion

    public GameObject butterDragable;
    public GameObject choclateDragable;
    public GameObject eggDragable;
    public GameObject powderDragable;
    public GameObject milkBottleDragable;
    public GameObject sugarDragable;

    public GameObject butterInBowl;
    public GameObject choclateInBowl;
    public GameObject eggInBowl;
    public GameObject powderInBowl;
    public GameObject milkInBowl;
    public GameObject sugarInbowl;

    public int buttonNumber;
    public GameObject[] buttons;

    public Transform tempParent;
    public Transform finalParent;
    public GameObject eggCrack;
    public GameObject powderDropParticle;

    public GameObject milkBottle;
    public GameObject mixerTool;
    public GameObject cakeMixer;
    public GameObject nextButton; 

    private Mixer()
    {
    }

	// Use this for initialization
	void Start () {
        // Color32 alpha 1 out of 255 leaves these images about 0.4% opaque, nearly invisible,
        // while the ones kept active still take input.
        choclateDragable.GetComponent<Image>().color = new Color32(255, 255, 255, 1);
        eggDragable.GetComponent<Image>().color = new Color32(255, 255, 255, 1);
        powderDragable.GetComponent<Image>().color = new Color32(255, 255, 255, 1);
        milkBottleDragable.GetComponent<Image>().color = new Color32(255, 255, 255, 1);
        choclateDragable.SetActive(false);
        eggDragable.SetActive(false);

        butterInBowl.SetActive(false);
        mixerTool.SetActive(false);
        cakeMixer.SetActive(false);
        nextButton.SetActive(false);

	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void NextScene()
    {
        // SetActive(false) does not end this method, so the next line still runs after the object
        // is hidden.
        this.gameObject.SetActive(false);
        CafeteriaScene.Instance.pancakeBakingPanel.SetActive(true);
    }
}
