/*
 * Covers floors and stage flow. On map_up_tuto it checks climbing, the goal and the move to the
 * next stage, and on map_test_hirome it checks ice sliding and cracked floors. It also checks the
 * score from ResultController and how the option panel shows a slider.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FloorTests
{
    /// <summary>
    /// Four W rolls from the start put the cube on (3,1,5) beside Block_3_1_6. The climb, goal and
    /// next-stage tests start from there.
    /// </summary>
    static void WalkToTheBlock()
    {
        Game.StartStage("map_up_tuto");
        for (int i = 0; i < 4; i++) Game.Press(KeyCode.W);
    }

    [Fact]
    public void StandingUprightBesideAHigherBlockShowsTheHintAndWClimbsIt()
    {
        WalkToTheBlock();
        Assert.Equal(new Vector3(3, 1, 5), Game.Cell);
        GameObject block = GameObject.Find("Block_3_1_6");
        // While climbable, the block carries one child, and the climb hint shows.
        Assert.Equal(1, block.transform.childCount);
        Text hint = Game.Player.GetComponent<Player_Climb>().GuideText;
        Assert.True(hint.gameObject.activeSelf);
        Assert.Equal("Wで登る", hint.text);

        // The climb lands on y 2 and counts as the fifth turn. It removes the block's child and
        // hides the hint.
        Game.Press(KeyCode.W);
        Assert.Equal(new Vector3(3, 2, 6), Game.Player.transform.position);
        Assert.Equal(5, Game.Turns);
        Assert.Equal(0, block.transform.childCount);
        Assert.False(hint.gameObject.activeSelf);
    }

    [Fact]
    public void IceKeepsTheCubeSlidingUntilAWallStopsIt()
    {
        Game.StartStage("map_test_hirome");
        foreach (KeyCode k in new[] { KeyCode.W, KeyCode.A, KeyCode.A, KeyCode.A, KeyCode.W }) Game.Press(k);
        // Checked at 0.5 s, mid-slide, the cube lies between x 2.5 and 4.5, input control is off
        // and the slip cue is looping.
        Game.Press(KeyCode.D, 0.5f);
        Assert.True(Game.Player.transform.position.x > 2.5f && Game.Player.transform.position.x < 4.5f);
        Assert.False(Game.Player.GetComponent<Player_InputAxis>().control);
        Assert.Contains("SE_Slip_01", Game.Playing("Dice_SFX"));
        // A second later the wall has stopped the cube on (5,1,4). Control is back, and the last
        // slip cue was stopped with a 500 fade-out. The whole slide is one turn, making six.
        Game.Run(1f);
        Assert.Equal(new Vector3(5, 1, 4), Game.Player.transform.position);
        Assert.True(Game.Player.GetComponent<Player_InputAxis>().control);
        Assert.DoesNotContain("SE_Slip_01", Game.Playing("Dice_SFX"));
        Assert.Equal(500f, CriWare.CriAtom.started.Last(p => p.cue.name == "SE_Slip_01").fadeOut);
        Assert.Equal(6, Game.Turns);
    }

    [Fact]
    public void ACrackedFloorFallsAfterItsStepAndGrowsBackAfterItsCount()
    {
        Game.StartStage("map_test_hirome");
        GameObject crack = GameObject.Find("Floor_2_0_2");
        Game.Press(KeyCode.A);
        // The first step logs stepNum 1 and shakes the floor off its cell. After 0.8 s the
        // collider is still on, so one step does not drop it.
        Game.Press(KeyCode.A, 0.2f);
        Assert.Contains("Floor_2_0_2 stepNum 1", Game.Log);
        Assert.NotEqual(new Vector3(2, 0, 2), crack.transform.position);
        Game.Run(0.8f);
        Assert.True(crack.GetComponent<Collider>().enabled);

        // The next step drops it: the collider goes off, the rock child becomes physical, and a
        // counter child shows 3.
        Game.Press(KeyCode.A);
        Assert.False(crack.GetComponent<Collider>().enabled);
        Rigidbody rock = crack.transform.GetChild(0).GetComponent<Rigidbody>();
        Assert.False(rock.isKinematic);
        TextMeshPro count = crack.transform.GetChild(1).GetChild(0).GetComponent<TextMeshPro>();
        Assert.Equal("3", count.text);
        // Each turn lowers the counter, 3 to 2 to 1. The turn after it shows 1, the floor returns
        // with its collider and two children, and the new child at index 1 is kinematic.
        Game.Press(KeyCode.S);
        Assert.Equal("2", count.text);
        Game.Press(KeyCode.W);
        Assert.Equal("1", count.text);
        Game.Press(KeyCode.S);
        Assert.True(crack.GetComponent<Collider>().enabled);
        Assert.Equal(2, crack.transform.childCount);
        Assert.True(crack.transform.GetChild(1).GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void TheGoalShowsTheClearPanelScoreAndCountsTheTurnsUp()
    {
        WalkToTheBlock();
        Game.Press(KeyCode.W);
        // Rolling onto the goal opens StageClear. It takes away control, leaves only the clear
        // music playing and sets the score slider to 10.
        Game.Press(KeyCode.W, 1.2f);
        Assert.True(Game.Panel("StageClear").activeSelf);
        Assert.False(Game.Player.GetComponent<Player_InputAxis>().control);
        Assert.Equal(new[] { "BGM_StageClear" }, Game.Playing("Dice_MUSIC"));
        Assert.Equal(10f, Game.Panel("ScoreSlider").GetComponent<Slider>().value);

        // Over three seconds the turn count is counted up to 6 with a Result_Count cue per step,
        // ending on Result_Star.
        Game.Run(3f);
        Assert.Equal("行動数 6", Game.Panel("TurnCount").GetComponent<Text>().text);
        var ui = Game.Started("DiceUI_SFX");
        Assert.True(ui.Count(c => c == "Result_Count") >= 6);
        Assert.Equal("Result_Star", ui.Last());
    }

    [Fact]
    public void TheScoreLosesForTurnsPastTheShortestHpLostAndEnemiesLeft()
    {
        Game.StartStage("map_test_enemy1");
        var result = Game.Find<ResultController>();
        // Score examples: 10 minus turn, HP and enemy losses. A quarter of maxExcessTurn over the
        // shortest costs 1 and 5 damage costs 1, with 4 for the enemies: 10-1-1-4 = 4.
        Game.Find<TurnManager>().turnCount = result.ShortestTurn + result.maxExcessTurn / 4;
        Game.Player.GetComponent<Player_HP>().TakeDamage(5, Vector3.zero);
        Assert.Equal(10 - 1 - 1 - 4, result.Result());

        Game.StartStage("map_test_enemy1");
        // A thousand turns with no damage gives 10-4-0-4 = 2.
        Game.Find<TurnManager>().turnCount = 1000;
        Assert.Equal(10 - 4 - 0 - 4, Game.Find<ResultController>().Result());
    }

    [Fact]
    public void WithoutEnemiesTheTurnsAloneWeigh()
    {
        Game.StartStage("map_up_tuto");
        var result = Game.Find<ResultController>();
        // Half of maxExcessTurn over the shortest plus 5 damage, on a stage with no enemies, costs
        // 5 in all.
        Game.Find<TurnManager>().turnCount = result.ShortestTurn + result.maxExcessTurn / 2;
        Game.Player.GetComponent<Player_HP>().TakeDamage(5, Vector3.zero);
        Assert.Equal(10 - 5, result.Result());
    }

    [Fact]
    public void NextStageHidesThePanelThrowsTheCubeOutAndLoadsTheNextScene()
    {
        WalkToTheBlock();
        Game.Press(KeyCode.W);
        // The goal is reached and the count-up is given 3 s before LoadNextStage.
        Game.Press(KeyCode.W, 3f);
        Vector3 goal = Game.Player.transform.position;
        Game.Find<LoadNextScene>().LoadNextStage();
        // The clear panel hides within 0.1 s. For the next two seconds the cube is thrown over a
        // unit above the goal while the scene is still map_up_tuto, and a second later
        // map_test_hirome is active.
        Game.Run(0.1f);
        Assert.False(Game.Panel("StageClear").activeSelf);
        Game.Run(2f);
        Assert.True(Game.Player.transform.position.y > goal.y + 1);
        Assert.Equal("map_up_tuto", Game.Scene);
        Game.Run(1f);
        Assert.Equal("map_test_hirome", Game.Scene);
    }

    [Fact]
    public void TheOptionPanelShowsASliderAsZeroToHundred()
    {
        Game.StartStage("map_up_tuto");
        Game.Press(KeyCode.Escape);
        Game.Find<GameManager>().OpenOptionPanel();
        // Setting the value fires onValueChanged because it differs from the current one. 0.456 is
        // shown as "45", scaled by 100 with the fraction dropped rather than rounded.
        Game.Panel("MusicSlider").GetComponent<Slider>().value = 0.456f;
        Game.Run(0.1f);
        Assert.Equal("45", Game.Panel("MusicValue").GetComponent<Text>().text);
    }
}
