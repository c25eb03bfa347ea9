/*
 * Handles dragging of the health care tools and the soup ingredients. The GameObject's name picks
 * the behaviour in every handler. Each item follows the pointer and returns to its start on
 * release. Dropping the thermometer, injection, BP checker or soup on the target opens its step in
 * HealthCareScene. The tissue instead needs rubbing: while it overlaps the target, a repeating
 * timer fills a counter, and leaving the target pauses it. When the counter fills, the nose step
 * finishes and the thermometer unlocks. Ingredients named 1, 5 and 7 each count once toward the
 * three needed to finish the soup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HealthCareSceneItems : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{

    private Vector3 startPosition;

    private Vector2 pos;
    private Canvas myCanvas;
    public GameObject myCollider;
    /// <summary>
    /// OnTriggerStay2D fires every physics step. This flag lets only one repeating fill timer start
    /// per contact.
    /// </summary>
    bool isRubbing;
    /// <summary>
    /// Not reset on exit, so progress builds up across separate rubbing passes until it fills.
    /// </summary>
    float barFillerCounter;
    /// <summary>
    /// Interval between fill ticks, not the total time. Each tick adds 0.05, so with 0.1 the tissue
    /// needs about 20 ticks, roughly 2 s of contact.
    /// </summary>
    public float timeToCompleteRubbing = .1f;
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
        if (transform.name == "Tissue")
        {
            HealthCareScene.Instance.hands[0].SetActive(false);
            // While dragging, the roll shows a single tissue sprite resized to its native size.
            // OnEndDrag and the fill completion put the roll sprite back.
            HealthCareScene.Instance.tissueRoll.sprite = HealthCareScene.Instance.tissueSprite;
            HealthCareScene.Instance.tissueRoll.SetNativeSize();
        }
        else if (transform.name == "ThermoMeter")
        {
            HealthCareScene.Instance.hands[1].SetActive(false);
        }
        else if (transform.name == "Injection")
        {
            HealthCareScene.Instance.hands[2].SetActive(false);
        }
        else if (transform.name == "BpOperator")
        {
            HealthCareScene.Instance.hands[3].SetActive(false);
        }
        else if (transform.name == "Soup")
        { 
            HealthCareScene.Instance.hands[4].SetActive(false);
        }
    }
    public void OnDrag(PointerEventData eventData)
    {


        RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform, Input.mousePosition, myCanvas.worldCamera, out pos);
        transform.position = myCanvas.transform.TransformPoint(pos);

    }
    public void OnEndDrag(PointerEventData eventData)
    {
        GetComponent<RectTransform>().localPosition = startPosition;
        if (transform.name == "Tissue")
        {
            HealthCareScene.Instance.tissueRoll.sprite = HealthCareScene.Instance.tissueRollSprite;
            HealthCareScene.Instance.tissueRoll.SetNativeSize();
        }
    }
    #endregion

    private void OnTriggerEnter2D(Collider2D other)
    {
        // For the tissue, entering only starts the looping rub sound. The progress itself is
        // started in OnTriggerStay2D.
        if (transform.name == "Tissue")
        {
            if(other.gameObject == myCollider)
            {
                SoundManager.Instance.otherLoop.Play();
            }
        }
        else if (other.gameObject == myCollider)
        {
            if (transform.name == "ThermoMeter")
            {
                HealthCareScene.Instance.thermoMeter.playForward();
                HealthCareScene.Instance.PlayMainGridItemsTransition(false);
                HealthCareScene.Instance.subGridThermoMeter.SetActive(true);
                // Dropping the thermometer slides it in, hides the tool grid and opens the reading
                // grid.
                GetComponent<RectTransform>().localPosition = startPosition;



            }
            else if (transform.name == "Injection")
            {
                GetComponent<RectTransform>().localPosition = startPosition;

                HealthCareScene.Instance.injectionPanel.SetActive(true);
            }
            else if (transform.name == "BpOperator")
            {
                HealthCareScene.Instance.mainGridItems[3].enabled = false;
                GetComponent<RectTransform>().localPosition = startPosition;
                HealthCareScene.Instance.bpChecker.SetActive(true);
                // The timer runs on the scene component, calling its method by name.
                HealthCareScene.Instance.Invoke("ShowBPOperatorCounter",2f);
            }
            else if (transform.name == "Soup")
            {
                HealthCareScene.Instance.mainGridItems[4].enabled = false;
                GetComponent<RectTransform>().localPosition = startPosition;
                HealthCareScene.Instance.soupPanel.SetActive(true);
            }
            else if (transform.name == "1" || transform.name == "5" || transform.name == "7")
            {
                SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
                GameManager.Instance.taskCompleteParticle.Play();
                GetComponent<RectTransform>().localPosition = startPosition;
                HealthCareScene.Instance.soupItemsCounter++;
                // Disabling the ingredient stops further drags of it, so it can't be dragged in
                // and counted again.
                enabled = false;
                // Three named ingredients exist, so this is reached after the third distinct one
                // lands.
                if (HealthCareScene.Instance.soupItemsCounter >= 3)
                {
                    // Enabling the Animator starts the panel's finish animation.
                    HealthCareScene.Instance.soupPanel.GetComponent<Animator>().enabled = true;
                    HealthCareScene.Instance.Invoke("ReverseSoupPanel",5f);
                }
            }
        }
    }
    private void OnTriggerStay2D(Collider2D other)
    {
        if (transform.name == "Tissue")
        {
            if (other.gameObject == myCollider)
            {
                if (!isRubbing)
                {
                    isRubbing = true;
                    InvokeRepeating("StartFillingBar", 0f, timeToCompleteRubbing);
                }
            }
        }

    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (transform.name == "Tissue")
        {
            if (other.gameObject == myCollider)
            {
                SoundManager.Instance.otherLoop.Stop();
                isRubbing = false;
                CancelInvoke("StartFillingBar");
            }
        }
    }
    void StartFillingBar()
    {
        // Counts to 1 in about 20 ticks. The counter is reset to 0 on completion so a later fill
        // starts fresh.
        barFillerCounter += .05f;
        if (barFillerCounter >= 1f)
        {
            barFillerCounter = 0f;
            CancelInvoke("StartFillingBar");
            // Snaps the tissue home even if it is still being dragged.
            GetComponent<RectTransform>().localPosition = startPosition;
            if (transform.name == "Tissue")
            {

                    // Completing the tissue step shows the thermometer hint, hides the nose, and
                    // moves the unlock from item 0 to item 1.
                    HealthCareScene.Instance.hands[1].SetActive(true);
                SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
                GameManager.Instance.taskCompleteParticle.Play();
                HealthCareScene.Instance.nose.gameObject.SetActive(false);
                HealthCareScene.Instance.mainGridItems[0].enabled = false;
                HealthCareScene.Instance.mainGridItems[1].enabled = true;
                HealthCareScene.Instance.tissueRoll.sprite = HealthCareScene.Instance.tissueRollSprite;
                HealthCareScene.Instance.tissueRoll.SetNativeSize();

            }
        }
    }
}
