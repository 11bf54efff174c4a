using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The test scenes that test_menu loads, with the test and sample scripts placed as their code
/// expects them.
/// </summary>
public static class TestScenes
{
    /// <summary>The Escape menu of the test scenes, with its Return, Restart, Replay and End buttons.</summary>
    static void PauseMenu()
    {
        var manager = Build.Obj("EndGame");
        var menu = manager.Child("Menu_UI");
        manager.Add<EndGame_test>().Menu_UI = menu;
        manager.Add<EndGame_other>();
        menu.Child("ReplayButton").Add<RePlay>();
        Scenes.Panels.Add(menu);
    }

    /// <summary>The free WASD player, the arrow-key walker, the samples and the return button.</summary>
    public static void Test2()
    {
        Scenes.Panels.Clear();
        PauseMenu();
        var player = Build.Obj("WASDPlayer", null, new Vector3(0, 0, 0));
        player.Add<Player>();
        var check = player.Child("ClimbCheck", new Vector3(0, 0, 1));
        check.Box(new Vector3(0.5f, 0.5f, 0.5f), true);
        check.Kinematic();
        check.Add<Climb_CollisionCheck>();
        Build.Obj("Step", null, new Vector3(0, 0, 3), "Floor").Box(Vector3.one);
        var walker = Build.Obj("Walker", null, new Vector3(5, 0, 0));
        walker.Add<Animator>();
        walker.Add<Move>();

        var canvas = Build.Obj("SampleCanvas");
        var withPlaceholder = canvas.Child("DropdownWithPlaceholder").Add<TMP_Dropdown>();
        withPlaceholder.value = -1;
        canvas.Child("DropdownSample").Add<DropdownSample>()
            .Set("text", canvas.Child("SelectedText").Add<TextMeshProUGUI>())
            .Set("dropdownWithoutPlaceholder", canvas.Child("Dropdown").Add<TMP_Dropdown>())
            .Set("dropdownWithPlaceholder", withPlaceholder);
        var enemies = new ExcelEnemyData
        {
            name = "ExcelEnemyData",
            Enemy = new List<EnemyDataEntity>
            {
                new EnemyDataEntity { enemyName = "スライム", hp = 3, attack = 1 },
                new EnemyDataEntity { enemyName = "ゴーレム", hp = 5, attack = 2 },
            },
        };
        canvas.Child("EnemyName").Add<TextTest>().Set("excelEnemyData", enemies)
            .Set("nameText", canvas.Child("EnemyNameText").Add<Text>());
        canvas.Child("ReturnButton").Add<Return_test_menu>();
    }

    /// <summary>The rolling PlayerMove cube with its wall sensors, MapTip tiles, and the small effect scripts.</summary>
    public static void Test3()
    {
        Scenes.Panels.Clear();
        PauseMenu();
        var field = Build.Obj("Field", null, new Vector3(0, -3, 0));
        field.Box(new Vector3(20, 1, 20));
        field.layer = LayerMask.NameToLayer("Field");
        for (int x = -2; x <= 2; x++)
            for (int z = -2; z <= 2; z++)
            {
                var tip = Build.Obj("MapTip_" + x + "_" + z, null, new Vector3(x, 0, z));
                tip.layer = LayerMask.NameToLayer("MapTip");
                tip.Box(Vector3.one);
                tip.Add<Rigidbody>();
                tip.Add<MapTip>();
            }
        Build.Obj("Wall", null, new Vector3(1, 1, 0), "Wall").Box(Vector3.one);

        var cube = Build.Obj("PlayerMove", null, new Vector3(0, 1, 0));
        cube.Box(Vector3.one);
        cube.Kinematic();
        var move = cube.Add<PlayerMove>();
        GameObject Sensor(string name, Vector3 offset)
        {
            var sensor = Build.Obj(name, null, new Vector3(0, 1, 0) + offset);
            sensor.Box(new Vector3(0.5f, 0.5f, 0.5f), true);
            sensor.Kinematic();
            return sensor;
        }
        move.RightCol = Sensor("RightCol", Vector3.right);
        move.RightCol.Add<RightCollision>();
        move.LeftCol = Sensor("LeftCol", Vector3.left);
        move.LeftCol.Add<LeftCollision>();
        move.UpCol = Sensor("UpCol", Vector3.forward);
        move.UpCol.Add<UpCollision>();
        move.DownCol = Sensor("DownCol", Vector3.back);
        move.DownCol.Add<DownCollision>();
        cube.Add<DashSmokePos>().smokeParticle_Prefab = Build.Prefab("DashSmoke", p => p.Add<ParticleSystem>());

        var walker = Build.Obj("Walker", null, new Vector3(0, 0.5f, -2));
        walker.Add<CharacterController>().center = new Vector3(0, 1, 0);
        walker.Add<OnJudge>();
        walker.Add<WalkerControl>();
        var ball = Build.Obj("FallingBall", null, new Vector3(8, 2, 8));
        ball.Add<Rigidbody>();
        ball.Add<Fall_Return>();
        Build.Obj("Effect", null, new Vector3(-5, 0, -5)).Add<DestroyEffect>();
        Build.Obj("ReturnButton").Add<return_menu_secean>();
    }

    /// <summary>The face-marker cube, the test player with its attack, the tag scripts and the provisional item.</summary>
    public static void ActiveTest()
    {
        Scenes.Panels.Clear();
        Build.Obj("TurnManager").Add<TurnManager>();
        var player = Build.Obj("Player_test", null, new Vector3(0, 0, 0), "Player");
        player.Box(Vector3.one);
        player.Add<Rigidbody>().useGravity = false;
        player.Add<Player>();
        var attack = player.Add<Ability_Attack>();
        attack.AttackObjTransform = player.Child("AttackPoint");
        attack.AttackEffectObj = attack.AttackObjTransform.Child("AttackEffect");
        attack.AttackObj = attack.AttackObjTransform.Child("AttackObj", null, "AttackObj");

        Build.Obj("Item_kari", null, new Vector3(0, 0, 3)).Box(Vector3.one).gameObject.Add<Destoroy_item_kari>();
        Build.Obj("AbilityItem", null, new Vector3(3, 0, 0)).Box(Vector3.one).gameObject.Add<Tag_Ability>().Ability = player;
        var target = Build.Obj("Target", null, new Vector3(-4, 0, 0));
        target.Box(Vector3.one);
        target.Add<Tag_head>().Ability = player;
        target.Add<Tag_back>().Ability = player;
        var hammer = Build.Obj("Hammer", null, new Vector3(-4, 2, 0), "Attack");
        hammer.Box(new Vector3(0.5f, 0.5f, 0.5f));
        hammer.Add<Rigidbody>();

        var cube = Build.Obj("AbilityCube", null, new Vector3(0, 0, -4));
        cube.Add<AbilityManeger>();
        var ability = cube.Add<CUBEABILITY>();
        ability.up = cube.Child("up", new Vector3(0, 0.5f, 0));
        ability.up.Add<Tag_faice>();
        ability.down = cube.Child("down", new Vector3(0, -0.5f, 0));
        ability.down.Add<Tag_foot>();
        ability.left = cube.Child("left", new Vector3(-0.5f, 0, 0));
        ability.left.Add<Tag_left>();
        ability.right = cube.Child("right", new Vector3(0.5f, 0, 0));
        ability.right.Add<Yag_right>();
        ability.forward = cube.Child("forward", new Vector3(0, 0, 0.5f));
        ability.back = cube.Child("back", new Vector3(0, 0, -0.5f));
        ability.SlideON = true;
        ability.RotateON = true;
    }
}
