/*
 * Makes a UI element draggable in the car repair scene and turns its drops and overlaps into
 * repair progress. The drag handlers move the element under the pointer and hide the matching hint
 * hand held by CarRepair.Instance. When the drag ends they restore that hint hand and snap the
 * tools named in OnEndDrag back to where the drag began. The 2D trigger callbacks do the work.
 * Reaching itemDropBase gives a one-time spawn or task finish, or a counted hit for scratches,
 * nuts and wire ends. Staying over itemToRub gives a timed rub that fills barFiller. actionOnItem
 * picks which path applies, and userRub, set only during a drag, gates rubbing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CarRepairItem : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerClickHandler {
	/// <summary>
	/// Selects the behaviour. DragSubMenuAppear reacts to clicks only and DragRubExit to staying
	/// over itemToRub. DragDrop and SimpleDragDrop react to entering itemDropBase, and
	/// SimpleNotReturn freezes the item on its first trigger contact.
	/// </summary>
	public ActionOnItem actionOnItem;
	/// <summary>
	/// Screen position captured at drag start; OnEndDrag and a finished rub write it back to return
	/// the item.
	/// </summary>
	private Vector3 startPosition;
	public GameObject itemToSpawn, itemDropBase, itemToRub, subItemHolder;
	/// <summary>
	/// Latch that lets a drop on itemDropBase act once; the scratch and screw drive branches clear
	/// it again so each further target can count.
	/// </summary>
	private bool isItemInstantiated;
	/// <summary>
	/// Canvas-local pointer point filled by OnDrag before it is turned back into a world position.
	/// </summary>
	private Vector2 pos;
	private Canvas myCanvas;
	/// <summary>
	/// True while a StartFillingBar repeat is scheduled; cleared on leaving itemToRub so re-entry
	/// schedules a new one.
	/// </summary>
	private bool isRubbing;
	public GameObject barFiller;
	/// <summary>
	/// Seconds between StartFillingBar calls. Each call after the first adds .003 to the fill, so a
	/// full bar needs 334 more calls, for example 3.34 s at 0.01.
	/// </summary>
	public float timeToCompleteRubbing;
	public GameObject itemActiveOnCollision;
	/// <summary>
	/// Set on every OnDrag and cleared in OnEndDrag, so rubbing and bar completion only count while
	/// the pointer still holds the item.
	/// </summary>
	private bool userRub;

	public enum ActionOnItem{
		DragDrop,
		DragRubExit,
		DragSubMenuAppear,
		RemoveAddItems,
		SimpleDragDrop,
		SimpleNotReturn		//neither return nor disappear
	};

	public enum CURRENTMODE
	{
		DragDrop,
		DragRubExit,
		DragSubMenuAppear,
		RemoveAddItems}

	;
	// Use this for initialization
	void Start () 
	{
		// Needs an object tagged Canvas that has a Canvas component; OnDrag converts pointer
		// positions through it and its camera.
		myCanvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<Canvas>();

		GameManager.Instance.googleAnalytic.LogScreen ("Car Repair");
	}

    private bool isSeesiorTrigger;
    private bool isChawlkTrigger;
    private GameObject tempDummy;

	// Update is called once per frame
	void Update () 
	{
	}

	public void OnPointerClick(PointerEventData eventData){
		// Opens the sub-menu by playing its TransitionMove forward, then makes the button
		// non-interactable so a second click cannot replay it.
		if (actionOnItem == ActionOnItem.DragSubMenuAppear && subItemHolder != null) {
			subItemHolder.GetComponent<TransitionMove> ().playForward ();
			GetComponent<Button> ().interactable = false;
		}

	}

	public void OnBeginDrag(PointerEventData eventData){
		if (actionOnItem != ActionOnItem.DragSubMenuAppear) {
			// Remember where the drag began so OnEndDrag can put the tool back.
			startPosition = GetComponent<RectTransform> ().position;

			// The name picks the tool: each branch makes the image fully opaque for the drag and
			// hides its hint hand, which OnEndDrag shows again.
			if (transform.name == "Brush") {
				gameObject.GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
				CarRepair.Instance.brushHand.SetActive (false);
			} else if (transform.name == "screw") {
				CarRepair.Instance.tyreHand.SetActive (false);
				gameObject.GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
			} else if (transform.name == "blub") {
				gameObject.GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
				CarRepair.Instance.bulbHand.SetActive (false);
			} else if (transform.name == "wire") {
				gameObject.GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
				CarRepair.Instance.wireHand.SetActive (false);
			} else if (transform.name == "ScratchRemove") {
				gameObject.GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
				for (int i = 0; i < CarRepair.Instance.scratchHand.Length; i++) {
					CarRepair.Instance.scratchHand [i].SetActive (false);
				}
			} else if (transform.name == "screw drive") {
				CarRepair.Instance.screwHand.SetActive (false);
			}
		}
	}

	public void OnDrag(PointerEventData eventData) {
		if (actionOnItem != ActionOnItem.DragSubMenuAppear) {
			// Converts the mouse position into the canvas's local space using its world camera,
			// then back to world space, so the item follows the pointer on this canvas.
			RectTransformUtility.ScreenPointToLocalPointInRectangle ( myCanvas.transform as RectTransform, Input.mousePosition, myCanvas.worldCamera, out pos);
			userRub = true;
			transform.position = myCanvas.transform.TransformPoint ( pos);
		}
	}

	public void OnEndDrag(PointerEventData eventData){
		// Cleared before anything else so a rub in progress stops counting as soon as the pointer
		// lets go, sub-menu items included.
		userRub = false;
		if (actionOnItem != ActionOnItem.DragSubMenuAppear) {
			if (transform.name == "Brush") {		// dirt remove
				SoundManager.Instance.otherLoop.Stop();
				// Alpha 1 of 255 leaves the tool almost invisible at rest; OnBeginDrag restores
				// full alpha.
				gameObject.GetComponent<Image>().color = new Color32 (255, 255, 255, 1);
				CarRepair.Instance.brushHand.SetActive (true);
				GetComponent<RectTransform> ().position = startPosition;
			} else if (transform.name == "screw") {
				CarRepair.Instance.tyreHand.SetActive (true);
				gameObject.GetComponent<Image>().color = new Color32 (255, 255, 255, 1);
				GetComponent<RectTransform> ().position = startPosition;
			}
			// BULB
			else if (transform.name == "blub") {
				gameObject.GetComponent<Image>().color = new Color32 (255, 255, 255, 1);
				GetComponent<RectTransform> ().position = startPosition;
				CarRepair.Instance.bulbHand.SetActive (true);
			}
			// WIRE
			else if (transform.name == "wire") {
				gameObject.GetComponent<Image>().color = new Color32 (255, 255, 255, 1);
				GetComponent<RectTransform> ().position = startPosition;
				CarRepair.Instance.wireHand.SetActive (true);
			}
			// SCRATCH REMOVE
			else if (transform.name == "ScratchRemove") {
				gameObject.GetComponent<Image>().color = new Color32 (255, 255, 255, 1);
				GetComponent<RectTransform> ().position = startPosition;
				for (int i = 0; i < CarRepair.Instance.scratchHand.Length; i++) {
					CarRepair.Instance.scratchHand [i].SetActive (true);
				}
			}
			// SCREW DRIVE
			else if (transform.name == "screw drive") {
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		// Disables this component and shows the first child of its first child. There is no return
		// here, so the checks below still run for this contact.
		if (actionOnItem == ActionOnItem.SimpleNotReturn) {
			gameObject.GetComponent<CarRepairItem> ().enabled = false;
			transform.GetChild (0).GetChild (0).gameObject.SetActive (true);
		}

		// Rub items act only in OnTriggerStay2D and OnTriggerExit2D.
		if (actionOnItem == ActionOnItem.DragRubExit) {
			return;
		}

		// The drop target is matched by name, and itemToSpawn is created once at the base's
		// position with its scale reset to one.
		if (other.gameObject.name == itemDropBase.name && actionOnItem == ActionOnItem.DragDrop && isItemInstantiated == false) {
			isItemInstantiated = true;
			GameObject _itemToSpawn = Instantiate (itemToSpawn, itemDropBase.transform.position, Quaternion.identity);
			_itemToSpawn.transform.localScale = Vector3.one;
		}

		// SimpleDragDrop finishes a task chosen by tool name; the latch stops repeated contacts
		// from triggering it twice.
		if (other.gameObject.name == itemDropBase.name && actionOnItem == ActionOnItem.SimpleDragDrop && isItemInstantiated == false) {
			isItemInstantiated = true;

			if (transform.name == "screw") {
				GameManager.Instance.TaskCompleteParticle ();
				SoundManager.Instance.Play_OneShot (SoundManager.Instance.sparkles);
				gameObject.SetActive (false);
				CarRepair.Instance.tyreHand.SetActive (false);
				CarRepair.Instance.tyreRepairPopUp.SetActive (true);
			} else if (transform.name == "blub") {
				GameManager.Instance.TaskCompleteParticle ();
				SoundManager.Instance.Play_OneShot (SoundManager.Instance.sparkles);
				gameObject.SetActive (false);
				CarRepair.Instance.blubPopUp.SetActive (true);
				CarRepair.Instance.bulbHand.SetActive (false);
			} else if (transform.name == "wire") {
				GameManager.Instance.TaskCompleteParticle ();
				SoundManager.Instance.Play_OneShot (SoundManager.Instance.sparkles);
				gameObject.SetActive (false);
				CarRepair.Instance.wirePopUp.SetActive (true);
				CarRepair.Instance.wireHand.SetActive (false);
			} else if (transform.name == "ScratchRemove") {
				// Clearing the latch lets the same tool hit further scratches. Each scratch
				// collider is hidden and disabled so it counts once, and the fourth counted hit
				// completes the task.
				isItemInstantiated = false;
				other.gameObject.SetActive (false);
				other.GetComponent<BoxCollider2D> ().enabled = false;
				GameManager.Instance.TaskCompleteParticle ();
				SoundManager.Instance.Play_OneShot (SoundManager.Instance.sparkles);

				CarRepair.Instance.scratchCounter++;
				if (CarRepair.Instance.scratchCounter == 4) {
					CarRepair.Instance.ScratchComplete ();
					gameObject.SetActive (false);
				}
			} else if (transform.name == "screw drive") {
				GameManager.Instance.TaskCompleteParticle ();
				SoundManager.Instance.Play_OneShot (SoundManager.Instance.screw);
				isItemInstantiated = false;
				// The counter is raised before indexing, so starting from 0 the hits show
				// nutOnGround[1] through [4]. Reaching 4 also sends the screwdriver back, shows
				// the tyre, makes it clickable and turns this script off.
				CarRepair.Instance.nutOnGroundNumber++;
				CarRepair.Instance.nutOnGround [CarRepair.Instance.nutOnGroundNumber].SetActive (true);
				other.gameObject.SetActive (false);
				if (CarRepair.Instance.nutOnGroundNumber == 4) {
					CarRepair.Instance.screwDriver.GetComponent<TransitionMove> ().playReverse ();
					CarRepair.Instance.pussTyre.GetComponent<TransitionScale> ().playForward ();
					CarRepair.Instance.isPussTyreClickable = true;
					CarRepair.Instance.screwHand.SetActive (false);
					gameObject.GetComponent<CarRepairItem> ().enabled = false;
				}
			} else if (transform.name == "yellow left") {	// YELLOW WIRE LEFT CONNECTION
				gameObject.SetActive (false);
				CarRepair.Instance.yellowLeft.SetActive(true);
				CarRepair.Instance.yellowLeft.GetComponent<Image>().raycastTarget = false;
				GameManager.Instance.TaskCompleteParticle ();
				SoundManager.Instance.Play_OneShot (SoundManager.Instance.sparkles);
				CarRepair.Instance.wireCounter = CarRepair.Instance.wireCounter + 1;
				if (CarRepair.Instance.wireCounter == 6) {
					CarRepair.Instance.WireComplete ();
				}
			} else if (transform.name == "yellow right") {	// YELLOW WIRE RIGHT CONNECTION
				
				gameObject.SetActive (false);
				CarRepair.Instance.yellowRight.SetActive(true);
				CarRepair.Instance.yellowRight.GetComponent<Image>().raycastTarget = false;
				GameManager.Instance.TaskCompleteParticle ();
				SoundManager.Instance.Play_OneShot (SoundManager.Instance.sparkles);
				CarRepair.Instance.wireCounter = CarRepair.Instance.wireCounter + 1;
				if (CarRepair.Instance.wireCounter == 6) {
					CarRepair.Instance.WireComplete ();
				}
			}
			else if (transform.name == "red left") {	// RED WIRE LEFT CONNECTION
				gameObject.SetActive (false);
				CarRepair.Instance.redLeft.SetActive(true);
				CarRepair.Instance.redLeft.GetComponent<Image>().raycastTarget = false;
				GameManager.Instance.TaskCompleteParticle ();
				SoundManager.Instance.Play_OneShot (SoundManager.Instance.sparkles);
				CarRepair.Instance.wireCounter = CarRepair.Instance.wireCounter + 1;
				if (CarRepair.Instance.wireCounter == 6) {
					CarRepair.Instance.WireComplete ();
				}
			}
			else if (transform.name == "red right") {	// RED WIRE RIGHT CONNECTION
				gameObject.SetActive (false);
				CarRepair.Instance.redRight.SetActive(true);
				CarRepair.Instance.redRight.GetComponent<Image>().raycastTarget = false;
				GameManager.Instance.TaskCompleteParticle ();
				SoundManager.Instance.Play_OneShot (SoundManager.Instance.sparkles);
				CarRepair.Instance.wireCounter = CarRepair.Instance.wireCounter + 1;
				if (CarRepair.Instance.wireCounter == 6) {
					CarRepair.Instance.WireComplete ();
				}
			}
			else if (transform.name == "Green left") {	// GREEN WIRE LEFT CONNECTION
				gameObject.SetActive (false);
				CarRepair.Instance.greenLeft.SetActive(true);
				CarRepair.Instance.greenLeft.GetComponent<Image>().raycastTarget = false;
				GameManager.Instance.TaskCompleteParticle ();
				SoundManager.Instance.Play_OneShot (SoundManager.Instance.sparkles);
				CarRepair.Instance.wireCounter = CarRepair.Instance.wireCounter + 1;
				if (CarRepair.Instance.wireCounter == 6) {
					CarRepair.Instance.WireComplete ();
				}
			}
			else if (transform.name == "green right") {	// GREEN WIRE RIGHT CONNECTION
				gameObject.SetActive (false);
				CarRepair.Instance.greenRight.SetActive(true);
				CarRepair.Instance.greenRight.GetComponent<Image>().raycastTarget = false;
				GameManager.Instance.TaskCompleteParticle ();
				SoundManager.Instance.Play_OneShot (SoundManager.Instance.sparkles);
				CarRepair.Instance.wireCounter = CarRepair.Instance.wireCounter + 1;
				if (CarRepair.Instance.wireCounter == 6) {
					CarRepair.Instance.WireComplete ();
				}
			}
		}

	}

	void DressBarActiveAgain(){
		gameObject.SetActive (true);
	}

	void OnTriggerStay2D(Collider2D other){
		// Matches itemToRub by name and needs an active drag; OnTriggerExit2D undoes the
		// scheduling below.
		if(other.name == itemToRub.name && actionOnItem == ActionOnItem.DragRubExit && userRub){
			
			// This runs every physics step while rubbing; isRubbing keeps it to one repeat, so the
			// bar fills at the pace of timeToCompleteRubbing.
			if (!isRubbing) {
				isRubbing = true;
				InvokeRepeating ("StartFillingBar", 0.0f, timeToCompleteRubbing);
			}
			if (transform.name == "Brush") {
				Color tempColor = CarRepair.Instance.dirtOnCar.GetComponent<Image> ().color;
				// Fades the dirt by .001 alpha per stay callback, so from fully opaque it takes
				// 1000 callbacks to clear, separately from the bar timer.
				tempColor.a -= .001f;
				CarRepair.Instance.dirtOnCar.GetComponent<Image> ().color = tempColor;
                // PLAY MUD REMOVAL SOUND
                if(SoundManager.Instance.otherLoop.isPlaying == false)
                {
                    // Starts the rub loop only when nothing is playing on otherLoop;
                    // OnTriggerExit2D and OnEndDrag stop it.
                    SoundManager.Instance.Play_loop(SoundManager.Instance.faceRub);
                }
			}

		}
	}

	void OnTriggerExit2D(Collider2D other){
		// Leaving the rub target cancels the fill repeat but keeps the current fillAmount, so
		// rubbing again resumes where it stopped.
		if (other.name == itemToRub.name && actionOnItem == ActionOnItem.DragRubExit) {
			isRubbing = false;
			SoundManager.Instance.otherLoop.Stop();
			CancelInvoke ("StartFillingBar");
		}
	}

	void StartFillingBar(){
        // The first call only shows the bar; filling starts on the next call.
        if (!barFiller.activeInHierarchy)
        {
            barFiller.SetActive(true);
        }
        else
        {
            barFiller.transform.GetChild(0).GetComponent<Image>().fillAmount += .003f;
            // Completion also needs userRub. If the pointer has let go, the repeat keeps running
            // and finishes on a later call made during a drag.
            if (barFiller.transform.GetChild(0).GetComponent<Image>().fillAmount >= 1f && userRub)
            {
                CancelInvoke("StartFillingBar");
                // Reset is delayed by 0.2 s so the full bar stays visible briefly before hiding.
                Invoke("ResetBarFiller", .2f);
                GetComponent<RectTransform>().position = startPosition;

                if (transform.name == "Brush") {
                    SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
                    GameManager.Instance.taskCompleteParticle.Play();
                    // Finishing the brush hands progress to the screw: its CarRepairItem is
                    // enabled, the hints switch from brush to tyre, and the brush and dirt are
                    // hidden.
                    CarRepair.Instance.dragableScrew.GetComponent<CarRepairItem>().enabled = true;
                    CarRepair.Instance.tyreHand.SetActive(true);
                    CarRepair.Instance.brushHand.SetActive(false);
                    gameObject.SetActive(false);
                    gameObject.GetComponent<CarRepairItem>().enabled = false;
                    CarRepair.Instance.dirtOnCar.gameObject.SetActive(false);
                }
            }
        }
	}
	void ResetBarFiller(){
		// Empties and hides the bar so the next rub starts from zero.
		barFiller.transform.GetChild (0).GetComponent <Image> ().fillAmount = 0;
		barFiller.SetActive (false);
	}
	void PlayOhSound(){
	}


}
