using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only holds the isLevel4 flag for other scripts to read.
/// </summary>
public class CheckerForSound : MonoBehaviour
{
    public bool isLevel4;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
