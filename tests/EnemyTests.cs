/*
 * Exercises enemy turns, mostly on map_test_enemy1 with its two enemies. It covers patrol and
 * random steps, sighting and chasing with their floor markers, attacks on the player, damage,
 * knockback and death with drops, healing, grid and collision rules, and falls through cracks.
 * Enemies are moved or given targets directly, and turns are then passed with key taps, since each
 * tap is one turn.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// The tests take index 0 as the patrol and index 1 as the other enemy. The array shrinks as
    /// enemies are destroyed.
    /// </summary>
    static GameObject[] Enemies => GameObject.FindGameObjectsWithTag("Enemy");

    [Fact]
    public void EveryThirdTurnThePatrolStepsAlongItsRouteWrappingAndTheOtherAtRandom()
    {
        Game.StartStage("map_test_enemy1");
        GameObject patrol = Enemies[0], random = Enemies[1];
        // After two turns the patrol is still on its start cell (2,1,4). On the third turn it
        // steps to (3,1,4), and the other enemy moves exactly one cell from (6,1,4).
        Game.Keys("WS");
        Assert.Equal(new Vector3(2, 1, 4), patrol.transform.position);
        Game.Keys("W");
        Assert.Equal(new Vector3(3, 1, 4), patrol.transform.position);
        Assert.Equal(1f, (random.transform.position - new Vector3(6, 1, 4)).magnitude, 3);

        // Placed at (2,1,5), the patrol steps to (2,1,4) three turns later, on the next third
        // turn.
        patrol.transform.position = new Vector3(2, 1, 5);
        Game.Keys("SWS");
        Assert.Equal(new Vector3(2, 1, 4), patrol.transform.position);
    }

    [Fact]
    public void AWandererThatAttackedAndLostSightWandersOn()
    {
        Game.StartStage("map_test_enemy1");
        GameObject random = Enemies[1];
        // Put next to the player, the wanderer gets nine turns to attack. It is then moved out of
        // sight, and four turns later it has lost the player and moved one cell.
        random.transform.position = new Vector3(4, 1, 3);
        Game.Keys("ADADADADA");
        Assert.Contains("EnemyAttack", Game.Log);
        random.transform.position = new Vector3(7, 1, 5);
        Game.Keys("DADA");
        Assert.False(random.GetComponent<Enemy>().IsFind);
        Assert.Equal(1f, (random.transform.position - new Vector3(7, 1, 5)).magnitude, 3);
    }

    [Fact]
    public void AnEnemyThatSeesThePlayerMarksItsNextCellChasesAndMarksItsAttackRange()
    {
        Game.StartStage("map_test_enemy1");
        GameObject enemy = Enemies[0];
        // Moved to (4,1,3), the patrol sees the player after one turn. The next turn marks its
        // next cell at floor height (4,0,2), and the turn after it steps there and clears the
        // marker.
        enemy.transform.position = new Vector3(4, 1, 3);
        Game.Keys("A");
        Assert.True(enemy.GetComponent<Enemy>().IsFind);
        Game.Keys("D");
        GameObject marker = Game.Named("MoveRange(Clone)").Single();
        Assert.Equal(new Vector3(4, 0, 2), marker.transform.position);
        Game.Keys("A");
        Assert.Equal(new Vector3(4, 1, 2), enemy.transform.position);
        Assert.Empty(Game.Named("MoveRange(Clone)"));
        Game.Keys("DADAD");
        Assert.NotEmpty(Game.Named("AttackRange(Clone)"));
    }

    [Fact]
    public void AChaserMarksAndStepsAroundAPit()
    {
        Game.StartStage("map_test_enemy1");
        GameObject chaser = Enemies[1];
        // Five turns bring a single move marker for the chaser at (5,0,3). The next turn moves it
        // onto (5,1,3) with no engine errors.
        Game.Keys("DDADA");
        Assert.Equal(new Vector3(5, 0, 3), Game.Named("MoveRange(Clone)").Single().transform.position);
        Game.Keys("D");
        Assert.Equal(new Vector3(5, 1, 3), chaser.transform.position);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnAttackCostsTheGivenDamageShakesTheCameraAndAtZeroEndsTheGame()
    {
        Game.StartStage("map_test_enemy1");
        Enemies[0].transform.position = new Vector3(4, 1, 3);
        // Set is given the string "HP" and 1, so the attack that follows must end the player.
        Game.Player.GetComponent<Player_HP>().Set("HP", 1f);
        Game.Keys("ADADADAD");
        // A is held, so input keeps running while 0.4 s is enough to catch the hit. HP and the
        // health slider read zero, the active camera's private camShake flag is on, and both cues
        // have started.
        Engine.Press(KeyCode.A);
        Game.Run(0.4f);
        Assert.Equal(0f, Game.Player.GetComponent<Player_HP>().GetHp());
        Assert.Equal(0f, Game.Player.transform.GetChild(2).GetChild(0).GetComponent<Slider>().value);
        Assert.True(Game.Get<bool>(Game.Find<SwitchCam>().GetActiveCam().GetComponent<playerFollowCamera>(), "camShake"));
        Assert.Contains("SE_Damage_01", Game.Started("Dice_SFX"));
        Assert.Contains("SE_Golem_Attack_01", Game.Started("DiceEnemy_SFX"));
        Engine.Release(KeyCode.A);
        // Two seconds after the release, the GameOver panel is open and the player object is gone,
        // so Game.Player is null.
        Game.Run(2f);
        Assert.True(Game.Panel("GameOver").activeSelf);
        Assert.Null(Game.Player);
    }

    [Fact]
    public void AHitCostsOneHpATurnKnocksBackAndTheLastKillsAndDrops()
    {
        Game.StartStage("map_test_enemy1");
        GameObject enemy = Enemies[0];
        var hp = enemy.GetComponent<EnemyHP>();
        // Two hits started in the same frame cost only one HP, give one knockback off (2,1,4) and
        // make a single damage particle.
        hp.StartCoroutine(hp.Attacked(1));
        hp.StartCoroutine(hp.Attacked(1));
        Game.Run(0.5f);
        Assert.Equal(1f, hp.Enemyhp);
        Assert.NotEqual(new Vector3(2, 1, 4), enemy.transform.position);
        Assert.Single(Game.Named("DamageParticle(Clone)"));

        // After a turn passes, the next hit kills. The object survives 0.5 s with the death cue
        // playing and is gone 0.7 s later, leaving one death effect and two heal items.
        Game.Keys("W");
        hp.StartCoroutine(hp.Attacked(1));
        Game.Run(0.5f);
        Assert.True(enemy != null);
        Assert.Contains("SE_Golem_Death_01", Game.Started("DiceEnemy_SFX"));
        Game.Run(0.7f);
        Assert.True(enemy == null);
        Assert.Single(Game.Named("EnemyDeathEffect(Clone)"));
        Assert.Equal(2, Game.Named("HealItem(Clone)").Length);
        // The turn after the death, TurnManager counts one enemy left.
        Game.Keys("S");
        Assert.Equal(1, Game.Find<TurnManager>().GetCurrentEnemyCount());
    }

    [Fact]
    public void RollingIntoAHealItemHealsAndTakesIt()
    {
        Game.StartStage("map_test_enemy1");
        // Rolling A then W runs into a heal item, which sets HP to 12 and removes the item.
        Game.Keys("AW");
        Assert.Equal(12f, Game.Player.GetComponent<Player_HP>().GetHp());
        Assert.Empty(Game.Named("HealItem(Clone)"));
    }

    [Fact]
    public void AWallOnTheNextCellStopsTheEnemyAndItPicksANewCourse()
    {
        Game.StartStage("map_test_enemy1");
        Enemy enemy = Enemies[0].GetComponent<Enemy>();
        // The target is forced onto the cell at x 0. Within 0.2 s the enemy has chosen a different
        // target one cell away, without errors.
        enemy.transform.position = new Vector3(1, 1, 1);
        enemy.targetPos = new Vector3(0, 1, 1);
        Game.Run(0.2f);
        Assert.Empty(Engine.Errors);
        Assert.NotEqual(new Vector3(0, 1, 1), enemy.targetPos);
        Assert.Equal(1f, (enemy.targetPos - enemy.transform.position).magnitude, 3);
    }

    [Fact]
    public void OfTwoEnemiesWithOneTargetOnlyTheFirstMoves()
    {
        Game.StartStage("map_test_enemy1");
        Enemy first = Enemies[0].GetComponent<Enemy>(), second = Enemies[1].GetComponent<Enemy>();
        Game.Keys("WS");
        // Both enemies are given the same cell. On the next turn the first steps toward it to
        // (3,1,4), while the second stays on (6,1,4).
        first.targetPos = second.targetPos = new Vector3(5, 1, 4);
        Game.Keys("W");
        Assert.Equal(new Vector3(3, 1, 4), first.transform.position);
        Assert.Equal(new Vector3(6, 1, 4), second.transform.position);
    }

    [Fact]
    public void AnEnemyOnThePlayerGoesBackToItsLastCellAndPositionsSnapToTheGrid()
    {
        Game.StartStage("map_test_enemy1");
        GameObject enemy = Enemies[0];
        Game.Keys("W");
        // An enemy moved onto the player returns to its last cell (2,1,4) within half a second.
        enemy.transform.position = Game.Player.transform.position;
        Game.Run(0.5f);
        Assert.Equal(new Vector3(2, 1, 4), enemy.transform.position);

        // An off-grid position snaps within 0.1 s by rounding each axis: (3.3, 1, 3.8) becomes (3,
        // 1, 4).
        enemy.transform.position = new Vector3(3.3f, 1, 3.8f);
        Game.Run(0.1f);
        Assert.Equal(new Vector3(3, 1, 4), enemy.transform.position);
    }

    [Fact]
    public void AKnockedBackEnemyChasesBackAndTheSecondStrikeKillsIt()
    {
        Game.StartStage("DashAbilityStage");
        GameObject enemy = Enemies[0];
        // Thirteen rolls on DashAbilityStage bring the enemy itself to (9,1,2). The strike south
        // knocks it to (9, 0.5, 1).
        Game.Keys("WWDSDDDDDADAD");
        Assert.Equal(new Vector3(9, 1, 2), enemy.transform.position);
        Game.Press(KeyCode.Space);
        Game.Press(KeyCode.S);
        Assert.Equal(new Vector3(9, 0.5f, 1), enemy.transform.position);
        Game.Press(KeyCode.Space);
        // Two turns pass before the second strike. A second later it has destroyed the enemy and
        // left one heal item.
        Game.Keys("AD");
        Game.Press(KeyCode.Space);
        Game.Press(KeyCode.S);
        Game.Run(1f);
        Assert.Contains("destroyEnemy", Game.Log);
        Assert.Empty(Enemies);
        Assert.Single(Game.Named("HealItem(Clone)"));
    }

    [Fact]
    public void AChaserThatStepsOntoAFallenCrackFallsAndIsRemoved()
    {
        Game.StartStage("map_test_enemy1");
        GameObject patrol = Enemies[0];
        // The player's steps make the crack fall, which disables its collider. Two turns later the
        // patrol walks onto it, logs its fall and turns physical.
        Game.Keys("WWAS");
        Assert.False(Game.Find<Floor_Crack>().GetComponent<Collider>().enabled);
        Game.Keys("DD");
        Assert.Contains("Enemy_PatrolFall", Game.Log);
        Assert.False(patrol.GetComponent<Rigidbody>().isKinematic);
        // Two seconds of falling later the patrol is destroyed and one enemy remains.
        Game.Run(2f);
        Assert.True(patrol == null);
        Assert.Single(Enemies);
    }
}
