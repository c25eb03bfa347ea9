/*
 * Reveals a string in a UI Text one character every `speed` seconds. StartTyping stops the running
 * coroutine by name, which only works because it is started by name too.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITextTypeWriter : MonoBehaviour
{
    public float speed;
    private UnityEngine.UI.Text txt;
    [TextArea(3, 10)]
    public string story;
    
    void Awake()
    {
        txt = GetComponent<Text>();
    }
 
    public void StartTyping(string storyToType)
    {
        StopCoroutine("PlayText");
        story = storyToType;
        StartCoroutine("PlayText");
    }
    public IEnumerator PlayText()
    {
        // Clearing the text first means a restart never appends to the earlier text.
        txt.text = string.Empty;
        foreach (char c in story)
        {
            txt.text += c;
            yield return new WaitForSeconds(speed);
        }
    }
}
