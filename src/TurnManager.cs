/*
 * Runs each turn of the turn-based game: it counts turns and steps the player's ability surfaces,
 * the enemies and the cracking floors. Start gathers the "Enemy"-tagged objects, records their
 * number, finds the player, and collects "Floor" objects that carry Floor_Crack. TurnProcess runs
 * the player step, then the enemies, then refreshes the enemy list, then the floors.
 * ResultController reads the first and current enemy counts from here for scoring.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TurnManager : MonoBehaviour
{
    public int turnCount;
    public float AttackTurnTime=1.0f;
    public bool InTurn;
    public GameObject[] enemys;
    Enemy enemyScript;
    int firstEnemyCount;
    public GameObject player;
    private GameObject[] floors;
    /// <summary>
    /// Start appends the floors it finds to whatever this list holds from the inspector.
    /// </summary>
    [SerializeField]
    private List<GameObject> crackFloors;
    // Start is called before the first frame update
    void Start()
    {
        enemys = GameObject.FindGameObjectsWithTag("Enemy");
        firstEnemyCount = enemys.Length;
        player = GameObject.FindWithTag("Player");
        floors = GameObject.FindGameObjectsWithTag("Floor");
        foreach(GameObject floor in floors)
        {
            if(floor.TryGetComponent<Floor_Crack>(out var floorCrack))
            {
                crackFloors.Add(floor);
            }

        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    
    /// <summary>
    /// It yields nothing before finishing, so all of a turn's work runs at once when the coroutine
    /// starts.
    /// </summary>
    public IEnumerator TurnProcess()
    {
		turnCount++;

        PlayerProcess();
        EnemyProcess();
        // Objects destroyed during this frame are still found here, because Unity removes them at
        // the end of the frame.
        enemys = GameObject.FindGameObjectsWithTag("Enemy");
        FloorProcess();

		Debug.Log("turnCount"+turnCount.ToString());

		yield break;
    }
    
    void EnemyProcess()
    {
        List<Vector3> targetPoss=new List<Vector3>();
        foreach(GameObject enemy in enemys)
        {
            // A destroyed enemy refreshes the array and ends this turn's enemy step, so enemies
            // later in the array do not act this turn.
            if(enemy==null)
            {
                enemys = GameObject.FindGameObjectsWithTag("Enemy");
                return;
            }
            enemy.GetComponent<EnemyHP>().canDamage=true;
            Enemy enemyScr=enemy.GetComponent<Enemy>();
            // The target from before SetState is what is compared: if an earlier enemy this turn
            // had the same previous target, this one is told it cannot move, so two enemies
            // sharing a target do not both move.
            Vector3 previousTargetPos = enemyScr.targetPos;
            enemyScr.SetState();
            enemyScr.SetCanMove(true);
            if(targetPoss.Contains(previousTargetPos))
            {
                Debug.Log("targetPos被り");
                enemyScr.SetCanMove(false);
            }
            targetPoss.Add(previousTargetPos);
            enemyScr.DoTask();//敵にここで行動を起こさせる
        }
    }
    
    void PlayerProcess()
    {
        // Only surfaces carrying GetAbility have their ability limit updated each turn.
        foreach(GameObject surface in player.GetComponent<AbilityTrigger>().GetSurfaces())
        {
            if(surface.TryGetComponent(out GetAbility ga))
            {
                ga.UpdateAbilityLimit();
            }
        }
    }

    void FloorProcess()
    {
        foreach(GameObject crackFloor in crackFloors)
        {
            crackFloor.GetComponent<Floor_Crack>().TurnProcess();
        }
    }

    public int GetFirstEnemyCount()
    {
        return firstEnemyCount;
    }

    public int GetCurrentEnemyCount()
    {
        return enemys.Length;
    }
}
