/*
 * Covers the tutorial triggers of map_up_tuto and the small scripts placed in the test2, test3 and
 * Active_test scenes: a pause menu, several movers, a walker on falling tiles, items, tag scripts
 * and a sound AISAC set by the cube's face. Checks on destroyed objects use Unity's overloaded ==
 * null, pausing is read from Time.timeScale, and animator flags from the animator's parameters.
 * Movement is tested by pressing or holding keys for a set time and then comparing positions,
 * mostly to a tolerance or a decimal precision.
 */
using CriWare;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

public class TestSceneTests
{
    [Fact]
    public void AVideoTriggerShowsItsVideoAndASecondWaitsForTheFirstToClose()
    {
        Game.StartStage("map_up_tuto");
        // Children 0 and 1 of TutorialCanvas are read by index.
        GameObject first = GameObject.Find("TutorialCanvas").transform.GetChild(0).gameObject;
        GameObject second = GameObject.Find("TutorialCanvas").transform.GetChild(1).gameObject;
        Assert.False(first.activeSelf);
        // Two W rolls reach the first video trigger. The second video stays hidden while the first
        // is open and shows two seconds later, and half a second after that the first object is
        // destroyed.
        Game.Keys("WW");
        Assert.True(first.activeSelf);
        Assert.False(second.activeSelf);
        Game.Run(2f);
        Assert.True(second.activeSelf);
        Game.Run(0.5f);
        // Unity's == null is also true for a destroyed object, which a plain reference check would
        // not catch.
        Assert.True(first == null);
    }

    [Fact]
    public void AGuideTextColliderShowsAndSlidesItsTextAndHidesTheOther()
    {
        Game.StartStage("map_up_tuto");
        GameObject climb = GameObject.Find("GuideText_Climb"), move = GameObject.Find("GuideText_Move");
        Assert.False(climb.GetComponent<MeshRenderer>().enabled);
        Assert.True(move.GetComponent<MeshRenderer>().enabled);
        // Three rolls and a 1.5s held W reach the climb collider. The climb text's renderer turns
        // on, the move text's turns off, and the climb text has slid to 3,3,6.
        Game.Keys("WWW");
        Game.Press(KeyCode.W, 1.5f);
        Assert.True(climb.GetComponent<MeshRenderer>().enabled);
        Assert.False(move.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(new Vector3(3, 3, 6), climb.transform.position);
    }

    [Fact]
    public void EscapePausesTheTestSceneAndItsButtonsResumeRestartReplayAndQuit()
    {
        Game.Start("test2");
        // Child 0 of EndGame is the pause menu. Escape toggles it and sets Time.timeScale to 0 or
        // back to 1.
        GameObject menu = GameObject.Find("EndGame").transform.GetChild(0).gameObject;
        Game.Press(KeyCode.Escape);
        Assert.True(menu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Game.Press(KeyCode.Escape);
        Assert.False(menu.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        Game.Press(KeyCode.Escape);
        Game.Find<EndGame_other>().Returngame();
        Assert.False(menu.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Game.Press(KeyCode.Escape);
        Assert.True(menu.activeSelf);

        // RestartGame reloads test2, so the old menu is destroyed. RePlay.Replay reloads it in the
        // same way, and EndGame requests quit.
        Game.Find<EndGame_other>().RestartGame();
        Game.Run(0.1f);
        Assert.True(menu == null);
        Assert.Equal("test2", Game.Scene);
        GameObject again = GameObject.Find("EndGame");
        Game.Press(KeyCode.Escape);
        Game.Find<RePlay>().Replay();
        Game.Run(0.1f);
        Assert.True(again == null);
        Assert.Equal("test2", Game.Scene);
        Game.Find<EndGame_other>().EndGame();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TheWasdPlayerMovesAtItsSpeedWithDiagonalsNormalised()
    {
        Game.Start("test2");
        Transform player = GameObject.Find("WASDPlayer").transform;
        Engine.Press(KeyCode.W);
        Game.Run(1f);
        // The last argument is a precision of one decimal place. One second of W gives z of about
        // 5, so the speed is 5 units per second.
        Assert.Equal(5f, player.position.z, 1);
        Engine.Press(KeyCode.D);
        Game.Run(1f);
        Engine.Release(KeyCode.W);
        Engine.Release(KeyCode.D);
        Game.Run(0.1f);
        // With W and D held together, the move is normalised: 5 × 0.707 gives about 3.54 on each
        // axis for that second. The 0.1s after release adds nothing, so the player stops at once.
        Assert.Equal(5f + 3.54f, player.position.z, 1);
        Assert.Equal(3.54f, player.position.x, 1);
    }

    [Fact]
    public void TheArrowWalkerStepsWholeCellsAndSetsItsFlags()
    {
        Game.Start("test2");
        Transform walker = GameObject.Find("Walker").transform;
        Animator animator = walker.GetComponent<Animator>();
        Engine.Press(KeyCode.RightArrow);
        Game.Run(0.7f);
        // Holding the right arrow sets isRight. After release, the walker finishes its step on the
        // whole cell 7,0,0.
        Assert.Equal(true, animator.parameters["isRight"]);
        Engine.Release(KeyCode.RightArrow);
        Game.Run(1f);
        Assert.True(new Vector3(7, 0, 0) == walker.position);
        Engine.Press(KeyCode.UpArrow);
        Game.Run(0.1f);
        Engine.Release(KeyCode.UpArrow);
        // The up arrow clears isRight, sets isUp, and moves one whole cell in z.
        Assert.Equal(false, animator.parameters["isRight"]);
        Assert.Equal(true, animator.parameters["isUp"]);
        Game.Run(1f);
        Assert.True(new Vector3(7, 0, 1) == walker.position);
    }

    [Fact]
    public void PlayerMoveRollsAQuarterTurnAndItsSensorRefusesAWall()
    {
        Game.Start("test3");
        Transform cube = GameObject.Find("PlayerMove").transform;
        // A crate with a box collider is placed at 1,1,0, beside the cube. The right arrow is
        // refused, the cube stays at 0,1,0, and the right sensor's RightCol flag is set.
        Build.Obj("Crate", null, new Vector3(1, 1, 0)).Box(new Vector3(0.5f, 0.5f, 0.5f));
        Game.Press(KeyCode.RightArrow);
        Assert.Equal(new Vector3(0, 1, 0), cube.position);
        Assert.True(GameObject.Find("RightCol").GetComponent<RightCollision>().RightCol);
        Game.Press(KeyCode.LeftArrow);
        Assert.True(new Vector3(-1, 1, 0) == cube.position);
        Assert.True(Vector3.left == cube.up);
        // Rolling left reaches -1,1,0, turns up to -x, and spawns a smoke clone at y 0.5 under the
        // new cell.
        Assert.True(new Vector3(-1, 0.5f, 0) == GameObject.Find("DashSmoke(Clone)").transform.position);
        Game.Press(KeyCode.UpArrow);
        Assert.True(new Vector3(-1, 1, 1) == cube.position);
        // Left and up pressed together move the cube only left, from -1,1,1 to -2,1,1.
        Game.Together(KeyCode.LeftArrow, KeyCode.UpArrow);
        Assert.True(new Vector3(-2, 1, 1) == cube.position);
    }

    [Fact]
    public void CubeAbilityLogsTheHighestFaceSlidesOnceAndTakesOneRotateKey()
    {
        Game.Start("Active_test");
        var cube = Game.Find<CUBEABILITY>();
        // Starting at yaw 90, a 2s W hold logs upAbilityActivate and ends at rotation 90,90,0. Its
        // absolute dot product is 1 to three places because q and -q are the same rotation. The
        // cube slides to z -3, both flags are cleared, and a second W moves it no further.
        cube.transform.rotation = Quaternion.Euler(0, 90, 0);
        Game.Press(KeyCode.W, 2f);
        Assert.Contains("upAbilityActivate", Game.Log);
        Assert.Equal(1f, Mathf.Abs(Quaternion.Dot(Quaternion.Euler(90, 90, 0), cube.transform.rotation)), 3);
        Assert.Equal(-3f, cube.transform.position.z, 2);
        Assert.False(cube.SlideON);
        Assert.False(cube.RotateON);
        Game.Press(KeyCode.W, 2f);
        Assert.Equal(-3f, cube.transform.position.z, 2);
    }

    [Fact]
    public void TheWalkerStopsAtACubeAndATileItStandsOnForFiveSecondsFallsAndGoesAfterTheField()
    {
        Game.Start("test3");
        Transform walker = GameObject.Find("Walker").transform;
        GameObject tip = GameObject.Find("MapTip_1_-1");
        Game.Press(KeyCode.I, 1.5f, 1.5f);
        Assert.Equal(new Vector3(0, 0.5f, -1), walker.position);
        Game.Press(KeyCode.L, 4.8f, 0.5f);
        Assert.True((walker.position - new Vector3(1, 0.5f, -1)).magnitude < 1e-3f);
        Assert.True(tip.GetComponent<Rigidbody>().isKinematic);
        Game.Run(0.6f);
        Assert.False(tip.GetComponent<Rigidbody>().isKinematic);
        Assert.True(GameObject.Find("MapTip_0_-1").GetComponent<Rigidbody>().isKinematic);
        // Two more seconds destroy the fallen tile, and the walker has dropped to y -2.5.
        Game.Run(2f);
        Assert.True(tip == null);
        Assert.Equal(-2.5f, walker.position.y, 3);
    }

    [Fact]
    public void AWalkerAcrossTwoTilesWearsOnlyTheOneUnderItsPivot()
    {
        Game.Start("test3");
        // The walker stops across two tiles, and only MapTip_1_-2, the one under its pivot, stops
        // being kinematic.
        Game.Press(KeyCode.L, 5.56f, 0.36f);
        Assert.False(GameObject.Find("MapTip_1_-2").GetComponent<Rigidbody>().isKinematic);
        Assert.True(GameObject.Find("MapTip_0_-2").GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void TheProvisionalItemGoesOnTheSecondWOrOnThePlayer()
    {
        Game.Start("Active_test");
        // Of two short W taps, only the second removes Item_kari, and a single 0.6s hold removes
        // it as well.
        Game.Press(KeyCode.W, 0.5f, 0.02f);
        Assert.True(GameObject.Find("Item_kari") != null);
        Game.Press(KeyCode.W, 0.5f, 0.02f);
        Assert.True(GameObject.Find("Item_kari") == null);

        Game.Start("Active_test");
        Engine.Press(KeyCode.W);
        Game.Run(0.6f);
        Engine.Release(KeyCode.W);
        Game.Run(0.1f);
        Assert.True(GameObject.Find("Item_kari") == null);
    }

    [Fact]
    public void TagScriptsAttackOnAnAttackCollisionAndTheAbilityTagGoesOnThePlayer()
    {
        Game.Start("Active_test");
        Game.Run(1f);
        // Within the first second Attack_get is logged exactly twice. Holding D then reaches
        // AbilityItem, which is destroyed, and Get is logged.
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(Game.Log, "Attack_get").Count);
        Engine.Press(KeyCode.D);
        Game.Run(0.6f);
        Engine.Release(KeyCode.D);
        Game.Run(0.1f);
        Assert.True(GameObject.Find("AbilityItem") == null);
        Assert.Contains("Get", Game.Log);
    }

    [Fact]
    public void SmallScriptsDoTheirOneThing()
    {
        Game.Start("test3");
        GameObject effect = GameObject.Find("Effect");
        // Effect is destroyed within 1.1s, and after 4.1s in total FallingBall lies between y -12
        // and -7.
        Game.Run(1.1f);
        Assert.True(effect == null);
        Game.Run(3f);
        float y = GameObject.Find("FallingBall").transform.position.y;
        Assert.True(y > -12f && y < -7f);

        Game.Start("test2");
        var check = GameObject.Find("ClimbCheck").GetComponent<Climb_CollisionCheck>();
        Engine.Press(KeyCode.W);
        Game.Run(0.4f);
        Engine.Release(KeyCode.W);
        Game.Run(0.1f);
        // A short W move sets CanClimb, and a short S move clears it. The enemy name text is
        // compared against a fixed string.
        Assert.True(check.CanClimb);
        Engine.Press(KeyCode.S);
        Game.Run(0.4f);
        Engine.Release(KeyCode.S);
        Game.Run(0.1f);
        Assert.False(check.CanClimb);
        Assert.Equal("スライム", GameObject.Find("EnemyNameText").GetComponent<Text>().text);
    }

    [Fact]
    public void TheFaceSetsTheBarkAisacOnTheFloorAndRemovesItOnLeaving()
    {
        Game.StartStage("map_up_tuto");
        // barkPlayer is read from the player's Player_SEPlayer. Three W rolls set AisacControl_01
        // to 0.15, and one more roll sets it back to 0.
        var bark = Game.Get<CriAtomExPlayer>(Game.Player.GetComponent<Player_SEPlayer>(), "barkPlayer");
        Game.Keys("WWW");
        Assert.Equal(0.15f, bark.aisac["AisacControl_01"]);
        Game.Keys("W");
        Assert.Equal(0f, bark.aisac["AisacControl_01"]);
    }
}
