/*
 * Lets a dress-up item be dragged across the UI canvas and, when it is dropped on a chosen
 * collider, opens that item's category through the DressupForDate singleton. Starting a drag hides
 * the item's hint hand. For every item except Hair, it also sets the matching done flag. While
 * dragging, the item follows the pointer. It returns to where it started on release, or as soon as
 * it touches the target. The GameObject's name picks every branch, so renaming an object in the
 * scene changes what it does.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DressupForDateItems : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{


    /// <summary>
    /// Local position captured in OnBeginDrag. OnEndDrag and the trigger handler both restore it,
    /// so each drag returns to where that drag began.
    /// </summary>
    private Vector3 startPosition;

    private Vector2 pos;
    /// <summary>
    /// Found in Start by the "Canvas" tag. OnDrag uses it, so the scene needs an object with that
    /// tag and a Canvas component.
    /// </summary>
    private Canvas myCanvas;
    /// <summary>
    /// Only trigger contacts with this exact object open a category. Any other overlap is ignored.
    /// </summary>
    public GameObject myCollider;
    void Start()
    {
        myCanvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<Canvas>();
    }
    void Update()
    {

    }

    #region IPointerHandlers
    public void OnBeginDrag(PointerEventData eventData)
    {
        startPosition = GetComponent<RectTransform>().localPosition;
        // Name-to-hint mapping: Hair 0, Dress 1, Shoes 2, Bag 3, Lipstick 4 in hands. Hair clears
        // its hint but sets no done flag. Any other name only records the start position.
        if (transform.name == "Hair")
        {
            DressupForDate.Instance.hands[0].SetActive(false);
        }
        else if (transform.name == "Dress")
        {
            DressupForDate.Instance.isDressDone = true;
            DressupForDate.Instance.hands[1].SetActive(false);
        }
        else if (transform.name == "Shoes")
        {
            DressupForDate.Instance.isShoesDone = true;
            DressupForDate.Instance.hands[2].SetActive(false);
        }
        else if (transform.name == "Bag")
        {
            DressupForDate.Instance.isBagDone = true;
            DressupForDate.Instance.hands[3].SetActive(false);
        }
        else if (transform.name == "Lipstick")
        {
            DressupForDate.Instance.isLipstickDone = true;
            DressupForDate.Instance.hands[4].SetActive(false);
        }

    }
    public void OnDrag(PointerEventData eventData)
    {


        // Converts the mouse position into a point local to the canvas rectangle, using the canvas
        // camera. TransformPoint then turns it back into world space, so the item's pivot tracks
        // the pointer.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform, Input.mousePosition, myCanvas.worldCamera, out pos);
        transform.position = myCanvas.transform.TransformPoint(pos);

    }
    public void OnEndDrag(PointerEventData eventData)
    {
        // The item always snaps back to where the drag began.
        GetComponent<RectTransform>().localPosition = startPosition;

    }
    #endregion

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == myCollider)
        {
            // Slides the main grid items out and hides the grid, so only the chosen sub grid is
            // shown.
            DressupForDate.Instance.PlayMainGridItemsTransition(false);
            DressupForDate.Instance.mainGrid.SetActive(false);
            if (transform.name == "Hair")
            {
                DressupForDate.Instance.hair.gameObject.SetActive(true);
                DressupForDate.Instance.subGridHair.SetActive(true);
                // Each sub grid is expected to hold a ScrollRect on its first child. Setting the
                // value to 1 scrolls it back to the top every time it opens.
                DressupForDate.Instance.subGridHair.transform.GetChild(0).GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
                SoundManager.Instance.Play_OneShot(SoundManager.Instance.levelBtnPop);


            }
            else if (transform.name == "Dress")
            {
                DressupForDate.Instance.dress.gameObject.SetActive(true);
                DressupForDate.Instance.subGridDress.SetActive(true);
                DressupForDate.Instance.subGridDress.transform.GetChild(0).GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
                SoundManager.Instance.Play_OneShot(SoundManager.Instance.levelBtnPop);
            }
            else if (transform.name == "Shoes")
            {
                DressupForDate.Instance.shoes.gameObject.SetActive(true);
                DressupForDate.Instance.subGridShoes.SetActive(true);
                DressupForDate.Instance.subGridShoes.transform.GetChild(0).GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
                SoundManager.Instance.Play_OneShot(SoundManager.Instance.levelBtnPop);
            }
            else if (transform.name == "Bag")
            {
                DressupForDate.Instance.bag.gameObject.SetActive(true);
                DressupForDate.Instance.subGridBag.SetActive(true);
                DressupForDate.Instance.subGridBag.transform.GetChild(0).GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
                SoundManager.Instance.Play_OneShot(SoundManager.Instance.levelBtnPop);
            }
            else if (transform.name == "Lipstick")
            {
                DressupForDate.Instance.lipStick.gameObject.SetActive(true);
                DressupForDate.Instance.subGridLipstick.SetActive(true);
                DressupForDate.Instance.subGridLipstick.transform.GetChild(0).GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
                SoundManager.Instance.Play_OneShot(SoundManager.Instance.levelBtnPop);
            }
            // Snaps the item home straight away, before the drag is released. OnEndDrag later sets
            // the same position again.
            GetComponent<RectTransform>().localPosition = startPosition;
        }
    }
}
