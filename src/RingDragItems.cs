/*
 * Drag-and-drop behaviour for UI tools on a canvas, with actionOnItem choosing what happens when
 * the item is dragged, clicked, dropped or rubbed. OnBeginDrag stores the item's position and
 * hides the hint hands on RingDecorat. OnDrag moves the item to the pointer, and OnEndDrag snaps
 * it back and checks the progress counters on GameManager. The 2D trigger callbacks handle
 * contact: entering itemDropBase counts a hit or opens a side bar, while staying over itemToRub in
 * DragRubExit mode fills a bar through repeated StartFillingBar calls that OnTriggerExit2D
 * cancels. startPosition and userRub are set by the drag handlers and read by the trigger and bar
 * code, so the item has to be dragged before it can restore its position or rub.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class RingDragItems : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler , IPointerClickHandler
{
    /// <summary>
    /// DragSubMenuAppear turns off dragging and acts on click instead. DragRubExit is skipped by
    /// OnTriggerEnter2D and only used by the stay/exit rubbing code. DragDrop counts hits on drop
    /// bases. SimpleDragDrop hides the item and opens a menu. RemoveAddItems has no branch of its
    /// own, so it only drags and snaps back.
    /// </summary>
    public enum ActionOnItem
    {
		DragDrop,
		SimpleDragDrop,
		DragRubExit,
		DragSubMenuAppear,
        RemoveAddItems
    }
    public ActionOnItem actionOnItem;

    public enum CURRENTMODE
    {
        DragDrop,
        DragRubExit,
        DragSubMenuAppear,
        RemoveAddItems
    }
    public CURRENTMODE current_mod;




    /// <summary>
    /// Recorded in OnBeginDrag and restored on drag end, on a SimpleDragDrop drop and when the bar
    /// fills. Until the first drag it is Vector3.zero.
    /// </summary>
    private Vector3 startPosition;
    public GameObject itemToSpawn;
    public GameObject itemDropBase;
    public GameObject itemToRub;
    public GameObject subItemHolder;
    /// <summary>
    /// Guards the DragDrop hit. The MainCrusher and Tissue branches set it back to false within the
    /// same call. For any other name it stays true after the first hit, so later hits are ignored.
    /// </summary>
    bool isItemInstantiated;
    Vector2 pos;
    Canvas myCanvas;

    /// <summary>
    /// Keeps OnTriggerStay2D, which fires on every physics step during an overlap, from starting a
    /// second InvokeRepeating while one is already running.
    /// </summary>
    bool isRubbing;
    public GameObject barFiller;
    /// <summary>
    /// Used as the repeat interval between StartFillingBar calls, not as a total time. The first
    /// call only shows the bar, and each later call adds 0.02, so a value of 0.1 takes roughly 51
    /// calls, or about 5 s, to fill.
    /// </summary>
    public float timeToCompleteRubbing;

    public GameObject itemActiveOnCollision;

    /// <summary>
    /// Set to true by the first OnDrag and never cleared in this class, so rubbing needs at least
    /// one drag first.
    /// </summary>
    bool userRub;

    bool isSeesiorTrigger;
    bool isChawlkTrigger;
    // Use this for initialization
    void Start()
    {
        // Needs a GameObject tagged "Canvas" that has a Canvas component; OnDrag uses its
        // RectTransform and worldCamera.
        myCanvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<Canvas>();
    }

    /// <summary>
    /// Only acts in DragSubMenuAppear mode when subItemHolder is assigned. This object's Button
    /// then stops being interactable, and nothing here turns it back on.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (actionOnItem == ActionOnItem.DragSubMenuAppear)
        {
            if (subItemHolder != null)
            {
                subItemHolder.GetComponent<TransitionMove>().playForward();
                GetComponent<Button>().interactable = false;
            }
        }
    }

    

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (this.actionOnItem != ActionOnItem.DragSubMenuAppear)
        {
            startPosition = GetComponent<RectTransform>().position;

            // These name checks are exact and case-sensitive, so renaming the scene object
            // silently skips its branch.
            if (this.transform.name == "Crusher")
            {
                RingDecorat.Instance.crusherHand.SetActive(false);
                RingDecorat.Instance.TissueHand.SetActive(false);
                RingDecorat.Instance.jewlsHand.SetActive(false);
                RingDecorat.Instance.motifsHand.SetActive(false);
                RingDecorat.Instance.ringHand.SetActive(false);
            }
            else if (this.transform.name == "Tissue")
            {
				RingDecorat.Instance.crusherHand.SetActive(false);
				RingDecorat.Instance.TissueHand.SetActive(false);
				RingDecorat.Instance.jewlsHand.SetActive(false);
				RingDecorat.Instance.motifsHand.SetActive(false);
				RingDecorat.Instance.ringHand.SetActive(false);
				// Swaps the roll image for the tissue image while dragging; OnEndDrag puts
				// rollSprite back.
				RingDecorat.Instance.tissueRoll.sprite = RingDecorat.Instance.tissueSprite;
				RingDecorat.Instance.tissueRoll.SetNativeSize();
            }
			else if (this.transform.name == "RingColor")
			{
				RingDecorat.Instance.crusherHand.SetActive(false);
				RingDecorat.Instance.TissueHand.SetActive(false);
				RingDecorat.Instance.jewlsHand.SetActive(false);
				RingDecorat.Instance.ringHand.SetActive(false);
				RingDecorat.Instance.motifsHand.SetActive(false);
			}
			else if (this.transform.name == "Jewels")
			{
				RingDecorat.Instance.crusherHand.SetActive(false);
				RingDecorat.Instance.TissueHand.SetActive(false);
				RingDecorat.Instance.jewlsHand.SetActive(false);
				RingDecorat.Instance.motifsHand.SetActive(false);
				RingDecorat.Instance.ringHand.SetActive(false);
			}
			else if (this.transform.name == "Motifs")
			{
				RingDecorat.Instance.crusherHand.SetActive(false);
				RingDecorat.Instance.TissueHand.SetActive(false);
				RingDecorat.Instance.jewlsHand.SetActive(false);
				RingDecorat.Instance.motifsHand.SetActive(false);
				RingDecorat.Instance.ringHand.SetActive(false);
			}

        }


    }

    public void OnDrag(PointerEventData eventData)
    {
        if (this.actionOnItem != ActionOnItem.DragSubMenuAppear)
        {
            // Converts the mouse position into a canvas-local point and then back into world
            // space. This keeps the item under the pointer in both overlay and camera canvases.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform, Input.mousePosition, myCanvas.worldCamera, out pos);
            userRub = true;
            gameObject.transform.position = myCanvas.transform.TransformPoint(pos);
        }
    }


    public void OnEndDrag(PointerEventData eventData)
    {
		// Runs whatever the actionOnItem value is. ringDirtCount rises once for each dirt base the
		// tissue touches in OnTriggerEnter2D, so after four such hits this release completes the
		// cleaning step.
		if (this.transform.name == "Tissue")
		{
			RingDecorat.Instance.tissueRoll.sprite = RingDecorat.Instance.rollSprite;
			RingDecorat.Instance.tissueRoll.SetNativeSize();
			if (GameManager.Instance.ringDirtCount == 4)
			{
				GameManager.Instance.taskCompleteParticle.Play();
				SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);

				// Disabled behaviours stop receiving EventSystem drag callbacks, which locks the
				// tissue and unlocks the three decoration buttons.
				RingDecorat.Instance.tissueBtn.GetComponent<RingDragItems> ().enabled = false;

				RingDecorat.Instance.ringcolorBtn.GetComponent<RingDragItems> ().enabled = true;
				RingDecorat.Instance.jewlesBtn.GetComponent<RingDragItems> ().enabled = true;
				RingDecorat.Instance.motifsBtn.GetComponent<RingDragItems> ().enabled = true;

				RingDecorat.Instance.ringHand.SetActive (true);
				RingDecorat.Instance.isTissueHandActive = true;
				RingDecorat.Instance.isTissueUsed = true;
				// Resetting to 0 keeps the completion from firing again on the next release.
				GameManager.Instance.ringDirtCount = 0;
			}
		}
        if (this.actionOnItem != ActionOnItem.DragSubMenuAppear)
        {
            GetComponent<RectTransform>().position = startPosition;


            if (this.transform.name == "MainCrusher")
            {

                // Seven crusher hits are needed, each one counted in OnTriggerEnter2D; the count
                // is then reset.
                if (GameManager.Instance.ringcrushCount == 7)
                {
                    RingDecorat.Instance.AfterCrusherDone ();
                    GameManager.Instance.ringcrushCount = 0;
                }
            }




            // On release, the matching DressUpForparty hint hand is shown again unless its flag
            // marks it as already handled. Note the lowercase "shoes".
            if (this.transform.name == "Dress")
            {
                if (!DressUpForparty.Instance.isDressHandActive)
                {
                    DressUpForparty.Instance.dressHand.SetActive(true);
                }
            }
            else if (this.transform.name == "Shirt")
            {
                if (!DressUpForparty.Instance.isShirtHandActive)
                {
                    DressUpForparty.Instance.shirtHand.SetActive(true);
                }
            }
            else if (this.transform.name == "Hair")
            {
                if (!DressUpForparty.Instance.isHairHandActive)
                {
                    DressUpForparty.Instance.hairHand.SetActive(true);
                }
            }
            else if (this.transform.name == "Bands")
            {
                if (!DressUpForparty.Instance.isBandHandActive)
                {
                    DressUpForparty.Instance.bandHand.SetActive(true);
                }
            }
            else if (this.transform.name == "shoes")
            {
                if (!DressUpForparty.Instance.isShoeHandActive)
                {
                    DressUpForparty.Instance.shoeHand.SetActive(true);
                }
            }
        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {

        if (this.actionOnItem == ActionOnItem.DragRubExit)
        {
            return;
        }

        // The drop base is matched by name, so any collider whose name equals itemDropBase's name
        // counts.
        if (other.gameObject.name == itemDropBase.name)
        {
            if (this.actionOnItem == ActionOnItem.DragDrop)
            {
                if (!isItemInstantiated)
                {
                    isItemInstantiated = true;
                    if (this.transform.name == "MainCrusher")
                    {
                        GameManager.Instance.ringcrushCount += 1;

                        RingDecorat.Instance.crusherCue.SetActive(false);
                        // Disabling the hit object's collider makes each drop base count only once
                        // toward ringcrushCount or ringDirtCount.
                        other.GetComponent<BoxCollider2D>().enabled = false;
                        print ("Count" + GameManager.Instance.ringcrushCount);
                        isItemInstantiated = false;

                        GameManager.Instance.taskCompleteParticle.Play();
                        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
                        other.GetComponent<TransitionScale>().playForward();
                    }
                    if (this.transform.name == "Tissue")
                    {
                        GameManager.Instance.ringDirtCount += 1;
                        isItemInstantiated = false;
                        other.GetComponent<BoxCollider2D>().enabled = false;
                        other.GetComponent<TransitionScale>().playForward();
                    }
                }

            }

            if (other.gameObject.name == itemDropBase.name && this.actionOnItem == ActionOnItem.SimpleDragDrop)
            {
                // The rest of the method still runs after this. The reset of position below
                // applies to the inactive object, so it reappears at its start when it is
                // reactivated, for example by DressBarActiveAgain.
                gameObject.SetActive(false);

                if (this.transform.name == "Crusher")
                {
                    SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
                    RingDecorat.Instance.AfterCrusherActive();
                }
                if (this.transform.name == "RingColor")
                {
                    // sideBars indices 0, 1 and 2 belong to RingColor, Jewels and Motifs; shoes
                    // uses DressUpForparty.sideBars[3].
                    RingDecorat.Instance.sideBars[0].SetActive(true);
                    RingDecorat.Instance.sideBars[0].GetComponent<TransitionMove>().playForward();
                    RingDecorat.Instance.sideMenuMain.GetComponent<TransitionMove>().playReverse();
                    RingDecorat.Instance.sideMenuMain.GetComponent<TransitionMove>().playReverse();
                }
                else if (this.transform.name == "Jewels")
                {
                    RingDecorat.Instance.sideBars[1].SetActive(true);
                    RingDecorat.Instance.sideBars[1].GetComponent<TransitionMove>().playForward();
                    RingDecorat.Instance.sideMenuMain.GetComponent<TransitionMove>().playReverse();
                    RingDecorat.Instance.jewlsHand.SetActive(false);
                }
                else if (this.transform.name == "Motifs")
                {
                    RingDecorat.Instance.sideBars[2].SetActive(true);
                    RingDecorat.Instance.sideBars[2].GetComponent<TransitionMove>().playForward();
                    RingDecorat.Instance.sideMenuMain.GetComponent<TransitionMove>().playReverse();
                    RingDecorat.Instance.motifsHand.SetActive(false);
                }
                else if (this.transform.name == "shoes")
                {
                    GameManager.Instance.TaskCompleteParticle();
                    SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
                    DressUpForparty.Instance.sideBars[3].GetComponent<TransitionMove>().playForward();
                    DressUpForparty.Instance.sideMenuMain.GetComponent<TransitionMove>().playReverse();
                    if (!DressUpForparty.Instance.isShoeHandActive)
                    {
                        // Once the flag is set, OnEndDrag no longer re-shows the shoe hint hand.
                        DressUpForparty.Instance.isShoeHandActive = true;
                        DressUpForparty.Instance.shoeHand.SetActive(false);
                    }
                }

                GetComponent<RectTransform>().position = startPosition;
            }





        }
    }

    void DeactciveItem()
    {
        // Shrinks the first four children of sideMenuMain to zero scale. GetChild throws if there
        // are fewer than four.
        for (int i = 0; i < 4; i++)
        {
            DressUpForparty.Instance.sideMenuMain.transform.GetChild(i).localScale = new Vector2(0.0f, 0.0f);
        }
    }

    void SeesiorNextAnimationStart()
    {
        // Needs an Animator with a state of this exact name on the same GameObject.
        gameObject.GetComponent<Animator>().Play("SeesiorDress1a");
    }
    void ChawlkNextAnimationStart()
    {
        gameObject.GetComponent<Animator>().Play("ChawkDress1a");
    }
    void DressBarActiveAgain()
    {
        gameObject.SetActive(true);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // itemToRub is dereferenced before the mode check, so it has to be assigned on any item
        // that gets trigger contacts.
        if (other.name == itemToRub.name)
        {
            if (this.actionOnItem == ActionOnItem.DragRubExit)
            {
                if (!isRubbing)
                {
                    if (userRub)
                    {
                        isRubbing = true;
                        // Zero delay, so the first call, which shows the bar, happens right away.
                        InvokeRepeating("StartFillingBar", 0.0f, timeToCompleteRubbing);
                    }
                }
            }
        }
    }

    void EyeDroperSound()
    {
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.name == itemToRub.name)
        {
            if (this.actionOnItem == ActionOnItem.DragRubExit)
            {
                isRubbing = false;
                // The fill amount is kept, so leaving and re-entering itemToRub resumes from the
                // same level.
                CancelInvoke("StartFillingBar");
            }
        }
    }

    void StartFillingBar()
    {
        if (!barFiller.activeInHierarchy)
        {
            barFiller.SetActive(true);
        }
        else
        {
            // Needs an Image as the first child of barFiller.
            barFiller.transform.GetChild(0).GetComponent<Image>().fillAmount += 0.02f;
            if (barFiller.transform.GetChild(0).GetComponent<Image>().fillAmount >= 1.0f)
            {
                if (userRub == true)
                {
                    CancelInvoke("StartFillingBar");
                    // isRubbing stays true until OnTriggerExit2D, so a new fill starts only after
                    // the item leaves and re-enters itemToRub.
                    Invoke("ResetBarFiller", 0.2f);
                    GetComponent<RectTransform>().position = startPosition;
                }
            }
        }
    }

    void ResetBarFiller()
    {
        // Clears the fill before hiding the bar, so the next rub starts from empty.
        barFiller.transform.GetChild(0).GetComponent<Image>().fillAmount = 0.0f;
        barFiller.SetActive(false);
    }
    void PlayOhSound()
    {
    }
}
