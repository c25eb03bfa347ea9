/*
 * Runs a timed car mini-game: after a countdown, four background tiles scroll downward and are
 * recycled above one another, while a timer counts down toward completion. CallSirf starts the
 * countdown coroutine, which calls StartGame at the end to set gameStart. FixedUpdate does nothing
 * until gameStart is set. When the timer runs out, GameComplete pushes the congratulations popup
 * and clears gameStart, which stops scrolling. GamOver also clears gameStart. The lane buttons
 * snap the car between two fixed positions, and the remaining buttons push other menus and reset
 * Time.timeScale to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CarMiniGame : BaseMenu
{
    private static CarMiniGame instance;
    /// <summary>
    /// Lazily finds the scene's CarMiniGame on first access and caches it, so callers need an
    /// instance to be present in the loaded scene.
    /// </summary>
    public static CarMiniGame Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CarMiniGame>();

            }
            return instance;
        }
    }

    /// <summary>
    /// bg to bg4 are the four scrolling tiles. lastTile always holds the tile placed highest, which
    /// is where the next recycled tile is stacked.
    /// </summary>
    public GameObject bg, bg2, bg3, bg4, lastTile;
    public float scroll_Speed;
    public Transform myCar;

    /// <summary>
    /// Vertical gap added when a recycled tile is placed above lastTile.
    /// </summary>
    public float temp;

    bool isMenuButtonPressed;
    public Sprite soundOnSprite, soundOffSprite;
    public Image soundBtn;
    public Sprite musicOnSprite, musicOffSprite;
    public Image musicBtn;
    public GameObject[] menuButtonItems;

    bool gameStart;
    public GameObject gameOverPopUp, gameCompletePopUp;
    public float timeComplete;

    public GameObject closeDoor;
    public Sprite openDoor;
    public Text gameStartCounterText;

    private CarMiniGame()
    {
    }

    /// <summary>
    /// Shows 4, 3, 2, 1 and Go one second apart, so gameplay starts about five seconds after
    /// CallSirf. WaitForSeconds uses scaled time, so a Time.timeScale of 0 would stall the
    /// countdown.
    /// </summary>
    IEnumerator GameStartCounter () {
        gameStartCounterText.text = "4";
        yield return new WaitForSeconds(1);
        gameStartCounterText.text = "3";
        yield return new WaitForSeconds(1);
        gameStartCounterText.text = "2";
        yield return new WaitForSeconds(1);
        gameStartCounterText.text = "1";
        yield return new WaitForSeconds(1);
        gameStartCounterText.text = "Go";
        yield return new WaitForSeconds(1);
        gameStartCounterText.gameObject.SetActive(false);
        StartGame();
    }

    public void CallSirf()
    {
        StartCoroutine(GameStartCounter());
    }

	void Start () {
         GameManager.Instance.googleAnalytic.LogScreen("Car Scene");
        // Scrolling and the timer wait for the countdown, which calls StartGame when it finishes.
        gameStart = false;
        // bg4 is taken to be the topmost tile at start, so the first tile to wrap is stacked above
        // it.
        lastTile = bg4;
    }
	
	/// <summary>
	/// Each tile moves down by scroll_Speed times the step time. Once its local y reaches -1280, it
	/// jumps to lastTile plus temp on y and becomes the new lastTile. For example, with temp 1280
	/// and lastTile at y 1000, a wrapped tile moves to 2280. Tiles are checked in the order bg to
	/// bg4, so if two wrap in one step, the second is stacked on the first.
	/// </summary>
	void FixedUpdate () {
        if(gameStart)
        {
            bg.transform.Translate(Vector3.down * scroll_Speed * Time.deltaTime);
            if (bg.transform.localPosition.y <= -1280)
            {
                bg.transform.localPosition = lastTile.transform.localPosition + new Vector3(0, temp, 0);
                lastTile = bg;
            }

            bg2.transform.Translate(Vector3.down * scroll_Speed * Time.deltaTime);
            if (bg2.transform.localPosition.y <= -1280)
            {
                bg2.transform.localPosition = lastTile.transform.localPosition + new Vector3(0, temp, 0);
                lastTile = bg2;
            }

            bg3.transform.Translate(Vector3.down * scroll_Speed * Time.deltaTime);
            if (bg3.transform.localPosition.y <= -1280)
            {
                bg3.transform.localPosition = lastTile.transform.localPosition + new Vector3(0, temp, 0);
                lastTile = bg3;
            }

            bg4.transform.Translate(Vector3.down * scroll_Speed * Time.deltaTime);
            if (bg4.transform.localPosition.y <= -1280)
            {
                bg4.transform.localPosition = lastTile.transform.localPosition + new Vector3(0, temp, 0);
                lastTile = bg4;
            }

            // timeComplete falls at twice the elapsed time, so a starting value of 30 runs out
            // after 15 seconds of play. GameComplete clears gameStart, so the else branch runs
            // only once.
            if(timeComplete > 0)
            {
                timeComplete -= (Time.deltaTime * 2);
            }
            else
            {
                timeComplete = 0;
                Time.timeScale = 0;
                GameComplete();
            }
        }
	}

    public void GamOver()
    {
        // The game-over popup plays the click sound, and clearing gameStart freezes both the tiles
        // and the timer where they are.
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        gameOverPopUp.SetActive(true);
        gameStart = false;
    }

    /// <summary>
    /// Pushing the CarScene state reloads the mini-game. gameStart is set here directly, without
    /// going through the countdown.
    /// </summary>
    public void Restart()
    {
        MenuManager.Instance.PushMenu(GameManager.GameState.CarScene);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        gameStart = true;
        Time.timeScale = 1;
    }

    public void Home()
    {
        MenuManager.Instance.PushMenu(GameManager.GameState.DinnerOrDriveScene);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        Time.timeScale = 1;
    }

    public void Next()
    {
        MenuManager.Instance.PushMenu(GameManager.GameState.MapScreen);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);
        Time.timeScale = 1;

    }

    public void GameComplete()
    {
        MenuManager.Instance.PushMenu(GameManager.GameState.CongratulationsPopup);
        Time.timeScale = 1;
        gameStart = false;
    }

    private void DoorSpriteChange()
    {
        closeDoor.GetComponent<Image>().sprite = openDoor;
    }

    private void DoorFinish()
    {
        closeDoor.SetActive(false);
        MenuManager.Instance.PushMenu(GameManager.GameState.MapScreen);
    }

    void DoorOpenSound()
    {
        // Enables the second AudioSource on the door, so closeDoor must carry at least two
        // AudioSource components.
        closeDoor.GetComponents<AudioSource>()[1].enabled = true;
    }

    void GoToMapScreen()
    {
        MenuManager.Instance.PushMenu(GameManager.GameState.MapScreen);
        SoundManager.Instance.BGM.mute = false;
    }

    public void StartGame ()
    {
        gameStart = true;
    }

    /// <summary>
    /// The car has only two lane positions, x -120 and x 80, at a fixed y of -431. Each press
    /// places it there at once, with no movement in between.
    /// </summary>
    public void LeftBtnCallBack()
    {
        myCar.transform.localPosition = new Vector3(-120, -431, 0);
    }

    public void RightBtnCallBack()
    {
        myCar.transform.localPosition = new Vector3(80, -431, 0);
    }
}
