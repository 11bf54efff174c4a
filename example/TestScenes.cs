/// <summary>The test scenes that test_menu loads, with the test and sample scripts.</summary>
public static class TestScenes
{
    public static void Test2()
    {
        Scenes.Panels.Clear();
    }

    public static void Test3()
    {
        Scenes.Panels.Clear();
    }

    public static void ActiveTest()
    {
        Scenes.Panels.Clear();
    }
}
