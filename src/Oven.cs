/*
 * Controls an oven step. Start shows the cake shape at the saved "Cake" PlayerPrefs index and
 * points a hand hint at the on button. The smily object moves with a TransitionMove, and Update
 * polls its position. Its first arrival at smilyEndPosition heats the oven and allows the door
 * click. After that it swaps happy and sad sprites along x and shows the next button on a later
 * arrival. Click handlers set flags that gate each following step, and NextButton hands over to
 * the cafeteria's pancake pouring panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Oven : MonoBehaviour {

    #region instance
    private static Oven instance;

    public static Oven Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Oven>();
            }

            return Oven.instance;
        }

    }
    #endregion


    public GameObject[] shapes ;
    public GameObject[] cakeInsideOven;
    public GameObject onButton, offButton;
    public GameObject simpleOvenInside;
    public Sprite hotOvenInside;
    public GameObject smilyEndPosition;
    public GameObject openDoor, closeDoor, smily;
    bool offButtonClickable;
    bool clickOnButtonPress;
    bool isSmilyOnEndPosition;
    public GameObject tray;
    bool ovenCloseDoorClickable;
    bool smilyChangeOn;
    int clickOnButton;
    public Sprite happy, sad;
    public bool isOvenOpenDoorClick;
    public GameObject happyPosition;
    public GameObject sadPosition;
    bool isSceneDone;
    public GameObject nextButton;
    public GameObject handIndicatorOvenOn;
    public GameObject handIndicatorOpenDoor;
    public GameObject handIndicatorCloseDoor;

    private Oven()
    {
    }

	// Use this for initialization
	void Start () {
        // PlayerPrefs.GetInt returns 0 when the key is absent, and an index outside shapes throws.
        shapes[PlayerPrefs.GetInt("Cake")].SetActive(true);
        offButton.SetActive(false);
        closeDoor.SetActive(true);
        openDoor.SetActive(false);
        // The tween starts disabled; the first OnButton press enables it.
        smily.GetComponent<TransitionMove>().enabled = false;
        tray.GetComponent<CakeMakingController>().enabled = false;
        nextButton.SetActive(false);

        handIndicatorOvenOn.SetActive(true);
        handIndicatorOpenDoor.SetActive(false);
        handIndicatorCloseDoor.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

        // Unity's Vector3 == compares approximately, so this fires when the tween lands on the end
        // point. isSmilyOnEndPosition keeps this branch to a single run.
        if(smily.transform.position == smilyEndPosition.transform.position && !isSmilyOnEndPosition)
        {
            // Sending the smily back to its start means the second arrival check below needs the
            // playForward that OnButton issues once clickOnButton is at least 1.
            smily.GetComponent<TransitionMove>().resetPositionToBegin();
            simpleOvenInside.GetComponent<Image>().sprite = hotOvenInside;
            isSmilyOnEndPosition = true;
            ovenCloseDoorClickable = true;
            onButton.SetActive(true);
           
            offButton.SetActive(false);
            handIndicatorOpenDoor.SetActive(true);
        }
        else if(isSmilyOnEndPosition)
        {
            // The further threshold is checked first: happy from x -37, sad from x 72.24.
            if (smily.transform.position.x >= 72.24f && smilyChangeOn)
            {
                smily.GetComponent<Image>().sprite = sad;
            }
            else if (smily.transform.position.x >= -37 && smilyChangeOn)
            {
                smily.GetComponent<Image>().sprite = happy;
            }

            // isSceneDone keeps the next button activation to a single time.
            if(smily.transform.position == smilyEndPosition.transform.position && !isSceneDone)
            {
                isSceneDone = true;
                nextButton.SetActive(true);
            }

        }



	}

    /// <summary>
    /// The first press only enables the smily tween. After the first run finishes and OpenDoorClick
    /// raises clickOnButton to 1, a press replays the tween and turns on the happy/sad swaps.
    /// Order: on, arrival, door click enabling the tray, OpenDoorClick, on again.
    /// </summary>
    public void OnButton()
    {
        if(!clickOnButtonPress)
        {
            SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);

            onButton.SetActive(false);
       
            offButton.SetActive(true);
            smily.GetComponent<TransitionMove>().enabled = true;
            clickOnButtonPress = true;
            handIndicatorOvenOn.SetActive(false);
        }

        if (clickOnButton >= 1)
        {
            onButton.SetActive(false);

            offButton.SetActive(true);
         
            smily.GetComponent<TransitionMove>().playForward();
            smilyChangeOn = true;
            handIndicatorOvenOn.SetActive(false);
          
        }
    }

    public void OffButton()
    {
        if (offButtonClickable)
        {
            SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);

            onButton.SetActive(true);
            offButton.SetActive(false);
        }
     }

    /// <summary>
    /// Accepted only after the first heating run and then cleared: it swaps the closed door for the
    /// open one and enables the tray's CakeMakingController.
    /// </summary>
    public void CloseDoorClick()
    {
        if(ovenCloseDoorClickable)
        {
            closeDoor.SetActive(false);
            openDoor.SetActive(true);
            tray.GetComponent<CakeMakingController>().enabled = true;
            ovenCloseDoorClickable = false;
            handIndicatorOpenDoor.SetActive(false);
            SoundManager.Instance.Play_OneShot(SoundManager.Instance.cakedoorClose);
        }
    }

    public void OpenDoorClick()
    {
        // isOvenOpenDoorClick is public and only cleared in this class. Once accepted, it shows
        // the closed door, raises clickOnButton and points the hint back at the on button.
        if(isOvenOpenDoorClick)
        {
            closeDoor.SetActive(true);
            openDoor.SetActive(false);
            clickOnButton++;
            isOvenOpenDoorClick = false;
            handIndicatorOvenOn.SetActive(true);
            handIndicatorCloseDoor.SetActive(false);
            SoundManager.Instance.Play_OneShot(SoundManager.Instance.cakedoorOpen);

        }

    }



    public void NextButton()
    {
        // Deactivating this object stops its Update polling before the pouring panel appears.
        this.gameObject.SetActive(false);
        CafeteriaScene.Instance.pancakePouringPanel.SetActive(true);
    }
}
