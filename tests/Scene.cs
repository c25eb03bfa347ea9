using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the scene's part for the tests: the boot objects, and blank placeholders for the fields
/// that the scene would set.
/// </summary>
public static class Scene
{
    /// <summary>A clean scene and a new saved game, then the boot objects.</summary>
    public static MenuManager Boot()
    {
        PlayerPrefs.DeleteAll();
        return Restart();
    }

    /// <summary>A new start that keeps the saved game: the boot objects of the first scene, with a
    /// blank inactive prefab for each menu.</summary>
    public static MenuManager Restart()
    {
        Application.LoadLevel("Game");
        Time.timeScale = 1;
        new GameObject("Canvas") { tag = "Canvas" }.AddComponent<Canvas>();
        Make<GameManager>("GameManager");
        Make<SoundManager>("SoundManager");
        MenuManager menus = new GameObject("MenuManager").AddComponent<MenuManager>();
        menus.menuPrefabs = Enum.GetNames(typeof(GameManager.GameState)).Select(Prefab).ToArray();
        return menus;
    }

    /// <summary>An inactive object, as a prefab is kept.</summary>
    public static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>The prefab of a menu, with its script's fields filled.</summary>
    public static T Prefab<T>(MenuManager menus, GameManager.GameState state, params Type[] with) where T : Component
    {
        GameObject prefab = Prefab(state.ToString());
        menus.menuPrefabs[(int)state] = prefab;
        return Fill(prefab.AddComponent<T>(), with);
    }

    /// <summary>An object with the script, its fields filled before it wakes, as a scene loads.</summary>
    public static T Make<T>(string name, params Type[] with) where T : Component
    {
        GameObject go = Prefab(name);
        T script = Fill(go.AddComponent<T>(), with);
        go.SetActive(true);
        return script;
    }

    /// <summary>Gives every unset object, component, sprite and clip field (and array element; an
    /// unset array gets ten) a blank placeholder. Placeholder objects are children of the script's
    /// object, carry an Image (a Text for a text or a typewriter) and the components named.</summary>
    public static T Fill<T>(T script, params Type[] with) where T : Component
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = f.FieldType;
            if (type.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType()))
            {
                var array = (Array)f.GetValue(script);
                if (array == null || array.Length == 0) array = Array.CreateInstance(type.GetElementType(), 10);
                for (int i = 0; i < array.Length; i++)
                    if ((UnityEngine.Object)array.GetValue(i) == null) array.SetValue(Blank(type.GetElementType(), f.Name + i, script, with), i);
                f.SetValue(script, array);
            }
            else if (typeof(UnityEngine.Object).IsAssignableFrom(type) && (UnityEngine.Object)f.GetValue(script) == null)
            {
                f.SetValue(script, Blank(type, f.Name, script, with));
            }
        }
        return script;
    }

    static UnityEngine.Object Blank(Type type, string name, Component owner, Type[] with)
    {
        if (type == typeof(Sprite) || type == typeof(AudioClip))
        {
            var asset = (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        GameObject go = Prefab(name);
        go.transform.SetParent(owner.transform);
        go.AddComponent(type == typeof(Text) || type == typeof(UITextTypeWriter) ? typeof(Text) : typeof(Image));
        foreach (Type t in with.Prepend(type).Where(t => typeof(Component).IsAssignableFrom(t)))
            if (!go.GetComponents<Component>().Any(t.IsInstanceOfType)) go.AddComponent(t);
        go.SetActive(true);
        if (type == typeof(GameObject)) return go;
        return go.GetComponents<Component>().First(type.IsInstanceOfType);
    }
}
