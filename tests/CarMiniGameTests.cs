/*
 * Runs the car mini-game on the engine's simulated clock and checks what it shows. The first test
 * opens the scene through the menu stack and follows one run: the countdown, lane moves, a
 * four-tile road that recycles itself, and the timer ending the run with the congratulations
 * popup. The second test builds the game on its own and crashes it partway through a run. It
 * checks that the crash freezes the road and keeps the timer from finishing, and that Restart,
 * Home and Next each push their own state.
 */
using UnityEngine;
using Xunit;
using S = GameManager.GameState;

[Collection("Engine")]
public class CarMiniGameTests
{
    [Fact]
    public void CountdownScrollLanesAndTimerEndTheRun()
    {
        MenuManager menus = Scene.Boot();
        var prefab = Scene.Prefab<CarMiniGame>(menus, S.CarScene);
        prefab.scroll_Speed = prefab.temp = 1280;
        prefab.timeComplete = 30;
        GameObject[] tiles = { prefab.bg, prefab.bg2, prefab.bg3, prefab.bg4 };
        // Stacks the tiles 1280 apart, at y 0, 1280, 2560 and 3840, so a recycled tile has to land
        // more than 1200 above bg4.
        for (int i = 0; i < 4; i++) tiles[i].transform.localPosition = new Vector3(0, 1280 * i, 0);
        Engine.Step();
        menus.PushMenu(S.CarScene);
        CarMiniGame car = CarMiniGame.Instance;
        car.CallSirf(); // the scene's intro animation calls it
        Assert.Equal("4", car.gameStartCounterText.text);

        Engine.Run(1.1f);
        Assert.Equal("3", car.gameStartCounterText.text);
        Assert.Equal(Vector3.zero, car.bg.transform.localPosition); // the road and timer wait for Go
        Assert.Equal(30, car.timeComplete);
        car.LeftBtnCallBack();
        // One left press puts the car at x -120. One right press from there puts it at x 80, and y
        // stays at -431 both times.
        Assert.Equal(new Vector3(-120, -431, 0), car.myCar.localPosition);
        car.RightBtnCallBack();
        Assert.Equal(new Vector3(80, -431, 0), car.myCar.localPosition);

        Engine.Run(4);
        Assert.False(car.gameStartCounterText.gameObject.activeSelf);
        Engine.Run(1);
        Assert.Same(car.bg, car.lastTile); // bg fell past -1280 and went on top of bg4
        Assert.True(car.bg.transform.localPosition.y > car.bg4.transform.localPosition.y + 1200);
        Assert.True(car.bg2.transform.localPosition.y < 0);
        // Elapsed time since CallSirf: 5.1 s when the counter is hidden, 6.1 s before this run and
        // 19.6 s after it, with the run still going. The timer lasts 15 real seconds, so its end
        // must fall in the next 0.5 s.
        Engine.Run(13.5f); // 30 drains at twice real time
        Assert.Equal(S.CarScene, GameManager.Instance.currentState);
        Engine.Run(0.5f);
        Assert.Equal(S.CongratulationsPopup, GameManager.Instance.currentState);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ACrashStopsTheRunThenRestartHomeAndNextPushTheirStates()
    {
        Scene.Boot();
        var car = Scene.Make<CarMiniGame>("CarScene");
        car.scroll_Speed = 100;
        car.timeComplete = 30;
        car.gameOverPopUp.SetActive(false);
        Engine.Step();
        // Started directly rather than through CallSirf, because this game is not opened from the
        // menu.
        car.StartGame();
        Engine.Run(1);
        car.GamOver();
        Vector3 road = car.bg.transform.localPosition;
        // 16 s is longer than the 15 real seconds a 30-second timer lasts at the double drain seen
        // in the first test. If no congratulations show, the crash stopped the timer.
        Engine.Run(16);
        Assert.True(car.gameOverPopUp.activeSelf);
        Assert.Equal(road, car.bg.transform.localPosition);
        Assert.NotEqual(S.CongratulationsPopup, GameManager.Instance.currentState);

        // Zeroed first, so the next assert shows that Restart itself restores the time scale.
        Time.timeScale = 0;
        car.Restart();
        Assert.Equal(S.CarScene, GameManager.Instance.currentState);
        Assert.Equal(1, Time.timeScale);
        car.Home();
        Assert.Equal(S.DinnerOrDriveScene, GameManager.Instance.currentState);
        car.Next();
        Assert.Equal(S.MapScreen, GameManager.Instance.currentState);
        Assert.Equal(SoundManager.Instance.click, SoundManager.Instance.oneshot.lastOneShot);
    }
}
