using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps a stack of states and one live menu, copied from the prefab of the state on top.
/// </summary>
public class MenuManager : MonoBehaviour
{
    private static MenuManager instance;
    public static MenuManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MenuManager>();
            }
            return instance;
        }
    }

    // One prefab per GameState, indexed by the state's value.
    public GameObject[] menuPrefabs;

    Stack<GameManager.GameState> states = new Stack<GameManager.GameState>();
    GameObject currentMenu;

    void Start()
    {
        PushMenu(GameManager.GameState.MainMenu);
    }

    public void PushMenu(GameManager.GameState state)
    {
        states.Push(state);
        ShowMenu(state);
    }

    public void PopMenu()
    {
        states.Pop();
        ShowMenu(states.Peek());
    }

    /// <summary>
    /// Pops down to the state, or pushes it when it is not in the stack.
    /// </summary>
    public void PopMenuToState(GameManager.GameState state)
    {
        if (!states.Contains(state))
        {
            PushMenu(state);
            return;
        }
        while (states.Peek() != state)
        {
            states.Pop();
        }
        ShowMenu(state);
    }

    void ShowMenu(GameManager.GameState state)
    {
        GameManager.Instance.previousState = GameManager.Instance.currentState;
        GameManager.Instance.currentState = state;
        if (currentMenu != null)
        {
            Destroy(currentMenu);
        }
        currentMenu = Instantiate(menuPrefabs[(int)state]);
        currentMenu.SetActive(true);
    }
}
