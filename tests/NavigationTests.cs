/*
 * Checks how menu states move between the map, the levels, the store, the main menu and the
 * congratulations popup. Boot registers a plain marker menu for each state it is given. Live finds
 * whichever menu is shown, and a menu counts as closed once its Unity object compares equal to
 * null. GameManager's previous and current state are checked at each switch, along with the
 * popup's clapping loop and its gift.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using S = GameManager.GameState;
using Object = UnityEngine.Object;

[Collection("Engine")]
public class NavigationTests
{
    static GameManager GM => GameManager.Instance;
    static AudioSource Loop => SoundManager.Instance.otherLoop;
    /// <summary>
    /// The shown menu; marker menus carry their state's name, so Live.name tells which state is on
    /// screen.
    /// </summary>
    static BaseMenu Live => Object.FindObjectOfType<BaseMenu>();

    // Boots with a marker menu for each state given; MenuManager.Start shows the main menu.
    static MenuManager Boot(params S[] states)
    {
        MenuManager menus = Scene.Boot();
        foreach (S s in states) Scene.Prefab<BaseMenu>(menus, s);
        // One step lets MenuManager.Start run and show the main menu.
        Engine.Step();
        return menus;
    }

    static MapScreen Map(MenuManager menus)
    {
        // The heart is hidden first, so the test can see a level button turn it on.
        Scene.Prefab<MapScreen>(menus, S.MapScreen).heart.SetActive(false);
        menus.PushMenu(S.MapScreen);
        Engine.Step();
        return Object.FindObjectOfType<MapScreen>();
    }

    [Fact]
    public void OpenLevelShowsTheHeartAndThreeSecondsLaterItsMenu()
    {
        MenuManager menus = Boot(S.DressupForDate);
        GM.gameStats.IsLevel2locked = "False";
        MapScreen map = Map(menus);

        // Only level 2 is unlocked, so level 3 shows no heart and changes no state.
        map.LevelBtnCallBack(3); // locked
        Engine.Run(3.1f);
        Assert.False(map.heart.activeSelf);
        Assert.Equal(S.MapScreen, GM.currentState);

        map.LevelBtnCallBack(2);
        Assert.True(map.heart.activeSelf);
        // Level 2 opens its menu between 2.9 and 3.1 seconds after the press, and the map is
        // destroyed.
        Engine.Run(2.9f);
        Assert.Equal(S.MapScreen, GM.currentState);
        Engine.Run(0.2f);
        Assert.Equal((S.MapScreen, S.DressupForDate), (GM.previousState, GM.currentState));
        Assert.True(map == null);
        Assert.Equal("DressupForDate", Live.name);
    }

    [Fact]
    public void RateUsOpensTheStorePageAndStorePushesTheStore()
    {
        MapScreen map = Map(Boot(S.Store));
        // Console output is captured to read what RateUsBtnCallBack prints and is restored in
        // finally, even if the call throws.
        TextWriter stdout = Console.Out;
        var console = new StringWriter();
        Console.SetOut(console);
        try { map.RateUsBtnCallBack(); }
        finally { Console.SetOut(stdout); }
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.storyapp", console.ToString());

        map.StoreBtnCallBack();
        Engine.Step();
        Assert.Equal(S.Store, GM.currentState);
        Assert.Equal("Store", Live.name);
    }

    /// <summary>
    /// Pushes the state of a T prefab, calls its home action, then checks that the menu was
    /// destroyed, the previous state is the one left, and the main menu is live.
    /// </summary>
    static void Home<T>(MenuManager menus, S state, Action<T> home) where T : BaseMenu
    {
        Scene.Prefab<T>(menus, state);
        menus.PushMenu(state);
        Engine.Step();
        T menu = Object.FindObjectOfType<T>();
        home(menu);
        Engine.Step();
        Assert.True(menu == null);
        Assert.Equal((state, S.MainMenu), (GM.previousState, GM.currentState));
        Assert.Equal("MainMenu", Live.name);
    }

    [Fact]
    public void HomeButtonsReachTheMainMenu()
    {
        MenuManager menus = Boot(S.MainMenu);
        Home<CarRepair>(menus, S.CarRepair, c => c.InMenuHomeButtonCallBack());
        Home<CinemaScene>(menus, S.CinemaScene, c => c.HomeBtnCallBack());
        Home<DressupForDate>(menus, S.DressupForDateFinalScene, d => d.EndScreenShomeBtnCallBack());
        // The map state's marker is a plain BaseMenu, so the home button comes from a separately
        // made MenuButtons.
        Home<BaseMenu>(menus, S.MapScreen, m => Scene.Make<MenuButtons>("MenuButtons").HomeBtnCallback());
    }

    [Fact]
    public void PopShowsTheStateBelowAndPopToStatePushesAStateNotInTheStack()
    {
        // Main menu, then the map and car repair are pushed; popping shows the map. PopMenuToState
        // pushes Store because it is not in the stack.
        MenuManager menus = Boot(S.MainMenu, S.MapScreen, S.CarRepair, S.Store);
        menus.PushMenu(S.MapScreen);
        menus.PushMenu(S.CarRepair);
        menus.PopMenu();
        Assert.Equal((S.CarRepair, S.MapScreen), (GM.previousState, GM.currentState));
        menus.PopMenuToState(S.Store);
        Assert.Equal(S.Store, GM.currentState);
        menus.PopMenuToState(S.MainMenu);
        menus.PushMenu(S.CarRepair);
        menus.PopMenu(); // Store and the map went with the pop to the main menu
        Engine.Step();
        Assert.Equal((S.CarRepair, S.MainMenu), (GM.previousState, GM.currentState));
        Assert.Equal("MainMenu", Live.name);
    }

    // The level's menu, then the popup that its completion pushes.
    static CongratulationsPopup Congrats(MenuManager menus, S level)
    {
        // The popup comes with a TransitionAlpha, and its gifts and open box are hidden so the
        // test can see which one shows.
        var popup = Scene.Prefab<CongratulationsPopup>(menus, S.CongratulationsPopup, typeof(TransitionAlpha));
        foreach (GameObject gift in popup.gifts) gift.SetActive(false);
        popup.openGiftBox.SetActive(false);
        menus.PushMenu(level);
        menus.PushMenu(S.CongratulationsPopup);
        Engine.Step();
        Assert.True(Loop.isPlaying);
        Assert.Equal(SoundManager.Instance.clapping, Loop.clip);
        return Object.FindObjectOfType<CongratulationsPopup>();
    }

    [Fact]
    public void GiftOfTheLevelJustLeftShowsThenTheMap()
    {
        MenuManager menus = Boot(S.MapScreen, S.CafeScene);
        menus.PushMenu(S.MapScreen);
        CongratulationsPopup popup = Congrats(menus, S.CafeScene);

        popup.GiftButtonClicked();
        // Only gift 2 shows for the cafe level just left.
        Assert.Equal(new[] { popup.gifts[2] }, popup.gifts.Where(g => g.activeSelf));
        Assert.True(popup.openGiftBox.activeSelf);
        Assert.False(popup.closeGiftBox.activeSelf);
        Assert.Equal(SoundManager.Instance.giftOpen, SoundManager.Instance.oneshot.lastOneShot);
        // The popup gives way to the map between 3.9 and 4.1 seconds after the gift opens, and the
        // clapping loop stops.
        Engine.Run(3.9f);
        Assert.Equal(S.CongratulationsPopup, GM.currentState);
        Engine.Run(0.2f);
        Assert.Equal(S.MapScreen, GM.currentState);
        Assert.True(popup == null);
        Assert.False(Loop.isPlaying);
    }

    [Fact]
    public void RetryReturnsToTheLevelAndHomeToTheMainMenu()
    {
        MenuManager menus = Boot(S.MainMenu, S.level6);
        // Retry goes back to level6 and Home to the main menu; either way the clapping loop stops.
        Congrats(menus, S.level6).RetryBtnCallBack();
        Engine.Step();
        Assert.Equal("level6", Live.name);
        Assert.False(Loop.isPlaying);

        Congrats(menus, S.level6).HomeBtnCallBack();
        Engine.Step();
        Assert.Equal("MainMenu", Live.name);
        Assert.False(Loop.isPlaying);
    }
}
