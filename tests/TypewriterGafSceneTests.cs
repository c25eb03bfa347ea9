/*
 * Checks the text typewriter's timing and the scene controller's switching between the demo and
 * main scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class TypewriterGafSceneTests
{
    [Fact]
    public void TypesOneCharacterPerSpeedAndANewTextStopsTheOld()
    {
        Scene.Boot();
        var go = new GameObject("Label");
        Text label = go.AddComponent<Text>();
        var typer = go.AddComponent<UITextTypeWriter>();
        typer.speed = 0.1f;

        // With a speed of 0.1, the first character shows at once and two more follow in 0.2
        // seconds, giving "Hel".
        typer.StartTyping("Hello");
        Assert.Equal("H", label.text);
        Engine.Run(0.2f);
        Assert.Equal("Hel", label.text);

        typer.StartTyping("Bye");
        Engine.Run(1);
        Assert.Equal("Bye", label.text);
    }

    [Fact]
    public void DemoSceneLoadsByNameAndAClickOutsideMainReturnsToMain()
    {
        Scene.Boot();
        var menu = Scene.Make<GAFSceneController>("SceneController");
        Engine.Step();

        menu.RunDemoScene("Demo");
        Assert.Equal("Demo", Application.loadedLevelName);
        // Unity's == reports the controller as null once the level load has destroyed it.
        Assert.True(menu == null);

        Scene.Make<GAFSceneController>("SceneController");
        Engine.Step();
        Assert.Equal("Demo", Application.loadedLevelName);
        Engine.MouseUp();
        Engine.Step();
        Assert.Equal("Main", Application.loadedLevelName);

        // A click in the main scene leaves the level loaded, so this controller survives.
        var main = Scene.Make<GAFSceneController>("SceneController");
        Engine.MouseUp();
        Engine.Step();
        Assert.True(main != null);
    }
}
