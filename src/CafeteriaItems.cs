/*
 * A draggable cafeteria item that follows the pointer across the tagged canvas and returns to
 * where the drag began when it is released. When its 2D trigger touches an object named like
 * myCollider, its own name picks the task step to run. Each step works on shared state in the
 * CafeteriaScene singleton: counters, ingredient flags, panels and the cue objects shown to the
 * player. Start must run before any drag, since OnDrag relies on the canvas it finds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CafeteriaItems : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {

	/// <summary>
	/// Local position taken at drag start; it is restored on drag end and after the fourth dirt
	/// patch.
	/// </summary>
	private Vector3 startPosition;

	/// <summary>
	/// Scratch output of the pointer conversion, in the canvas's local space.
	/// </summary>
	Vector2 pos;
	private Canvas myCanvas;

	/// <summary>
	/// Only its name is compared, so any collider with the same name counts as a hit.
	/// </summary>
	public GameObject myCollider;


	void Start ()
	{

		// Needs an object tagged "Canvas" with a Canvas component; otherwise this line throws and
		// dragging fails.
		myCanvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<Canvas>();

	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		startPosition = GetComponent<RectTransform>().localPosition;
	}

	public void OnDrag(PointerEventData eventData)
	{
		// Uses Input.mousePosition rather than eventData.position, converted into canvas local
		// space through the canvas camera.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform, Input.mousePosition, myCanvas.worldCamera,out pos);
		// Converts back to world space so the item sits under the pointer.
		transform.position = myCanvas.transform.TransformPoint(pos);
	}
	public void OnEndDrag(PointerEventData eventData)
	{
		GetComponent<RectTransform>().localPosition = startPosition;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.name == myCollider.name) {
			// These checks are separate ifs, but the names differ, so at most one step runs per
			// contact.
			if (transform.name=="Brush") {
				// Turning off the dirt's collider stops the same patch from counting twice.
				other.GetComponent<BoxCollider2D> ().enabled = false;
				other.GetComponent<TransitionAlpha> ().playForward ();
				CafeteriaScene.Instance.cuesForCafe [0].SetActive (false);
				CafeteriaScene.Instance.dirtCounter++;
				SoundManager.Instance.Play_OneShot(SoundManager.Instance.brush);

				print ("Dirt" + CafeteriaScene.Instance.dirtCounter);

				// For example, patches one to three only fade; the fourth one swaps the grid
				// items, shows the next cue and snaps the brush back.
				if (CafeteriaScene.Instance.dirtCounter >= 4) {
					CafeteriaScene.Instance.mainGridItems [0].enabled = false;
					CafeteriaScene.Instance.mainGridItems [1].enabled = true;
					CafeteriaScene.Instance.cuesForCafe [1].SetActive (true);
					GameManager.Instance.taskCompleteParticle.Play ();
					GetComponent<RectTransform> ().localPosition = startPosition;
				}

			}
			if (transform.name == "MenuCard") {
				CafeteriaScene.Instance.menuCardDecorationPanel.SetActive (true);
				CafeteriaScene.Instance.cuesForCafe [1].SetActive (false);
				SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
				GameManager.Instance.taskCompleteParticle.Play ();
			}
			if (transform.name == "Salad") {
				CafeteriaScene.Instance.saladMakerPanel.SetActive (true);
				CafeteriaScene.Instance.menuCardDecorationPanel.SetActive (false);
				CafeteriaScene.Instance.cuesForCafe [3].SetActive (false);
				SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
			}
			if (transform.name == "Cupcake") {
				CafeteriaScene.Instance.pancakeMixingPanel.SetActive (true);
				SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
				GameManager.Instance.taskCompleteParticle.Play ();
				CafeteriaScene.Instance.cuesForCafe [2].SetActive (false);
			}
			//Salad stuff starts

			if (transform.name == "Lettuce") {
				// Each ingredient shows its bowl and sets its flag before calling SaladComplete,
				// so the call sees the flag already set.
				CafeteriaScene.Instance.lettuce_Bowl.SetActive (true);
				CafeteriaScene.Instance.isLettuce = true;
				CafeteriaScene.Instance.SaladComplete();
			}
			if (transform.name == "Tomato") {
				CafeteriaScene.Instance.tomato_Bowl.SetActive (true);
				CafeteriaScene.Instance.isTomato = true;
				CafeteriaScene.Instance.SaladComplete();
			}
			if (transform.name == "Onion") {
				CafeteriaScene.Instance.onion_Bowl.SetActive (true);
				CafeteriaScene.Instance.isOnion = true;
				CafeteriaScene.Instance.SaladComplete();
			}
			if (transform.name == "Cucumber") {
				CafeteriaScene.Instance.cucumber_Bowl.SetActive (true);
				CafeteriaScene.Instance.isCucumber = true;
				CafeteriaScene.Instance.SaladComplete();
			}
			if (transform.name == "Olives") {
				CafeteriaScene.Instance.olive_Bowl.SetActive (true);
				CafeteriaScene.Instance.isOlive = true;
				CafeteriaScene.Instance.SaladComplete();
			}
			//Salad stuff ends

			//Pizza stuff starts


			if (transform.name == "pizza") {
				// The pizza hides itself before the pizza bar moves and the plated pizza appears.
				this.gameObject.SetActive (false);
				CafeteriaScene.Instance.pizzaBar.GetComponent<TransitionMove>().playForward();
				CafeteriaScene.Instance.mainGrid.SetActive (false);
				CafeteriaScene.Instance.pizzaInPlate.SetActive (true);
				CafeteriaScene.Instance.cuesForCafe [3].SetActive (false);
				CafeteriaScene.Instance.cuesForCafe [4].SetActive (false);
				SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
				GameManager.Instance.taskCompleteParticle.Play ();
			}
		}
	}

}
