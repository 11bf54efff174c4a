/*
 * Places the tutorial objects of one stage. It creates a canvas whose video children are each
 * driven by a trigger box, and two guide texts: the climb text starts hidden, points back at the
 * move text, and is switched by a trigger box at (3,1,5). Objects come from Build helpers, and
 * components are set up through Set calls, which return the component so they chain.
 */
using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// The tutorial pieces of map_up_tuto: two video triggers on the way to the block, and the guide
/// texts that a trigger beside the block switches.
/// </summary>
public static class Tutorials
{
    public static void Place(Stages.Stage s)
    {
        var canvas = Build.Obj("TutorialCanvas");
        VideoTrigger(canvas, "Video_Move", new Vector3(3, 1, 2));
        VideoTrigger(canvas, "Video_Ability", new Vector3(3, 1, 3));

        var move = GuideText("GuideText_Move", new Vector3(3, 3, 3), false);
        var climb = GuideText("GuideText_Climb", new Vector3(3, 0, 6), true);
        climb.Set("displayPos", new Vector3(3, 3, 6));
        climb.offText = move.gameObject;
        var zone = Build.Obj("GuideTextCollider", null, new Vector3(3, 1, 5));
        zone.Box(new Vector3(0.8f, 0.8f, 0.8f), true);
        zone.Add<GuideTextCollider>().TargetGuideText = climb.gameObject;
    }

    static void VideoTrigger(GameObject canvas, string name, Vector3 cell)
    {
        var video = canvas.Child(name);
        video.Add<VideoPlayer>().clip = new VideoClip { name = name, length = 3 };
        var anim = video.Add<Animation>();
        // Both clips last 0.5 seconds. open becomes the entry clip, played when the video object
        // becomes active, while close is only listed in clips and plays when asked for by name.
        AnimationClip open = Build.Clip(name + "_Open", 0.5f), close = Build.Clip(name + "_Close", 0.5f);
        anim.entry = open;
        anim.clips.Add(close);
        var zone = Build.Obj(name + "_Trigger", null, cell);
        zone.Box(new Vector3(0.5f, 0.5f, 0.5f), true);
        zone.Add<Tutorial_VideoTrigger>().Set("open", open).Set("close", close).videoObj = video;
    }

    static GuideText GuideText(string name, Vector3 position, bool hide)
    {
        var text = Build.Obj(name, null, position);
        text.Add<TMPro.TextMeshPro>().text = name;
        text.Add<MeshRenderer>();
        return text.Add<GuideText>().Set("hide", hide);
    }
}
