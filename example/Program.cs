using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start. It plays Unity's part: the boot scene's objects (blank placeholders for the audio
/// sources, the particle and the art), the map's prefab given to the menu manager, the main menu's
/// play button, and the frame loop. The game's own classes do the rest.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        gameManager.taskCompleteParticle = new GameObject("TaskCompleteParticle").AddComponent<ParticleSystem>();
        gameManager.googleAnalytic = new GameObject("GoogleAnalytics").AddComponent<GoogleAnalyticsV4>();

        var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.BGM = new GameObject("BGM").AddComponent<AudioSource>();
        sound.oneshot = new GameObject("OneShot").AddComponent<AudioSource>();
        sound.otherLoop = new GameObject("OtherLoop").AddComponent<AudioSource>();
        sound.bgm = new AudioClip { name = "bgm" };
        sound.levelBtnPop = new AudioClip { name = "levelBtnPop" };
        sound.uiItemAppear = new AudioClip { name = "uiItemAppear" };

        var menus = new GameObject("MenuManager").AddComponent<MenuManager>();
        menus.menuPrefabs = Enum.GetNames(typeof(GameManager.GameState)).Select(Prefab).ToArray();
        GameObject mapPrefab = menus.menuPrefabs[(int)GameManager.GameState.MapScreen];
        MapScreen map = mapPrefab.AddComponent<MapScreen>();
        map.levels = new Image[7];
        map.lockSprites = new Sprite[7];
        map.unlockSprites = new Sprite[7];
        for (int i = 0; i < 7; i++)
        {
            var level = new GameObject("Level" + (i + 1));
            level.transform.SetParent(mapPrefab.transform);
            map.levels[i] = level.AddComponent<Image>();
            map.lockSprites[i] = new Sprite { name = "locked" };
            map.unlockSprites[i] = new Sprite { name = "open" };
            map.levels[i].sprite = i == 0 ? map.unlockSprites[i] : map.lockSprites[i];
        }
        map.heart = new GameObject("Heart");
        map.heart.transform.SetParent(mapPrefab.transform);
        map.heart.SetActive(false);

        // The boot frame shows the main menu; its play button then pushes the map.
        Engine.Step();
        MenuManager.Instance.PushMenu(GameManager.GameState.MapScreen);
        Engine.Run(2f);

        MapScreen shown = UnityEngine.Object.FindObjectOfType<MapScreen>();
        for (int i = 0; i < 7; i++)
        {
            Console.WriteLine("Level " + (i + 1) + ": " + shown.levels[i].sprite.name);
        }
        Console.WriteLine("Music: " + (SoundManager.Instance.BGM.isPlaying ? SoundManager.Instance.BGM.clip.name : "off"));
    }

    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        prefab.SetActive(false);
        return prefab;
    }
}
