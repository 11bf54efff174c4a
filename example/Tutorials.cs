/// <summary>The tutorial pieces of map_up_tuto: video triggers and guide texts.</summary>
public static class Tutorials
{
    public static void Place(Stages.Stage s)
    {
    }
}
