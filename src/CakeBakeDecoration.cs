/*
 * Builds a cupcake from five layers: cup and matching back, flavour, cream, decoration and fruit.
 * The main side menu slides in one second after Start. SideBarIn swaps it for one option bar, and
 * CompleteItem slides that bar back out. Each option handler sets a sprite by index and raises a
 * flag, and the finish button appears only when all five flags are set. LevelComplete moves the
 * finished cake into CafeteriaScene and unlocks the salad task.
 */
using UnityEngine;
using UnityEngine.UI;

public class CakeBakeDecoration : MonoBehaviour
{
    public GameObject sideMenuMain;
    public GameObject[] sideBars;

    public GameObject cup;
    public GameObject cakeBack;
    public Sprite[] cupSprite;
    public Sprite[] cupBackSprite;
    public GameObject flavour;
    public Sprite[] flavourSprite;
    public GameObject cream;
    public Sprite[] creamSprite;
    public GameObject decoration;
    public Sprite[] decorationSprite;
    public GameObject fruit;
    public Sprite[] fruitSprite;



    /// <summary>
    /// Set by the option handlers and never reset, so once all five are true the finish button
    /// reappears on every CompleteItem.
    /// </summary>
    bool isCupCakeClicked = false;
    bool isFlavourClicked = false;
    bool isCreanClicked = false;
    bool isDecorationClicked = false;
    bool isFruitCLicked = false;

    public GameObject levelCompleteButton;



    /// <summary>
    /// Flavour and cream are hidden until chosen; the other layers are not touched here.
    /// </summary>
    void Start()
    {
        Invoke("SideBarMoveInStart", 1);
        flavour.SetActive(false);
        cream.SetActive(false);
    }

    void Update()
    {
        
    }

    void SideBarMoveInStart()
    {
        sideMenuMain.GetComponent<TransitionMove>().playForward();
    }

    /// <summary>
    /// Hides all bars, shows the chosen one with its slide-in, and slides the main menu away;
    /// sideBarNumber must be a valid index.
    /// </summary>
    public void SideBarIn(int sideBarNumber)
    {
        for (int a = 0; a < sideBars.Length; a++)
        {
            sideBars[a].SetActive(false);
        }

        sideBars[sideBarNumber].SetActive(true);
        sideBars[sideBarNumber].GetComponent<TransitionMove>().playForward();
        sideMenuMain.GetComponent<TransitionMove>().playReverse();
    }

    public void LevelComplete()
    {
        // SetParent keeps the world position by default, but the next line overwrites it with a
        // fixed local position of (-18, -195) in cupCakeParent's space.
        CafeteriaScene.Instance.cakeONPlate.transform.SetParent(CafeteriaScene.Instance.cupCakeParent);
        CafeteriaScene.Instance.cakeONPlate.transform.localPosition = new Vector2(-18f, -195f);
      
        CafeteriaScene.Instance.tray.SetActive(false);
        CafeteriaScene.Instance.pancakePouringPanel.SetActive(false);
        CafeteriaScene.Instance.menuCardDecorationPanel.SetActive(false);
        CafeteriaScene.Instance.saladDragable.GetComponent<CafeteriaItems>().enabled = true;
        // Cue 3 is the one shown once the cupcake is done, leading to the salad step.
        CafeteriaScene.Instance.cuesForCafe[3].SetActive(true);
    }

    /// <summary>
    /// complete must be the index of the bar that is open, or the wrong bar slides out.
    /// </summary>
    public void CompleteItem(int complete)
    {
        sideBars[complete].GetComponent<TransitionMove>().playReverse();
        sideMenuMain.GetComponent<TransitionMove>().playForward();

       

        if (isCupCakeClicked == true && isFlavourClicked == true && isCreanClicked == true && isDecorationClicked == true && isFruitCLicked == true)
        {
            levelCompleteButton.SetActive(true);
        }

    }
    /// <summary>
    /// cupNumber indexes both cupSprite and cupBackSprite, so the two arrays must stay aligned in
    /// the same order.
    /// </summary>
    public void OnCupClicked(int cupNumber)
    {
        cup.SetActive(true);
        cup.GetComponent<TransitionScale>().playForward();
        cakeBack.GetComponent<TransitionScale>().playForward();
        cakeBack.SetActive(true);
        cup.GetComponent<Image>().sprite = cupSprite[cupNumber];
        cakeBack.GetComponent<Image>().sprite = cupBackSprite[cupNumber];

        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();

        isCupCakeClicked = true;
    }

    public void OnFlavourClicked(int flavourNumber)
    {
        flavour.GetComponent<TransitionScale>().playForward();
        flavour.SetActive(true);
        flavour.GetComponent<Image>().sprite = flavourSprite[flavourNumber];

        isFlavourClicked = true;

        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();
    }

    public void OnCreamClicked(int creamNumber)
    {
        cream.GetComponent<TransitionScale>().playForward();
        cream.SetActive(true);
        cream.GetComponent<Image>().sprite = creamSprite[creamNumber];

        isCreanClicked = true;

        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();
    }

    public void OnDecorationClicked(int decorationNumber)
    {
        decoration.GetComponent<TransitionScale>().playForward();
        decoration.SetActive(true);
        decoration.GetComponent<Image>().sprite = decorationSprite[decorationNumber];

        isDecorationClicked = true;

        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();
    }

    public void OnFruitClicked(int fruitNumber)
    {
        fruit.GetComponent<TransitionScale>().playForward();
        fruit.SetActive(true);
        fruit.GetComponent<Image>().sprite = fruitSprite[fruitNumber];

        isFruitCLicked = true;

        SoundManager.Instance.Play_OneShot(SoundManager.Instance.sparkles);
        GameManager.Instance.taskCompleteParticle.Play();
    }
}
