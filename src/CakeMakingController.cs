/*
 * Lets a UI item be dragged across the canvas and, when its 2D trigger touches a named target,
 * runs the cake-making step for that item. During a drag most items are moved under
 * Mixer.Instance.finalParent, and their old parent is kept in the shared
 * Mixer.Instance.tempParent, so only one such drag can be in progress at a time. Trigger enter
 * picks the step from transform.name and schedules follow-ups with Invoke by method name, so
 * renaming those methods or scene objects breaks them without any compile error. Stay and exit
 * triggers start and stop the mixer animation while the item overlaps itemToRub.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CakeMakingController : MonoBehaviour , IDragHandler, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Sets how the item behaves. DragDrop items run the drop and rub logic and snap back on
    /// release. SimpleDragDrop items stay where they are released. DragRubExit items ignore trigger
    /// enter.
    /// </summary>
    public ActionOnItem actionOnItem;
    private Vector2 pos;
    private Canvas myCanvas;
    /// <summary>
    /// World position at the start of the drag, restored by OnEndDrag for items that snap back.
    /// </summary>
    private Vector3 startPosition;

    //DargAndDrop var
    public GameObject itemDropBase;

    public GameObject itemToRub;

    /// <summary>
    /// Latches after the first accepted drop, so later trigger contacts neither rerun the step nor
    /// push the mission counter again.
    /// </summary>
    private bool isItemInstantiated;

    //Rubbing var
    public GameObject barFiller;

    private bool userRub;

    /// <summary>
    /// Set while the item overlaps itemToRub, so the mixer animation starts once per entry and not
    /// on every stay callback.
    /// </summary>
    private bool isRubbing;

    public float timeToCompleteRubbing;

    // Start is called before the first frame update
    void Start()
    {
        // Needs an object tagged Canvas that carries a Canvas component, because OnDrag converts
        // positions through it.
        myCanvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<Canvas>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {

        startPosition = GetComponent<RectTransform>().position;

        // Makes the image fully opaque while dragging. For most items, OnEndDrag sets alpha back
        // to 1 out of 255.
        gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 255);

        if (transform.name != "mixer tool" && transform.name != "tray")
        {
            // The mixer tool and the tray keep their parent. Every other item stores its parent in
            // the shared Mixer slot so OnEndDrag can put it back.
            Mixer.Instance.tempParent = transform.parent;

            transform.SetParent(Mixer.Instance.finalParent);
        }


    }

    public void OnDrag(PointerEventData eventData)
    {
        // Converts the current mouse position into the canvas's local space using the canvas
        // camera, then back into world space, so the item tracks the pointer. It reads
        // Input.mousePosition, not eventData.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform, Input.mousePosition, myCanvas.worldCamera, out pos);
        transform.position = myCanvas.transform.TransformPoint(pos);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // The mixer tool never snaps back, and SimpleDragDrop items stay put. Everything else
        // returns to the position saved when the drag began.
        if (actionOnItem != ActionOnItem.SimpleDragDrop && transform.name != "mixer tool")
        {
            GetComponent<RectTransform>().position = startPosition;
        }

        if (transform.name != "mixer tool" && transform.name != "tray")
        {
            gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 1);
            // Restores the parent saved in OnBeginDrag. The two calls must pair up, because
            // tempParent is a single shared slot.
            transform.SetParent(Mixer.Instance.tempParent);
        }

        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (actionOnItem == ActionOnItem.DragRubExit)
        {
            return;
        }

        // Only an object whose name matches itemDropBase counts, and only for DragDrop items.
        if (other.gameObject.name == itemDropBase.name && actionOnItem == ActionOnItem.DragDrop)
        {
            if (isItemInstantiated == false)
            {
                // The shared follow-up is scheduled 0.5 s ahead, before any branch below hides
                // this object.
                isItemInstantiated = true;
                //Adding number of mission show black ball in the mission board
                Invoke("DeactivateGameObjectOnColiision", 0.5f);

                //Task is about dragging Egg object from tray to bowl here bowl is itemDropBase
                if (transform.name == "Egg Dragable")
                {
                    gameObject.SetActive(false);
                }

                //Task is about moving milk bottle to the bowl
                else if (transform.name == "milk")
                {
                    gameObject.SetActive(false);
                    // Shows the pouring bottle now. MilkDroping swaps it for milk in the bowl 3 s
                    // later.
                    Mixer.Instance.milkBottle.SetActive(true);
                    SoundManager.Instance.Play_OneShot(SoundManager.Instance.pouring);
                    Invoke("MilkDroping", 3f);

                }

                //Task is about moving mixer to the bowl when it is on the bench
                else if (transform.name == "mixer tool")
                {
                    
                    Mixer.Instance.cakeMixer.SetActive(true);
                    Mixer.Instance.nextButton.SetActive(true);
                    SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
                    GameManager.Instance.taskCompleteParticle.Play();
                    // The mixer tool stays in the bowl for 5 s, so its mixer animation can play there.
                    Invoke("RemoveMixerTool", 5);

                }
                    // Every other item accepted here is turned off at once.
                    if (transform.name != "mixer tool")
                    {
                        gameObject.SetActive(false);
                    }

                   
                    // The tray also reaches here after being hidden above. It puts the cake in the
                    // oven and arms the door-close step through Oven's shared fields.
                    if (transform.name == "tray")
                    {
                        Oven.Instance.cakeInsideOven[0].SetActive(true);
                        Oven.Instance.isOvenOpenDoorClick = true;
                        Oven.Instance.handIndicatorCloseDoor.SetActive(true);
                    }
                    
               
               
            }
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {

        // Matches itemToRub by name only. The isRubbing latch keeps the animation from restarting
        // on each physics step while contact lasts.
        if ((other.name == itemToRub.name) && actionOnItem == ActionOnItem.DragDrop)
        {

            if (isRubbing == false)
            {
                isRubbing = true;

                if (transform.name == "mixer tool")
                {
                    Mixer.Instance.cakeMixer.GetComponent<Animator>().Play("mixer");
                }
            }
            
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Clears the latch so the next entry restarts the mixer animation, and returns the mixer
        // to its idle state.
        if (other.gameObject.name == itemToRub.name && actionOnItem == ActionOnItem.DragDrop)
        {
            isRubbing = false;

            if (transform.name == "mixer tool")
            {
                Mixer.Instance.cakeMixer.GetComponent<Animator>().Play("mixerIdle");
            }
        }
    }
    

    void ResetBarFiller()
    {
        // Empties the fill image on the bar's first child, then hides the bar.
        barFiller.transform.GetChild(0).GetComponent<Image>().fillAmount = 0;
        barFiller.SetActive(false);
    }

    private void DeactivateGameObjectOnColiision()
    {
        // While the counter is below 5, it advances and lights the next board button. At 4 it
        // becomes 5 and lights buttons[5], so the array needs at least 6 entries. At 5 nothing
        // changes.
        if (Mixer.Instance.buttonNumber < 5)
        {
            Mixer.Instance.buttonNumber++;
            Mixer.Instance.buttons[Mixer.Instance.buttonNumber].gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            Mixer.Instance.buttons[Mixer.Instance.buttonNumber].transform.GetChild(0).gameObject.SetActive(true);
        }


        // Per-item result: shows that ingredient in the bowl, plays its sound and the completion
        // particle, and hides the dragged item. The egg is not hidden here because
        // OnTriggerEnter2D already did that.
        if (transform.name == "butter Dragable")
        {
            Mixer.Instance.butterInBowl.SetActive(true);
            gameObject.SetActive(false);

            SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
            GameManager.Instance.taskCompleteParticle.Play();
            gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;
        }
        else if (transform.name == "Choclate Dragable")
        {
            Mixer.Instance.choclateInBowl.SetActive(true);
            SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
            GameManager.Instance.taskCompleteParticle.Play();
            gameObject.SetActive(false);
            gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;

        }
        else if (transform.name == "Egg Dragable")
        {
            SoundManager.Instance.Play_OneShot(SoundManager.Instance.eggscrack);
            GameManager.Instance.taskCompleteParticle.Play();
            Mixer.Instance.eggInBowl.SetActive(true);
            gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;


        }
        else if (transform.name == "powder Dragable")
        {
            gameObject.SetActive(false);
            SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
            GameManager.Instance.taskCompleteParticle.Play();
            Mixer.Instance.powderInBowl.SetActive(true);
        }
        else if (transform.name == "sugar Dragable")
        {
            Mixer.Instance.sugarInbowl.SetActive(true);
            SoundManager.Instance.Play_OneShot(SoundManager.Instance.sugerMixer);
            GameManager.Instance.taskCompleteParticle.Play();
            gameObject.SetActive(false);
            // The sugar step is the one that reveals the mixer tool.
            Mixer.Instance.mixerTool.SetActive(true);
            gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;

        }

    }

    /// <summary>
    /// Runs 3 s after the milk drop to end the pour.
    /// </summary>
    private void MilkDroping()
    {
        Mixer.Instance.milkBottle.SetActive(false);
        Mixer.Instance.milkInBowl.SetActive(true);
    }

    /// <summary>
    /// Runs 5 s after the mixer tool is dropped on the bowl.
    /// </summary>
    private void RemoveMixerTool()
    {
        gameObject.SetActive(false);
    }

    public enum ActionOnItem
    {
        DragDrop,
        DragRubExit,
        SimpleDragDrop
    }
}
