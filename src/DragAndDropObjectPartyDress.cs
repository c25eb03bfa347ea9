/*
 * Makes a UI item draggable in a dress-up scene, with the behaviour chosen by actionOnItem. During
 * a drag the item follows the mouse through the canvas's local space, and on release it snaps back
 * to startPosition. Hint hands held by DressUpForparty.Instance are hidden when a named item
 * starts dragging and shown again on release unless that item's isXHandActive flag is set.
 * Dropping onto an object with itemDropBase's name either spawns itemToSpawn there or hides the
 * item and moves the side bars. In rub mode, holding the dragged item over itemToRub fills
 * barFiller tick by tick until it is full, and then the bar resets. Submenu items never drag; a
 * click slides in subItemHolder instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragAndDropObjectPartyDress : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler,IPointerClickHandler
{
    /// <summary>
    /// Selects which handlers act. DragSubMenuAppear turns off all drag handling and leaves only
    /// the click response.
    /// </summary>
    public ActionOnItem actionOnItem;
    public CURRENTMODE current_mod;
    /// <summary>
    /// World position captured when a drag begins. Drag end, a SimpleDragDrop drop and a completed
    /// rub all write it back.
    /// </summary>
    private Vector3 startPosition;
    public GameObject itemToSpawn, itemDropBase, itemToRub, subItemHolder;
    /// <summary>
    /// Guards against repeated trigger entries handling one drop twice. SimpleDragDrop clears it
    /// again for the five named items, but DragDrop never clears it, so each instance spawns at
    /// most once.
    /// </summary>
    bool isItemInstantiated;
    Vector2 pos;
    Canvas myCanvas;
    bool isRubbing;
    public GameObject barFiller;
    /// <summary>
    /// Seconds between fill ticks. The first tick only shows the bar and each later tick adds 0.02,
    /// so 0.1 here fills the bar in about 51 ticks, roughly 5.1 s of rubbing.
    /// </summary>
    public float timeToCompleteRubbing;
    public GameObject itemActiveOnCollision;
    /// <summary>
    /// Set on each drag move and cleared at drag end. Rubbing starts, and completes, only while it
    /// is true.
    /// </summary>
    bool userRub;
    bool isSeesiorTrigger, isChawlkTrigger;
    // Use this for initialization
    void Start()
    {
        // An object tagged Canvas with a Canvas component must exist by Start, because OnDrag
        // converts every pointer position through it.
        myCanvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<Canvas>();

    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // The click opens the submenu once: disabling this Button stops further clicks. The object
        // must carry a Button component.
        if (actionOnItem == ActionOnItem.DragSubMenuAppear && subItemHolder != null)
        {
            subItemHolder.GetComponent<TransitionMove>().playForward();
            this.GetComponent<Button>().interactable = false;
        }
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (actionOnItem != ActionOnItem.DragSubMenuAppear)
        {                        
            // Saved before any movement so OnEndDrag can return the item to exactly this spot.
            startPosition = this.GetComponent<RectTransform>().position;


            // Each of the five names hides all five hint hands, so no hint shows while any of them
            // is dragged. Any other name hides nothing.
            if (transform.name == "Dress")

            {
                DressUpForparty.Instance.dressHand.SetActive(false);
                DressUpForparty.Instance.hairHand.SetActive(false);
                DressUpForparty.Instance.bandHand.SetActive(false);
                DressUpForparty.Instance.shoeHand.SetActive(false);
                DressUpForparty.Instance.shirtHand.SetActive(false);
            }
            else if (transform.name == "Hair")
            {
                DressUpForparty.Instance.dressHand.SetActive(false);
                DressUpForparty.Instance.hairHand.SetActive(false);
                DressUpForparty.Instance.bandHand.SetActive(false);
                DressUpForparty.Instance.shoeHand.SetActive(false);
                DressUpForparty.Instance.shirtHand.SetActive(false);

            }
            else if (transform.name == "Bands")
            {
                DressUpForparty.Instance.dressHand.SetActive(false);
                DressUpForparty.Instance.hairHand.SetActive(false);
                DressUpForparty.Instance.bandHand.SetActive(false);
                DressUpForparty.Instance.shoeHand.SetActive(false);
                DressUpForparty.Instance.shirtHand.SetActive(false);
                
            }
            else if (transform.name == "shoes")
            {
                DressUpForparty.Instance.dressHand.SetActive(false);
                DressUpForparty.Instance.hairHand.SetActive(false);
                DressUpForparty.Instance.bandHand.SetActive(false);
                DressUpForparty.Instance.shoeHand.SetActive(false);
                DressUpForparty.Instance.shirtHand.SetActive(false);
                
            }
            else if (transform.name == "Shirt")
            {
                DressUpForparty.Instance.dressHand.SetActive(false);
                DressUpForparty.Instance.hairHand.SetActive(false);
                DressUpForparty.Instance.bandHand.SetActive(false);
                DressUpForparty.Instance.shoeHand.SetActive(false);
                DressUpForparty.Instance.shirtHand.SetActive(false);
            }
        }
    }


    public void OnDrag(PointerEventData eventData)
    {        
        if (actionOnItem != ActionOnItem.DragSubMenuAppear)
        { 
        // Converts Input.mousePosition, not eventData's position, into the canvas rect's local
        // space using the canvas camera. TransformPoint below maps it back to world space so the
        // item sits under the pointer.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform, Input.mousePosition, myCanvas.worldCamera, out pos);
        userRub = true;
            transform.position = myCanvas.transform.TransformPoint(pos);
        }       
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Cleared before the mode check, so any pending rub completion stops counting once the
        // pointer is released.
        userRub = false;
        if (actionOnItem != ActionOnItem.DragSubMenuAppear)
        {
            // The item always returns to its start. A successful drop was already handled by the
            // trigger callbacks during the drag.
            this.GetComponent<RectTransform>().position = startPosition;

            // Shows the released item's hint again only while its flag is false, that is, until it
            // has been dropped on its base once.
            if (transform.name == "Dress")
            {
                if (DressUpForparty.Instance.isDressHandActive == false)
                {
                    
                    DressUpForparty.Instance.dressHand.SetActive(true);
                }
            }
            else if (transform.name == "Shirt")
            {
                if (DressUpForparty.Instance.isShirtHandActive == false)
                {
                    DressUpForparty.Instance.shirtHand.SetActive(true);
                }
            }
            else if (transform.name == "Hair")
            {
                if (DressUpForparty.Instance.isHairHandActive == false)
                {
                    DressUpForparty.Instance.hairHand.SetActive(true);
                }
            }
            else if (transform.name == "Bands")
            {
                if (DressUpForparty.Instance.isBandHandActive == false)
                {
                    DressUpForparty.Instance.bandHand.SetActive(true);
                }
            }
            else if (transform.name == "shoes")
            {
                if (DressUpForparty.Instance.isShoeHandActive == false)
                {
                    DressUpForparty.Instance.shoeHand.SetActive(true);
                }
            }
        }        
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        // Rub items are handled only by OnTriggerStay2D and OnTriggerExit2D.
        if (actionOnItem == ActionOnItem.DragRubExit)
        {
            return;
        }
        // Matching is by GameObject name, so any collider whose object shares itemDropBase's name
        // counts as the target. The copy is placed at the base's position with unit scale.
        if (other.gameObject.name == itemDropBase.name && actionOnItem == ActionOnItem.DragDrop && !isItemInstantiated)
        {
            isItemInstantiated = true;
          
           GameObject itemToShow = Instantiate(itemToSpawn, itemDropBase.transform.position, Quaternion.identity);
            itemToShow.transform.localScale = Vector3.one;
        }
        else if (other.gameObject.name == itemDropBase.name && actionOnItem == ActionOnItem.SimpleDragDrop && !isItemInstantiated)
        {
            isItemInstantiated = true;
            // Hiding the item and restoring startPosition leaves it back in its slot if it is
            // shown again, for example by DressBarActiveAgain.
            gameObject.SetActive(false);
            this.GetComponent<RectTransform>().position = startPosition;
            // Each name opens its own side bar: Dress 0, Hair 1, Bands 2, shoes 3, Shirt 4. It
            // slides that bar in, slides sideMenuMain out and sets the item's hint flag. Dress is
            // the only one that skips TaskCompleteParticle.
            if (transform.name == "Dress")
            {
                // Clearing the guard lets this item be dropped again later.
                isItemInstantiated = false;
                SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
                DressUpForparty.Instance.sideBars[0].GetComponent<TransitionMove>().playForward();
                DressUpForparty.Instance.sideMenuMain.GetComponent<TransitionMove>().playReverse();
                if (DressUpForparty.Instance.isDressHandActive == false)
                {
                    DressUpForparty.Instance.isDressHandActive = true;
                    DressUpForparty.Instance.dressHand.SetActive(false);
                }
            }
            else if (transform.name == "Shirt")
            {
                isItemInstantiated = false;

                SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
                GameManager.Instance.TaskCompleteParticle();
                DressUpForparty.Instance.sideBars[4].GetComponent<TransitionMove>().playForward();
                DressUpForparty.Instance.sideMenuMain.GetComponent<TransitionMove>().playReverse();
                if (DressUpForparty.Instance.isShirtHandActive == false)
                {
                    DressUpForparty.Instance.isShirtHandActive = true;
                    DressUpForparty.Instance.shirtHand.SetActive(false);
                }
            }
            else if (transform.name == "Hair")
            {
                isItemInstantiated = false;

                SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
                GameManager.Instance.TaskCompleteParticle();
                DressUpForparty.Instance.sideBars[1].GetComponent<TransitionMove>().playForward();
                DressUpForparty.Instance.sideMenuMain.GetComponent<TransitionMove>().playReverse();
                if (DressUpForparty.Instance.isHairHandActive == false)
                {
                    DressUpForparty.Instance.isHairHandActive = true;
                    DressUpForparty.Instance.hairHand.SetActive(false);
                }
            }
            else if (transform.name == "Bands")
            {
                isItemInstantiated = false;
                GameManager.Instance.TaskCompleteParticle();
                SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
                DressUpForparty.Instance.sideBars[2].GetComponent<TransitionMove>().playForward();
                DressUpForparty.Instance.sideMenuMain.GetComponent<TransitionMove>().playReverse();
                if (DressUpForparty.Instance.isBandHandActive == false)
                {
                    DressUpForparty.Instance.isBandHandActive = true;
                    DressUpForparty.Instance.bandHand.SetActive(false);
                }
            }
            else if (transform.name == "shoes")
            {
                isItemInstantiated = false;
                GameManager.Instance.TaskCompleteParticle();
                
                SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
                DressUpForparty.Instance.sideBars[3].GetComponent<TransitionMove>().playForward();
                DressUpForparty.Instance.sideMenuMain.GetComponent<TransitionMove>().playReverse();
                if (DressUpForparty.Instance.isShoeHandActive == false)
                {
                    DressUpForparty.Instance.isShoeHandActive = true;
                    DressUpForparty.Instance.shoeHand.SetActive(false);
                }
            }
        }
    }

    void DeactciveItem()
    {
        // Collapses the first four children of sideMenuMain to zero scale, so the menu needs at
        // least four children.
        for (int i = 0; i < 4; i++)
        {
            DressUpForparty.Instance.sideMenuMain.transform.GetChild(i).localScale = new Vector2(0, 0);
        }
    }


    void SeesiorNextAnimationStart()
    {
        this.gameObject.GetComponent<Animator>().Play("SeesiorDress1a");
    }

    void ChawlkNextAnimationStart()
    {
        this.gameObject.GetComponent<Animator>().Play("ChawkDress1a");
    }
  
    /// <summary>
    /// Reverses the hiding done by a SimpleDragDrop drop.
    /// </summary>
    void DressBarActiveAgain()
    {
        this.gameObject.SetActive(true);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // OnTriggerStay2D fires on every physics step while the colliders overlap. isRubbing makes
        // this start only one repeating fill, whose first tick runs immediately.
        if (other.name == itemToRub.name && actionOnItem == ActionOnItem.DragRubExit  && !isRubbing && userRub )
        {
            isRubbing = true;
            InvokeRepeating("StartFillingBar", 0, timeToCompleteRubbing);
        }

    }

    void EyeDroperSound()
    {
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Leaving itemToRub stops the ticks but keeps the fill amount, so rubbing resumes from
        // where it stopped. Only a full bar resets it.
        if (other.name == itemToRub.name && actionOnItem == ActionOnItem.DragRubExit)
        {
            isRubbing = false;
            CancelInvoke("StartFillingBar");
        }
    }


    void StartFillingBar()
    {
        // The first tick only shows an inactive bar, which shifts the start of filling by one
        // interval.
        if (!barFiller.activeInHierarchy)
        {
            barFiller.SetActive(true);
        }
        else
        {
            barFiller.transform.GetChild(0).GetComponent<Image>().fillAmount += 0.02f;
            // At fill 1.0, after 50 increments, the loop stops, the bar clears 0.2 s later and the
            // item jumps back to its start.
            if (barFiller.transform.GetChild(0).GetComponent<Image>().fillAmount >= 1 && userRub)
            {
                CancelInvoke("StartFillingBar");
                Invoke("ResetBarFiller", 0.2f);
                this.GetComponent<RectTransform>().position = this.startPosition;

            }
        }
    }

    void ResetBarFiller()
    {
        // Resetting to 0 before hiding means the next rub starts from an empty bar.
        barFiller.transform.GetChild(0).GetComponent<Image>().fillAmount = 0;
        barFiller.SetActive(false);
    }

    void PlayOhSound()
    {
    }

    /// <summary>
    /// Chosen per item. DragDrop and SimpleDragDrop react in OnTriggerEnter2D, DragRubExit in the
    /// stay and exit triggers, and DragSubMenuAppear on click.
    /// </summary>
    public enum ActionOnItem
    {
        DragDrop,
        SimpleDragDrop,
        DragRubExit,
        DragSubMenuAppear,
        RemoveAddItems
    }

    public enum CURRENTMODE
    {
        DragDrop,
        DragRubExit,
        DragSubMenuAppear,
        RemoveAddItems
    }
}
