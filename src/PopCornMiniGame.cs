/*
 * The popcorn-popping mini-game inside the cinema level. Corns spawn at random points on a fixed
 * timer, and each click on a Corn reports back through CheckCornsBlasted, which fills the progress
 * bar. After ten pops, spawning stops and the panel closes a second later. Closing it restarts
 * CinemaScene's snoring if the stick task has not yet been done.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopCornMiniGame : MonoBehaviour
{
    private static PopCornMiniGame instance;
    public static PopCornMiniGame Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PopCornMiniGame>();
            }
            return instance;
        }
    }
    public GameObject corn1, corn2;
    public int cornsBlasted;
    public Transform[] spawnPoints;
    public Image progressBar;

    private PopCornMiniGame()
    {
    }

	void Start ()
    {
        // The first spawn happens after 3 seconds. The repeat interval is drawn once, between 2
        // and 4 seconds, and then stays fixed.
        InvokeRepeating("SpawnCorns", 3, UnityEngine.Random.Range(2f, 4f));
    }
	
	void Update ()
    {
        
    }

    void SpawnCorns()
    {
        int id = UnityEngine.Random.Range(0, 2);
        if(id == 0)
        {
            // Each corn is created as a child of the chosen spawn point, so it starts at that
            // point's position.
            Instantiate(corn1, spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)]);
        }
        else
        {
            Instantiate(corn2, spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)]);
        }
    }

    public void CheckCornsBlasted ()
    {
        cornsBlasted++;
        // Each pop adds a tenth, so ten pops fill the bar from empty to 1.
        progressBar.fillAmount += 0.1f ;
        // The game ends at the 10th blast only, so corns clicked before it closes do not trigger the
        // end again. Any further clicks still add to the fill, which is clamped at 1.
        if(cornsBlasted == 10)
        {
            CancelInvoke("SpawnCorns");
            Invoke("PopMenu", 1);
        }
    }

    void PopMenu ()
    {
        gameObject.SetActive(false);
        // Once the stick has been smashed, the snoring is not resumed, because the sleeper is
        // gone.
        if(!CinemaScene.Instance.isStickComplete)
        {
            SoundManager.Instance.otherLoop.Play();
            CinemaScene.Instance.InvokeRepeating("PlaySnoringSound", 0.5f, UnityEngine.Random.Range(2, 5));
        }
    }
}
