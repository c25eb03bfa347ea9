/*
 * Runs the level map menu. On start it plays the background music and starts a short run of pop
 * sounds. It shows an interstitial ad and logs the screen when the stored ads flag reads "False",
 * then swaps in unlocked sprites for levels whose lock flag reads "False". A level button passes
 * its number to LevelBtnCallBack, which stores it in levelClicked, shows the heart and schedules
 * PushLevel three seconds later. PushLevel reads levelClicked again to pick the game state pushed
 * to the menu manager. Lock flags are strings compared to "False", so any other text, "false"
 * included, counts as locked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.UI;

public class MapScreen : BaseMenu {

    /// <summary>
    /// Level button images, indexed from zero while level numbers start at one: level 3 is
    /// levels[2]. CheckForLockedLevels writes indices 1 to 6, so this array and unlockSprites need
    /// at least seven entries, or Start throws IndexOutOfRangeException.
    /// </summary>
    public Image[] levels;
    public Sprite[] lockSprites;
    public Sprite[] unlockSprites;
    /// <summary>
    /// Written by LevelBtnCallBack and read by PushLevel after the delay. A second accepted press
    /// inside those three seconds overwrites it, so both pending PushLevel calls then use the later
    /// level.
    /// </summary>
    public int levelClicked;
    /// <summary>
    /// Activated when an accessible level is chosen; this class never deactivates it.
    /// </summary>
    public GameObject heart;


	// Use this for initialization
	void Start () {
        SoundManager.Instance.BGM.Play();
        SoundManager.Instance.Play_BGM(SoundManager.Instance.bgm);

        // The coroutine runs alongside the rest of Start, so the ad check and the sprite update
        // happen at once rather than after the sounds.
        StartCoroutine(PlaySounds());
        // Only the exact text "False" shows the ad, so screen logging is skipped together with the
        // ad for any other flag value.
        if (GameManager.Instance.gameStats.AdsRemoved == "False")
        {
            ConsoliAds.Instance.ShowInterstitial(0);
            GameManager.Instance.googleAnalytic.LogScreen("Map Scene");
        }
        CheckForLockedLevels();
	}

    /// <summary>
    /// Plays seven levelBtnPop sounds and then two uiItemAppear sounds, each 0.2 s after the one
    /// before. The last sound comes about 1.8 s after Start (nine waits of 0.2 s).
    /// </summary>
    private IEnumerator PlaySounds()
    {
        yield return new WaitForSeconds(0.2f);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.levelBtnPop);

        yield return new WaitForSeconds(0.2f);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.levelBtnPop);

        yield return new WaitForSeconds(0.2f);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.levelBtnPop);

        yield return new WaitForSeconds(0.2f);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.levelBtnPop);

        yield return new WaitForSeconds(0.2f);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.levelBtnPop);

        yield return new WaitForSeconds(0.2f);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.levelBtnPop);

        yield return new WaitForSeconds(0.2f);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.levelBtnPop);

        yield return new WaitForSeconds(0.2f);
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.uiItemAppear);

       yield return new WaitForSeconds(0.2f);
       SoundManager.Instance.Play_OneShot(SoundManager.Instance.uiItemAppear);
    }


    /// <summary>
    /// Level 1 is not touched because it is always playable. An unlocked level n gets
    /// unlockSprites[n-1], and every other level keeps whatever sprite its Image already has.
    /// </summary>
    void CheckForLockedLevels()
    {
       
                if (GameManager.Instance.gameStats.IsLevel2locked == "False")
                {
                    levels[1].sprite = unlockSprites[1];
                }
                if (GameManager.Instance.gameStats.IsLevel3locked == "False")
                {
                    levels[2].sprite = unlockSprites[2];
                }

                if (GameManager.Instance.gameStats.IsLevel4locked == "False")
                {
                    levels[3].sprite = unlockSprites[3];
                }

                if (GameManager.Instance.gameStats.IsLevel5locked == "False")
                {
                    levels[4].sprite = unlockSprites[4];
                }

                if (GameManager.Instance.gameStats.IsLevel6locked == "False")
                {
                    levels[5].sprite = unlockSprites[5];
                }

                if (GameManager.Instance.gameStats.IsLevel7locked == "False")
                {
                    levels[6].sprite = unlockSprites[6];
                }

     }


	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Level 1 always proceeds, and levels 2 to 7 proceed only when their flag reads "False". A
    /// locked level or any other number does nothing, not even a sound. Example: pressing 4 with
    /// IsLevel4locked "False" shows the heart, and 3 s later PushLevel pushes CinemaScene.
    /// </summary>
    public void LevelBtnCallBack(int levelNumber)
    {
       
        levelClicked = levelNumber;

        switch (levelClicked)
        {
            case 1:
                heart.SetActive(true);
                // Invoke finds the method by its name string, so renaming PushLevel without
                // changing these strings means the delayed call never happens.
                Invoke("PushLevel", 3.0f);
                break;

            case 2:
                if (GameManager.Instance.gameStats.IsLevel2locked == "False")
                {
                    heart.SetActive(true);
                    Invoke("PushLevel", 3.0f);
                }
                break;

            case 3:
                if (GameManager.Instance.gameStats.IsLevel3locked == "False")
                {
                    heart.SetActive(true);
                    Invoke("PushLevel", 3.0f);
                }
                break;

            case 4:
                if (GameManager.Instance.gameStats.IsLevel4locked == "False")
                {
                    heart.SetActive(true);
                    Invoke("PushLevel", 3.0f);
                }
                break;
            case 5:
                if (GameManager.Instance.gameStats.IsLevel5locked == "False")
                {
                    heart.SetActive(true);
                    Invoke("PushLevel", 3.0f);
                }
                break;
            case 6:
                if (GameManager.Instance.gameStats.IsLevel6locked == "False")
                {
                    heart.SetActive(true);
                    Invoke("PushLevel", 3.0f);
                }
                break;


            case 7:
                if (GameManager.Instance.gameStats.IsLevel7locked == "False")
                {
                    heart.SetActive(true);
                    Invoke("PushLevel", 3.0f);
                }
                break;

            default:
                break;
        }
		
    }

    /// <summary>
    /// Rechecks each lock flag when it runs, three seconds after the press, so a flag changed
    /// during the delay decides the outcome. Mapping: 1 CarRepair, 2 DressupForDate, 3 CafeScene, 4
    /// CinemaScene, 5 RoomDecorator, 6 level6, 7 DinnerScene.
    /// </summary>
    void PushLevel()
    {
        switch (levelClicked)
        {
            case 1:
                MenuManager.Instance.PushMenu(GameManager.GameState.CarRepair);
                break;

            case 2:
                if (GameManager.Instance.gameStats.IsLevel2locked == "False")
                {
                    
                    MenuManager.Instance.PushMenu(GameManager.GameState.DressupForDate);
                }
                break;

            case 3:
                if (GameManager.Instance.gameStats.IsLevel3locked == "False")
                {
                    MenuManager.Instance.PushMenu(GameManager.GameState.CafeScene);
                }
                break;

            case 4:
                if (GameManager.Instance.gameStats.IsLevel4locked == "False")
                {
                    MenuManager.Instance.PushMenu(GameManager.GameState.CinemaScene);
                }
                break;
            case 5:
                if (GameManager.Instance.gameStats.IsLevel5locked == "False")
                {
                    MenuManager.Instance.PushMenu(GameManager.GameState.RoomDecorator);
                }
                break;
            case 6:
                if (GameManager.Instance.gameStats.IsLevel6locked == "False")
                {
                    MenuManager.Instance.PushMenu(GameManager.GameState.level6);
                }
                break;

            case 7:

                if (GameManager.Instance.gameStats.IsLevel7locked == "False")
                {
                    MenuManager.Instance.PushMenu(GameManager.GameState.DinnerScene);
                }
                break;

            default:
                break;
        }
    }

    public void RateUsBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);

        // Application.OpenURL hands the address to the device, and the game keeps running behind
        // it.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.storyapp");
    }


    public void StoreBtnCallBack()
    {
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.click);

        // Unlike the level buttons, this pushes immediately, with no heart and no delay.
        MenuManager.Instance.PushMenu(GameManager.GameState.Store);


    }

}
