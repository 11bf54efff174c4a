/*
 * Drives the title menu scene through the Game and Engine harness. Each test starts a scene by
 * name and advances simulated time with Game.Run before it reads anything. It then checks which UI
 * groups are active, the cues that Game.Playing and Game.Started report for each sound category,
 * the log, and Game.Scene. A scene change only shows after a later Run, so every call that loads a
 * scene is followed by a time step before the scene name is checked.
 */
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TitleMenuPlaysItsMusicAndSwitchesGroups()
    {
        Game.Start("test_Menu");
        // The short run lets the menu's startup code play the title music and set the groups
        // before they are read.
        Game.Run(0.1f);
        var menu = Game.Find<MenuManager>();
        Assert.Equal(new[] { "BGM_Title" }, Game.Playing("Dice_MUSIC"));
        Assert.Contains("[sound] Dice_MUSIC BGM_Title", Game.Log);
        Assert.True(menu.MainTitleGroup.activeSelf);
        Assert.False(menu.StageSelectGroup.activeSelf);

        menu.StartStageSelect();
        Assert.True(menu.StageSelectGroup.activeSelf);
        Assert.False(menu.MainTitleGroup.activeSelf);
        menu.BackToMainTitle();
        Assert.True(menu.MainTitleGroup.activeSelf);
        // Started keeps cue starts in order: opening stage select starts the select cue, and going
        // back starts the cancel cue, spelled as the cue is named.
        Assert.Equal(new[] { "UI_Select", "UI_Cansel" }, Game.Started("DiceUI_SFX"));
    }

    [Fact]
    public void LoadStageStopsTheTitleMusicAndLoadsThatStageAfterItsJingle()
    {
        Game.Start("test_Menu");
        Game.Run(0.1f);
        Game.Find<MenuManager>().LoadStage(2);
        // After 0.1s the stage jingle has replaced the title music, but the scene is still the
        // menu. One more second is enough for the load of index 2, map_test_hirome, to finish.
        Game.Run(0.1f);
        Assert.Equal(new[] { "ME_StageSelected" }, Game.Playing("Dice_MUSIC"));
        Assert.Equal("test_Menu", Game.Scene);
        Game.Run(1.0f);
        Assert.Equal("map_test_hirome", Game.Scene);
    }

    [Fact]
    public void LoadStageZeroIsRefusedAndExitGameQuits()
    {
        Game.Start("test_Menu");
        Game.Run(0.1f);
        var menu = Game.Find<MenuManager>();
        // Index 0 is refused. An error is logged, the scene stays, and the title music keeps
        // playing, so no jingle was started.
        menu.LoadStage(0);
        Game.Run(1.0f);
        Assert.Contains("LoadSceneError", Game.Log);
        Assert.Equal("test_Menu", Game.Scene);
        Assert.Equal(new[] { "BGM_Title" }, Game.Playing("Dice_MUSIC"));

        menu.ExitGame();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TestMenuShowsAndHidesItsButtons()
    {
        Game.Start("test_Menu");
        Game.Run(0.1f);
        var test = Game.Find<test_menu>();
        Assert.True(test.StartButton.activeSelf);
        Assert.True(test.Title.activeSelf);
        Assert.False(test.Button_2.activeSelf);
        Assert.False(test.BackButton.activeSelf);

        // startmenu hides the title and the start text and shows buttons 2, 4, 6, 7 and back.
        // Buttons 1, 3 and 5 stay hidden, and returnmenu hides the shown ones again.
        test.startmenu();
        Assert.False(test.Title.activeSelf);
        Assert.False(test.starttext.gameObject.activeSelf);
        Assert.All(new[] { test.Button_2, test.Button_4, test.Button_6, test.Button_7, test.BackButton }, b => Assert.True(b.activeSelf));
        Assert.All(new[] { test.Button_1, test.Button_3, test.Button_5 }, b => Assert.False(b.activeSelf));

        test.returnmenu();
        Assert.True(test.Title.activeSelf);
        Assert.All(new[] { test.Button_2, test.Button_4, test.Button_6, test.Button_7, test.BackButton }, b => Assert.False(b.activeSelf));
    }

    [Fact]
    public void EachTestMenuButtonLoadsItsScene()
    {
        // Each pair gives a public method name invoked by reflection and the scene it must load.
        // For map_up_test, the scene loaded is map_up_tuto.
        var buttons = new[]
        {
            ("test2", "test2"), ("test3", "test3"), ("map_up_test", "map_up_tuto"), ("map_test_hirome", "map_test_hirome"),
            ("map_test_enemy1", "map_test_enemy1"), ("DashAbilityStage", "DashAbilityStage"), ("Active_test", "Active_test"),
        };
        foreach (var (method, scene) in buttons)
        {
            // The menu scene is started again on each pass, so every method runs on a fresh
            // test_menu.
            Game.Start("test_Menu");
            Game.Run(0.1f);
            typeof(test_menu).GetMethod(method).Invoke(Game.Find<test_menu>(), null);
            Game.Run(0.1f);
            Assert.Equal(scene, Game.Scene);
            // Engine.Errors must stay empty through each load, not only end on the right scene.
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void ReturnButtonsOfTheTestScenesLoadTheTestMenu()
    {
        Game.Start("test2");
        Game.Run(0.1f);
        Game.Find<Return_test_menu>().test_Menu();
        Game.Run(0.1f);
        Assert.Equal("test_Menu", Game.Scene);

        Game.Start("test3");
        Game.Run(0.1f);
        // The two test scenes use differently named components, and both expose a test_Menu
        // method.
        Game.Find<return_menu_secean>().test_Menu();
        Game.Run(0.1f);
        Assert.Equal("test_Menu", Game.Scene);
    }

    [Fact]
    public void PreLoadObjectKeepsTheFirstOfItsNameAcrossLoads()
    {
        Game.Start("test_Menu");
        Game.Run(0.1f);
        // The instance is captured before the reload so that the check below can compare identity.
        GameObject first = GameObject.Find("PreLoadObject");
        Game.Find<test_menu>().test_Menu();
        Game.Run(0.1f);
        // Assert.Single fails on zero or duplicate matches, and Same then proves that the survivor
        // is the first object, not the copy from the reloaded scene.
        Assert.Same(first, Assert.Single(Engine.SceneObjects, g => g.name == "PreLoadObject"));
    }
}
