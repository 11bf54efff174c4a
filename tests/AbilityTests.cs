/*
 * Drives the cube through face-ability play on DashAbilityStage. Rolling onto an item puts its
 * ability on the touching face. A top face with an ability arms it, and Space readies it. The next
 * direction key then spends it, and the face is locked for a cool time. Each test starts from
 * Game.StartStage, which rebuilds the engine and runs 2 s past the throw-in. Each tap in Keys or
 * Press then runs a full second, so a move ends before the next check. State carries over between
 * steps inside a test, and a second StartStage call wipes it.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class AbilityTests
{
    /// <summary>
    /// Looked up afresh on each use, so it follows the enemy after it is moved and is null once the
    /// enemy is destroyed.
    /// </summary>
    static GameObject Enemy => GameObject.FindWithTag("Enemy");

    [Fact]
    public void AnItemGoesOnTheTouchingFaceAndTheFaceItReplacesRespawns()
    {
        Game.StartStage("DashAbilityStage");
        GameObject attackItem = GameObject.Find("AttackAbility_Item");
        // The second W roll brings the head onto the attack item, so the head takes the item's
        // material and the attack cue starts.
        Game.Keys("WW");
        var head = Game.Face("head").GetComponent<GetAbility>();
        Assert.True(head.haveAttack);
        Assert.Same(attackItem.GetComponent<Renderer>().material, head.GetComponent<Renderer>().material);
        Assert.Contains("SE_PlayerAttack_01", Game.Started("Dice_SFX"));
        // The item hides its model and disables its collider, so the same item can't be collected
        // twice while a face holds it.
        Assert.False(attackItem.GetComponent<Ability_ItemSpawner>().ItemModel.activeSelf);
        Assert.False(attackItem.GetComponent<SphereCollider>().enabled);

        // The head lands on the rotate item, which replaces attack. The freed attack item shows
        // its model and re-enables its collider, while the rotate item is now the one switched
        // off.
        Game.Keys("WDDS");
        Assert.True(head.haveRotate);
        Assert.False(head.haveAttack);
        Assert.True(attackItem.GetComponent<Ability_ItemSpawner>().ItemModel.activeSelf);
        Assert.True(attackItem.GetComponent<SphereCollider>().enabled);
        Assert.False(GameObject.Find("RotateAbility_Item").GetComponent<SphereCollider>().enabled);
    }

    [Fact]
    public void TheTopFaceArmsItsAbilityButFaiceNever()
    {
        Game.StartStage("DashAbilityStage");
        // After four W rolls the head, which took attack on the second roll, is the highest face,
        // and its ability is armed.
        Game.Keys("WWWW");
        Assert.Equal("head", Game.Top);
        Assert.True(Game.Player.GetComponent<Ability_Attack>().Active);

        // A second StartStage inside the same test resets the whole stage before the faice path.
        Game.StartStage("DashAbilityStage");
        Game.Keys("WDWD");
        Assert.True(Game.Face("faice").GetComponent<GetAbility>().haveRotate);
        Game.Keys("WW");
        Assert.Equal("faice", Game.Top);
        // faice holds rotate and is on top, yet the ability stays unarmed, so Space plays the
        // error cue rather than readying.
        Assert.False(Game.Player.GetComponent<Ability_Rotate>().Active);
        Game.Press(KeyCode.Space);
        Assert.Contains("SE_Error_01", Game.Started("Dice_SFX"));
    }

    [Fact]
    public void TheAbilityButtonReadiesMarksAndColoursAndAgainCancels()
    {
        Game.StartStage("DashAbilityStage");
        Game.Keys("WWWW");
        var rotate = Game.Player.GetComponent<CubeRotate_fix>();
        GameObject guide = Game.Player.GetComponent<ControlGuideUI>().GetGuideUI();
        Color attack = Game.Player.GetComponent<Ability_Attack>().mat.color;

        // The first Space readies the ability. It blocks normal movement, lays five range markers
        // and one ready effect, and tints the guide text with the ability's colour (checked on
        // red).
        Game.Press(KeyCode.Space);
        Assert.True(Game.Player.GetComponent<AbilityTrigger>().abilityReady);
        Assert.False(rotate.CanMove_public);
        Assert.Equal(5, Game.Named("EffectiveRange(Clone)").Length);
        Assert.Single(Game.Named("AbilityReadyEffect(Clone)"));
        Assert.Equal(attack.r, guide.transform.GetChild(0).GetComponent<TextMeshPro>().color.r);
        Assert.Contains("SE_AbilityReady_01", Game.Started("Dice_SFX"));
        // While ready, W does not roll the cube, so it stays on (3,1,6), where the four W rolls
        // left it.
        Game.Press(KeyCode.W);
        Assert.Equal(new Vector3(3, 1, 6), Game.Cell);

        // A second Space cancels the ready state. It clears both kinds of marker and returns the
        // guide to white (checked on green), so S rolls normally back to (3,1,5).
        Game.Press(KeyCode.Space);
        Assert.False(Game.Player.GetComponent<AbilityTrigger>().abilityReady);
        Assert.True(rotate.CanMove_public);
        Assert.Empty(Game.Named("EffectiveRange(Clone)"));
        Assert.Empty(Game.Named("AbilityReadyEffect(Clone)"));
        Assert.Equal(Color.white.g, guide.transform.GetChild(0).GetComponent<TextMeshPro>().color.g);
        Game.Press(KeyCode.S);
        Assert.Equal(new Vector3(3, 1, 5), Game.Cell);

        // Readied again so the looping ready cue plays, which RestartGame must stop within a
        // second.
        Game.Press(KeyCode.W);
        Game.Press(KeyCode.Space);
        Assert.Contains("SE_AbilityReady_Loop_01", Game.Playing("Dice_SFX"));
        Game.Find<GameManager>().RestartGame();
        Game.Run(1f);
        Assert.DoesNotContain("SE_AbilityReady_Loop_01", Game.Playing("Dice_SFX"));
    }

    [Fact]
    public void AttackHitsTheEnemyBesideForOneTurnAndTheFaceWaitsItsCoolTime()
    {
        Game.StartStage("DashAbilityStage");
        Game.Keys("WWWW");
        // The enemy is put on the cell east of the player at (3,1,6), so D strikes it.
        Enemy.transform.position = new Vector3(4, 1, 6);
        Game.Press(KeyCode.Space);
        Game.Press(KeyCode.D);
        Assert.Equal(1f, Enemy.GetComponent<EnemyHP>().Enemyhp);
        Assert.True(Enemy.transform.position.x > 5);
        // Five turns are the four rolls plus the attack, which counts as one turn.
        Assert.Equal(5, Game.Turns);
        var head = Game.Face("head").GetComponent<GetAbility>();
        Assert.True(head.isLimited);
        Assert.Contains("TopSurfaceIsLimited", Game.Log);
        // The counter under the limited face shows the turns left before the face can be used
        // again.
        TextMeshPro counter = head.transform.GetChild(0).GetChild(0).GetComponent<TextMeshPro>();
        Assert.Equal("2", counter.text);
        Assert.False(Game.Player.GetComponent<Ability_Attack>().Active);

        // Each following turn lowers the counter by one. At the end the counter object is removed
        // and the ability is armed again.
        Game.Press(KeyCode.S);
        Assert.Equal("1", counter.text);
        Game.Press(KeyCode.W);
        Assert.False(head.isLimited);
        Assert.Equal(0, head.transform.childCount);
        Assert.True(Game.Player.GetComponent<Ability_Attack>().Active);
    }

    [Fact]
    public void ADiagonalStrikesOrShootsOnceForOneTurn()
    {
        Game.StartStage("DashAbilityStage");
        Game.Keys("WWWW");
        Game.Press(KeyCode.Space);
        // W and D pressed in the same frame make one diagonal input. Assert.Single on the log
        // lines proves exactly one "Attack" line, and the attack costs one turn.
        Game.Together(KeyCode.W, KeyCode.D);
        Assert.Equal(5, Game.Turns);
        Assert.Single(Game.Log.Split('\n'), line => line.Trim() == "Attack");

        // ArmTheRangeAttack restarts the stage with the player on (4,1,1).
        ArmTheRangeAttack();
        int turns = Game.Turns;
        // With the enemy straight up the z line from (4,1,1), a diagonal input still lands one
        // hit. The ice on the x side survives, and the input costs one turn.
        Enemy.transform.position = new Vector3(4, 1, 4);
        Game.Press(KeyCode.Space);
        Game.Together(KeyCode.W, KeyCode.D);
        Game.Run(1f);
        Assert.Equal(1f, Enemy.GetComponent<EnemyHP>().Enemyhp);
        Assert.NotNull(GameObject.Find("IceObstacle_6_1_1"));
        Assert.Equal(turns + 1, Game.Turns);
    }

    [Fact]
    public void DashRollsUntilAWallForOneTurn()
    {
        Game.StartStage("DashAbilityStage");
        // These nine rolls put the dash ability on top.
        Game.Keys("WAAWWWDSA");
        Assert.True(Game.Player.GetComponent<Ability_Dash>().Active);
        int turns = Game.Turns;
        Game.Press(KeyCode.Space);
        // The key is held for 3 s so the dash can roll to the wall. The exact position, rather
        // than Cell, shows that the cube ends snapped on (9,1,5).
        Game.Press(KeyCode.D, 3f);
        Assert.Equal(new Vector3(9, 1, 5), Game.Player.transform.position);
        Assert.Equal(turns + 1, Game.Turns);
        Assert.True(Game.Face("head").GetComponent<GetAbility>().isLimited);
    }

    [Fact]
    public void RotateTipsTheCubeAQuarterTurnInItsCell()
    {
        Game.StartStage("DashAbilityStage");
        // These ten rolls put rotate on top.
        Game.Keys("WDDWWAWDSA");
        Assert.True(Game.Player.GetComponent<Ability_Rotate>().Active);
        int turns = Game.Turns;
        Game.Press(KeyCode.Space);
        // At 0.3 s the cube is mid-tip and raised above its resting height. After another second
        // it is back in the same cell with faice on top.
        Game.Press(KeyCode.W, 0.3f);
        Assert.True(Game.Player.transform.position.y > 1.3f);
        Game.Run(1f);
        Assert.Equal(new Vector3(4, 1, 5), Game.Player.transform.position);
        Assert.Equal("faice", Game.Top);
        Assert.Equal(turns + 1, Game.Turns);
        GetAbility face = Game.Face("head").GetComponent<GetAbility>();
        Assert.True(face.isLimited);
        // limitedTurn is read by reflection because it is private. It must start at the ability's
        // coolTime.
        Assert.Equal(Game.Player.GetComponent<Ability_Rotate>().coolTime, Game.Get<int>(face, "limitedTurn"));
    }

    [Fact]
    public void SlideMovesOneCellWithoutTurningAndIgnoresABlockedSide()
    {
        Game.StartStage("DashAbilityStage");
        // Thirteen rolls reach (1,1,5) with slide armed.
        Game.Keys("WDDDWDAWAAAAA");
        Assert.Equal(new Vector3(1, 1, 5), Game.Cell);
        Assert.True(Game.Player.GetComponent<Ability_Slide>().Active);
        int turns = Game.Turns;
        Quaternion before = Game.Player.transform.rotation;
        Game.Press(KeyCode.Space);
        // A side blocked for sliding leaves the cube in place and keeps the ability ready instead
        // of spending it.
        Game.Press(KeyCode.A);
        Assert.Equal(new Vector3(1, 1, 5), Game.Cell);
        Assert.True(Game.Player.GetComponent<AbilityTrigger>().abilityReady);
        Game.Press(KeyCode.D);
        Assert.Equal(new Vector3(2, 1, 5), Game.Player.transform.position);
        // Matching rotation x and w to four places shows the slide did not tip the cube.
        Assert.Equal(before.x, Game.Player.transform.rotation.x, 4);
        Assert.Equal(before.w, Game.Player.transform.rotation.w, 4);
        Assert.Equal(turns + 1, Game.Turns);
    }

    /// <summary>
    /// The stage is restarted and the enemy is moved to (1,1,6) before the sixteen rolls. The rolls
    /// must end on (4,1,1) with the range attack armed, which the callers' coordinates depend on.
    /// </summary>
    static void ArmTheRangeAttack()
    {
        Game.StartStage("DashAbilityStage");
        Enemy.transform.position = new Vector3(1, 1, 6);
        Game.Keys("WDDDDDDWSASAAASA");
        Assert.Equal(new Vector3(4, 1, 1), Game.Cell);
        Assert.True(Game.Player.GetComponent<Abillity_Attack_Range>().Active);
    }

    [Fact]
    public void RangeAttackMeltsTheIceBlockOnItsAxisAndPassesATurn()
    {
        ArmTheRangeAttack();
        int turns = Game.Turns;
        // After 0.5 s there is exactly one shot object, and it has risen above 1.9.
        Game.Press(KeyCode.Space, 0.5f);
        GameObject shot = Game.Named("RangeAttackObj(Clone)").Single();
        Assert.True(shot.transform.position.y > 1.9f);
        GameObject ice = GameObject.Find("IceObstacle_6_1_1");
        // Firing along +x reaches the ice at (6,1,1). The check uses == null because a destroyed
        // Unity object compares equal to null.
        Game.Press(KeyCode.D, 2.5f);
        Assert.True(ice == null);
        Assert.Equal(turns + 1, Game.Turns);
        Assert.True(Game.Face("head").GetComponent<GetAbility>().isLimited);
        Assert.Contains("SE_IceMelt_01", Game.Started("Dice_SFX"));
    }

    [Fact]
    public void RangeAttackWithNothingOnItsAxisEndsFreeAndHitsAnEnemyInLine()
    {
        ArmTheRangeAttack();
        int turns = Game.Turns;
        Game.Press(KeyCode.Space);
        // A 0.02 s tap toward +z, with nothing on that line, leaves the turn count, the face and
        // the shot object as they were.
        Game.Press(KeyCode.W, 1f, 0.02f);
        Assert.Equal(turns, Game.Turns);
        Assert.False(Game.Face("head").GetComponent<GetAbility>().isLimited);
        Assert.Empty(Game.Named("RangeAttackObj(Clone)"));

        // Two rolls out and back, then the enemy is put on (4,1,4) on the z line. The hit makes
        // three turns in all.
        Game.Keys("WS");
        Enemy.transform.position = new Vector3(4, 1, 4);
        Game.Press(KeyCode.Space);
        Game.Press(KeyCode.W, 2f, 0.02f);
        Assert.Equal(1f, Enemy.GetComponent<EnemyHP>().Enemyhp);
        Assert.Equal(turns + 3, Game.Turns);
    }
}
