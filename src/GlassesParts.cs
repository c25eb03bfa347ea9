/*
 * A draggable glasses part in the cinema glasses mini-game. While it is dragged, it follows the
 * pointer on the canvas. When it touches its own itemToCollideWith, it adds to the blue or red
 * count on CinemaScene, reveals and rotates the target, and asks CinemaScene to check whether a
 * side is assembled. The part then removes itself a tenth of a second later.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GlassesParts : MonoBehaviour,IDragHandler, IBeginDragHandler
{
    private Vector3 startPosition;
    private Canvas myCanvas;
    private Vector2 pos;
    public GameObject itemToCollideWith;
    CinemaScene cinemaScene;
    public GameObject taskCompleteParticle;

    void Start()
    {
        cinemaScene = FindObjectOfType<CinemaScene>();
        // Requires an object tagged "Canvas" that has a Canvas component; its worldCamera is used
        // in OnDrag.
        myCanvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<Canvas>();
    }

    void Update()
    {
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        startPosition = GetComponent<RectTransform>().position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Uses Input.mousePosition rather than the event's own position. The screen point is
        // converted into the canvas rectangle's local space and then back to world space, so the
        // part sits under the pointer whatever the canvas render mode.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform, Input.mousePosition, myCanvas.worldCamera, out pos);
        transform.position = myCanvas.transform.TransformPoint(pos);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only the assigned target counts, so touching another part or target does nothing.
        if (other.gameObject == itemToCollideWith)
        {
            GameManager.Instance.taskCompleteParticle.Play();
            SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
            Invoke("ParticelDeactiveLocker", 0.1f);
            print(cinemaScene.glassBlueSide + "BlueGlasses");
            print(cinemaScene.glassRedSide + "Glasses");
            // Part1 and Part3 count toward blue, Part2 and any other name count toward red. Each
            // side needs two hits to reach 2.
            if (gameObject.name == "Part1")
            {
                cinemaScene.glassBlueSide+=1;
            }
            else if(gameObject.name == "Part2")
            {
                cinemaScene.glassRedSide+=1;
            }
            else if (gameObject.name == "Part3")
            {
                cinemaScene.glassBlueSide += 1;
            }
            else
            {
                cinemaScene.glassRedSide += 1;
            }
            other.GetComponent<Image>().enabled = true;
            other.GetComponent<TransitionRotate>().playForward();
            cinemaScene.CheckGlassGameComplete();
        }
    }
    void ParticelDeactiveLocker()
    {
        Debug.Log("tester");
        Destroy(gameObject);
    }
}
