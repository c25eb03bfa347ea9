/*
 * A falling popcorn kernel in the popcorn mini-game. It drifts down every frame until the player
 * clicks it, which pops it, or until it touches the object named Bar, which removes it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Corn : MonoBehaviour
{
    public GameObject effect;
    public Sprite paataHuaPopcorn1, paataHuaPopcorn2;

    void Start ()
    {
    }
	
	void Update ()
    {
        // The speed is drawn again every frame between 2 and 4 units per second, so the fall
        // jitters instead of moving at a steady rate.
        transform.Translate(Vector3.down * UnityEngine.Random.Range(2f, 4f) * Time.deltaTime);
    }

    public void OnClick()
    {
        Instantiate(effect, transform);
        Invoke("ChangeSprite", 0f);
        // Disabling the button means each kernel is counted only once by CheckCornsBlasted.
        GetComponent<Button>().interactable = false;
        PopCornMiniGame.Instance.CheckCornsBlasted();
        SoundManager.Instance.Play_OneShot(SoundManager.Instance.popCornPop);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.name == "Bar")
        {
            Destroy(gameObject, 0.2f);
        }
    }

    void ChangeSprite ()
    {
        // The int overload of Random.Range returns 1 or 2, an even choice between the two popped
        // sprites. SetNativeSize then resizes the image to fit whichever sprite was picked.
        int id = UnityEngine.Random.Range(1, 3);
        if(id == 1)
        {
            GetComponent<Image>().sprite = paataHuaPopcorn1;
        }
        else
        {
            GetComponent<Image>().sprite = paataHuaPopcorn2;
        }

        GetComponent<Image>().SetNativeSize();
    }
}
