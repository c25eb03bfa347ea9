/*
 * Lets the player drag a text item over the canvas, and it snaps back when released. If its 2D
 * trigger overlaps itemToCollideWith, it swaps sprites on both objects, rotates the target, locks
 * itself and reports to MobileActivityScene.CheckIfTextDone. Start finds the canvas by the
 * "Canvas" tag, and that canvas converts pointer positions during the drag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MobileActivityText : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

    public GameObject itemToCollideWith;
     public Sprite yellowSprite;
    public Sprite otheSprite;

    Vector3 startPosition;
    Vector2 pos = new Vector2();
    Canvas myCanvas;
    /// <summary>
    /// Once true the drag handlers do nothing and the collider is off, so a finished item stays
    /// where it was put back.
    /// </summary>
    bool isDone;

	// Use this for initialization
	void Start () {
        myCanvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<Canvas>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnBeginDrag(PointerEventData eventData)
    {
        // The hint hides on any drag start, even one on an already finished item.
        MobileActivityScene.Instance.handIcon.SetActive(false);
        if (!isDone)
        {
            startPosition = GetComponent<RectTransform>().localPosition;
        }
    }




    public void OnDrag(PointerEventData eventData)
    {
        if (!isDone)
        {
           
            // Reads Input.mousePosition rather than eventData.position. It converts that point to
            // canvas-local space, then back to world space, so the item sits under the pointer
            // with the canvas's camera.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform, Input.mousePosition, myCanvas.worldCamera, out pos);
            transform.position = myCanvas.transform.TransformPoint(pos);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isDone)
        {
            // Returns to the position captured at drag start; without a matching trigger the drop
            // has no effect.
            GetComponent<RectTransform>().localPosition = startPosition; 
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == itemToCollideWith)
        {
            GetComponent<Image>().sprite = yellowSprite;
            GetComponent<Image>().color = Color.white;
            other.GetComponent<Image>().sprite = otheSprite;
            other.GetComponent<TransitionRotate>().playForward();
            SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
            GameManager.Instance.taskCompleteParticle.Play();
            isDone = true;
            GetComponent<BoxCollider2D>().enabled = false;
            // On a match the item is also put back at its start position after it locks.
            GetComponent<RectTransform>().localPosition = startPosition; 
            MobileActivityScene.Instance.CheckIfTextDone();
        }



    }
}
