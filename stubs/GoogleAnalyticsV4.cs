// Plain stand-in for the Google Analytics plugin (not the real one): LogScreen only writes and
// keeps the screen's name.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public string lastScreen;

    public void LogScreen(string title)
    {
        lastScreen = title;
        Debug.Log("Analytics: screen " + title);
    }
}
