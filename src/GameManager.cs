/*
 * Keeps one scene-wide GameManager reachable through a static instance that is found on first use.
 * MenuManager writes the current and previous GameState into it on each menu change, and other
 * scripts use it for the shared task-complete particle and the saved settings. GameStats stores
 * nothing itself: each property reads or writes PlayerPrefs under a key equal to its own name, as
 * the strings True or False, so every get sees the latest saved value.
 */
using UnityEngine;

/// <summary>
/// Holds the game state, the saved stats and the shared task-complete effect.
/// </summary>
public class GameManager : MonoBehaviour
{
    private static GameManager instance;
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                // The instance is found by a scene search on first use and then kept. If no
                // GameManager exists, the search yields null and runs again on the next access. A
                // destroyed instance also compares equal to null, which triggers a new search.
                instance = FindObjectOfType<GameManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// MenuManager indexes menuPrefabs by (int)state, so MainMenu is 0 and MapScreen is 1.
    /// Inserting or reordering members changes which prefab each state shows.
    /// </summary>
    public enum GameState
    {
        MainMenu,
        MapScreen,
        CarRepair,
        DressupForDate,
        DressupForDateFinalScene,
        CafeScene,
        CinemaScene,
        RoomDecorator,
        level6,
        DinnerScene,
        DinnerOrDriveScene,
        CarScene,
        CongratulationsPopup,
        Store
    }

    public GameState currentState;
    public GameState previousState;
    public GameStats gameStats = new GameStats();
    public ParticleSystem taskCompleteParticle;
    public GoogleAnalyticsV4 googleAnalytic;
    public bool isAngry;
    public int ringDirtCount;
    public int ringcrushCount;

    public void TaskCompleteParticle()
    {
        // Needs taskCompleteParticle to be assigned; Program does this at boot. RingDecorat plays
        // the same field directly, not through this method.
        taskCompleteParticle.Play();
    }
}

/// <summary>
/// The saved game: "True" / "False" flags kept in PlayerPrefs under their own names.
/// </summary>
public class GameStats
{
    public string IsSoundOn
    {
        // A missing key reads as True, so sound is on in a fresh save. SoundManager mutes only on
        // the exact string False.
        get { return PlayerPrefs.GetString("IsSoundOn", "True"); }
        set { PlayerPrefs.SetString("IsSoundOn", value); }
    }
    public string AdsRemoved
    {
        get { return PlayerPrefs.GetString("AdsRemoved", "False"); }
        set { PlayerPrefs.SetString("AdsRemoved", value); }
    }
    public string IsLevel2locked
    {
        // Defaults to True, so on a fresh save levels 2 to 7 all read as locked until their flag
        // is set.
        get { return PlayerPrefs.GetString("IsLevel2locked", "True"); }
        set { PlayerPrefs.SetString("IsLevel2locked", value); }
    }
    public string IsLevel3locked
    {
        get { return PlayerPrefs.GetString("IsLevel3locked", "True"); }
        set { PlayerPrefs.SetString("IsLevel3locked", value); }
    }
    public string IsLevel4locked
    {
        get { return PlayerPrefs.GetString("IsLevel4locked", "True"); }
        set { PlayerPrefs.SetString("IsLevel4locked", value); }
    }
    public string IsLevel5locked
    {
        get { return PlayerPrefs.GetString("IsLevel5locked", "True"); }
        set { PlayerPrefs.SetString("IsLevel5locked", value); }
    }
    public string IsLevel6locked
    {
        get { return PlayerPrefs.GetString("IsLevel6locked", "True"); }
        set { PlayerPrefs.SetString("IsLevel6locked", value); }
    }
    public string IsLevel7locked
    {
        get { return PlayerPrefs.GetString("IsLevel7locked", "True"); }
        set { PlayerPrefs.SetString("IsLevel7locked", value); }
    }
}
