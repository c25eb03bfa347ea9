using UnityEngine;

/// <summary>
/// Base of the screens that MenuManager shows.
/// </summary>
public class BaseMenu : MonoBehaviour
{
}
