/// <summary>The test scenes that test_menu loads, with the test and sample scripts.</summary>
public static class TestScenes
{
    public static void Test2()
    {
        Scenes.Panels.Clear();
        Build.Obj("ReturnButton").Add<Return_test_menu>();
    }

    public static void Test3()
    {
        Scenes.Panels.Clear();
        Build.Obj("ReturnButton").Add<return_menu_secean>();
    }

    public static void ActiveTest()
    {
        Scenes.Panels.Clear();
    }
}
