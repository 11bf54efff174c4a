using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;

/// <summary>
/// The build settings: every scene that the scripts load, test_Menu first, each built in code.
/// </summary>
public static class Scenes
{
    public const string First = "test_Menu";

    /// <summary>The menu groups of the loaded scene, named in the status line while shown.</summary>
    public static readonly List<GameObject> Panels = new List<GameObject>();

    public static void Register()
    {
        Engine.Reset();
        Engine.AddScene("test_Menu", TestMenu);
        Engine.AddScene("test2", TestScenes.Test2);
        Engine.AddScene("test3", TestScenes.Test3);
        Engine.AddScene("map_up_tuto", Stages.Tutorial);
        Engine.AddScene("map_test_hirome", Stages.Hirome);
        Engine.AddScene("map_test_enemy1", Stages.Enemy1);
        Engine.AddScene("DashAbilityStage", Stages.DashAbility);
        Engine.AddScene("Active_test", TestScenes.ActiveTest);
    }

    static void TestMenu()
    {
        Panels.Clear();
        var title = Build.Obj("MainTitleGroup");
        var select = Build.Obj("StageSelectGroup");
        Panels.AddRange(new[] { title, select });
        var menu = Build.Obj("MenuManager").Add<MenuManager>();
        menu.MainTitleGroup = title;
        menu.StageSelectGroup = select;
        menu.stageObjects = new List<SceneObject> { "map_up_tuto", "map_test_hirome", "map_test_enemy1", "DashAbilityStage" };

        var canvas = Build.Obj("TestMenuCanvas");
        var test = canvas.Child("test_menu").Add<test_menu>();
        var start = test.gameObject.Add<menu_test_start>();
        test.starttext = canvas.Child("StartText").Add<Text>();
        test.starttext.text = "Start";
        test.Title = canvas.Child("Title");
        start.startImage = test.Title.Add<Image>();
        test.StartButton = start.StartButton = canvas.Child("StartButton");
        test.BackButton = start.BackButton = canvas.Child("BackButton");
        var buttons = new GameObject[7];
        for (int i = 0; i < 7; i++) buttons[i] = canvas.Child("Button_" + (i + 1));
        foreach (object target in new object[] { test, start })
            for (int i = 0; i < 7; i++) target.Set("Button_" + (i + 1), buttons[i]);

        Build.Obj("PreLoadObject").Add<PreLoadObject>();
    }
}
