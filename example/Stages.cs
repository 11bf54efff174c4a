using System;
using System.Collections.Generic;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The stage scenes. Each is an ASCII map, top row farthest (+z), read by one builder that also
/// places what every stage holds: the turn manager, the game manager with its menus, the cameras
/// and the player.
/// </summary>
/// <remarks>
/// Map cells: '.' floor, 'P' player, '#' wall, 'H' higher block, 'L' lower floor, ' ' pit,
/// 'G' goal, 'I' ice, 'C' cracked floor, 'O' ice block, 'E' enemy, 'R' enemy that moves at random,
/// '+' heal item, and the ability items 'd' dash, 'a' attack, 'r' rotate, 's' slide, 'x' range attack.
/// </remarks>
public static class Stages
{
    /// <summary>What a stage builder placed, for the stage's own extras and for tests.</summary>
    public sealed class Stage
    {
        public GameObject player, gameManager, turnManager;
        public readonly Dictionary<(int x, int z), GameObject> floors = new Dictionary<(int, int), GameObject>();
        public readonly List<GameObject> enemies = new List<GameObject>();
    }

    public static Stage Current { get; private set; }

    public static void Tutorial()
    {
        Stage s = Load(1, "map_test_hirome",
            "#######",
            "#..G..#",
            "#.HHH.#",
            "#.....#",
            "#.....#",
            "#.....#",
            "#.....#",
            "#..P..#",
            "#######");
        Tutorials.Place(s);
    }

    public static void Hirome()
    {
        Load(2, "map_test_enemy1",
            "##########",
            "#.IIII#.G#",
            "#........#",
            "#.C.P...L ",
            "#........#",
            "##########");
        FallCollider(new Vector3(9, -4, 2));
    }

    public static void Enemy1()
    {
        Stage s = Load(3, "DashAbilityStage",
            "#########",
            "#.......#",
            "#.E...R.#",
            "#..C....#",
            "#..+.. .#",
            "#...P..G#",
            "#### ####");
        var route = s.enemies[0].GetComponent<Enemy_PatrolRoute>();
        foreach (var cell in new[] { (2, 4), (3, 4), (4, 4), (4, 5), (3, 5), (2, 5) }) route.routeFloors.Add(s.floors[cell]);
    }

    public static void DashAbility() => Load(4, "test_Menu",
        "###########",
        "#........G#",
        "#.........#",
        "#d.a.r.s.x#",
        "#.........#",
        "#..P......#",
        "#.....O..E#",
        "###########");

    static readonly Material FloorMat = Build.Mat("Floor", new Color(0.6f, 0.6f, 0.6f));
    static readonly Material IceMat = Build.Mat("Ice", new Color(0.7f, 0.9f, 1f));

    static Stage Load(int bgm, string next, params string[] map)
    {
        Scenes.Panels.Clear();
        var s = new Stage();
        Current = s;
        s.turnManager = Build.Obj("TurnManager");
        s.turnManager.Add<TurnManager>();
        var cells = new List<(char c, Vector3 p)>();
        for (int row = 0; row < map.Length; row++)
            for (int x = 0; x < map[row].Length; x++)
            {
                char c = map[row][x];
                int z = map.Length - 1 - row;
                if (c == ' ') continue;
                GameObject floor = Block("Floor", new Vector3(x, c == 'L' ? -1 : 0, z), "Floor", c == 'I' ? IceMat : FloorMat);
                s.floors[(x, z)] = floor;
                cells.Add((c, new Vector3(x, 1, z)));
                switch (c)
                {
                    case '#': Block("Wall", new Vector3(x, 1, z), "Wall", FloorMat); break;
                    case 'H': Block("Block", new Vector3(x, 1, z), "Floor", FloorMat); break;
                    case 'G': floor.Add<beta_Goal>(); break;
                    case 'I': floor.Add<Floor_Ice>(); break;
                    case 'C': CrackFloor(floor); break;
                    case 'O': IceBlock(new Vector3(x, 1, z)); break;
                    case '+': Instantiate(Prefabs.HealItem(), new Vector3(x, 1, z)); break;
                    case 'd': Item("DashAbility_Item", new Color(0.2f, 0.4f, 1f), x, z); break;
                    case 'a': Item("AttackAbility_Item", new Color(1f, 0.2f, 0.2f), x, z); break;
                    case 'r': Item("RotateAbility_Item", new Color(0.2f, 1f, 0.3f), x, z); break;
                    case 's': Item("SlideAbility_Item", new Color(1f, 0.9f, 0.2f), x, z); break;
                    case 'x': Item("RangeAttackAbility_Item", new Color(0.8f, 0.3f, 1f), x, z); break;
                }
            }
        foreach (var (c, p) in cells)
        {
            if (c == 'P') s.player = PlayerCube.Create(p);
            if (c == 'E' || c == 'R') s.enemies.Add(Enemies.Create(p, c == 'R'));
        }
        s.gameManager = GameManagerObject(bgm, next);
        Cameras(s.player.transform.position);
        return s;
    }

    static GameObject Instantiate(GameObject prefab, Vector3 position) => UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);

    static GameObject Block(string name, Vector3 position, string tag, Material material)
    {
        var go = Build.Obj(name + "_" + position.x + "_" + position.y + "_" + position.z, null, position, tag);
        go.Box(Vector3.one);
        go.Looks(material);
        return go;
    }

    static void CrackFloor(GameObject floor)
    {
        floor.Add<Floor_Crack>()
            .Set("crackRockPrefab", Build.Prefab("CrackRock", r => { r.Add<Rigidbody>().isKinematic = true; r.Looks(FloorMat); }))
            .Set("rebornTimeObjPrefab", Build.Prefab("CountBox", b =>
            {
                b.Add<CountBox>();
                b.Child("Count", new Vector3(0, 0.6f, 0)).Add<TextMeshPro>();
            }))
            .Set("untilRebornTime", 3);
    }

    static void IceBlock(Vector3 position)
    {
        GameObject ice = Block("IceObstacle", position, "Floor", IceMat);
        AnimationClip melt = Build.Clip("iceObstacle_melt", 1f, ("DisableCollider", 0.5f), ("MeltEnd", 1f));
        ice.Add<Floor_IceObstacle>().melt = melt;
        ice.Add<Animation>().clips.Add(melt);
    }

    static void Item(string name, Color color, int x, int z)
    {
        var item = Build.Obj(name, null, new Vector3(x, 0.5f, z), "Ability");
        item.Sphere(0.3f);
        item.Looks(Build.Mat(name, color));
        item.Add<Ability_ItemSpawner>().ItemModel = item.Child("ItemModel", new Vector3(0, 0.5f, 0));
    }

    static void FallCollider(Vector3 position)
    {
        var fall = Build.Obj("Collider_Fall", null, position);
        fall.Box(new Vector3(3, 1, 3), true);
        fall.Add<Collider_Fall>();
    }

    /// <summary>The GameController-tagged manager, with the pause, option, clear and game-over groups under it.</summary>
    static GameObject GameManagerObject(int bgm, string next)
    {
        var go = Build.Obj("GameManager", null, null, "GameController");
        var gm = go.Add<GameManager>().Set("bgmCueNum", bgm);
        go.Add<GameController>();
        go.Add<ResultController>();
        var canvas = go.Child("Canvas");
        var menuUI = canvas.Child("MenuUI");
        var pause = menuUI.Child("PauseMenu");
        var option = menuUI.Child("Option");
        var music = Slider(option, "MusicSlider", 1f, gm.MusicSliderOnValueChange);
        var sound = Slider(option, "SoundSlider", 1f, gm.SoundSliderOnValueChange);
        option.Child("MusicValue").Add<Text>().gameObject.Add<DisplayValueAsText>().slider_obj = music;
        option.Child("SoundValue").Add<Text>().gameObject.Add<DisplayValueAsText>().slider_obj = sound;
        var clear = canvas.Child("StageClear");
        var panel = clear.Child("ClearPanel");
        panel.Add<Animator>().entry = Build.Clip("ClearPanel_In", 2.5f, ("StartCount", 0.5f), ("play_StarSE", 2.0f));
        panel.Add<animation_count>().targetText = panel.Child("TurnCount").Add<Text>();
        var score = Slider(clear, "ScoreSlider", 10f, null);
        var nextButton = clear.Child("NextButton").Add<LoadNextScene>().Set("GMObj", go);
        nextButton.NestStage = next;
        var over = canvas.Child("GameOver");
        gm.Set("MenuUI", menuUI).Set("pauseMenuGroup", pause).Set("optionGroup", option).Set("stageClearGroup", clear)
            .Set("gameOverGroup", over).Set("musicSlider", music).Set("soundSlider", sound).Set("scoreSlider", score);
        Scenes.Panels.AddRange(new[] { pause, option, clear, over });
        return go;
    }

    static GameObject Slider(GameObject parent, string name, float max, Action<float> onChange)
    {
        var go = parent.Child(name);
        var slider = go.Add<Slider>();
        slider.maxValue = max;
        if (onChange != null) slider.onValueChanged.AddListener(x => onChange(x));
        return go;
    }

    static void Cameras(Vector3 player)
    {
        var main = Build.Obj("Main Camera", null, player + new Vector3(0, 5, -7), "MainCamera");
        main.Add<Camera>();
        main.Add<CinemachineBrain>();
        var set = Build.Obj("CamSet");
        var switchCam = set.Add<SwitchCam>();
        CinemachineVirtualCamera Cam(string name, Vector3 offset, bool follow = true)
        {
            var cam = set.Child(name, player + offset);
            cam.transform.LookAt(player);
            cam.Add<CinemachineComposer>();
            if (follow) cam.Add<playerFollowCamera>();
            return cam.Add<CinemachineVirtualCamera>();
        }
        switchCam.vCam1 = Cam("vCam1", new Vector3(0, 5, -7));
        switchCam.vCam2 = Cam("vCam2", new Vector3(-7, 5, 0));
        switchCam.vCam3 = Cam("vCam3", new Vector3(7, 1.5f, 4), false);
    }
}
