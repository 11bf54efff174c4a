/*
 * Moves one enemy across a unit grid in turns, patrolling until the player is seen and then
 * chasing and attacking. Update maps IsFind onto the Patrol or Chase routine; each DoTask call
 * picks a one-unit step from the patrol route, a random neighbouring floor or the NavMesh path to
 * the player, then calls ThinkMove. ThinkMove counts calls up to moveFrequency, then tweens the
 * step and runs ConsiderAttack, which counts to attackFrequency and attacks when the player is
 * within attackRange. The attack holds turnManagerScript.InTurn true, and preview markers for the
 * next step or attack area are spawned by DisplayNextRange and cleared by InitEffects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using TMPro;


public class Enemy : MonoBehaviour
{
    public enum RoutineType
    {
        Patrol,
        Chase
    }
    private EnemyHP enemyHp;

    [SerializeField] private float moveTime = 0.3f;

    //経路を9_保存
    const int maxPos = 9;
    NavMeshPath path;
    Vector3[] positions = new Vector3[maxPos];

    //移動先
    public Vector3 targetPos;

    //プレイヤー
    public GameObject targetPlayer;
    private Vector3 playerPos;

    //移動先 このスクリプトと別にMinPosを用意したのはプレイヤーを移動先にした時プレイヤーと被る可能性があるから。他のスクリプトがminposを参照してる
    Vector3 MinPos = Vector3.zero;

    public SphereCollider perspective;

    /// <summary>
    /// Corner 0 of a NavMesh path is its start point, so index 1 is the first point the enemy
    /// actually has to head for.
    /// </summary>
    int currentPositionIndex = 1;
    public bool IsFind;
    bool CanMove = true;
    /// <summary>
    /// True from the start of a DOMove step until its OnComplete; Enemy_CorrectPos snaps the
    /// position to the grid only while this is false.
    /// </summary>
    public bool isMoving;

    //前回の座標
    public Vector3 LatestPos;

    //Playerが動いてからのターンタイム
    float turnTime;

    CubeRotate_fix playerRotate;
    GetSurroundObj gso;
    Enemy_PatrolRoute patrol;
    Enemy_CheckBelow checkBelow;

    //攻撃の射程に入ったか
    bool InAttack = false;
    //攻撃開始までの行動数
    public int untilAttackPoint = 0;
    //動くまでの行動数
    int untilMovePoint = 0;
    //移動可能な距離
    [SerializeField] float ChaseDistance = 5;
    //攻撃力
    [SerializeField] float giveDamage = 1f;
    //攻撃開始までの行動数の合計
    public int attackFrequency = 3;
    //動くまでの行動数の合計
    public int moveFrequency = 2;
    //攻撃範囲
    [SerializeField] float attackRange = 1.1f;

    private GameObject turnManager;
    private TurnManager turnManagerScript;

    [SerializeField] GameObject attackRangeObject_prefab;
    [SerializeField] GameObject moveRangeObject_prefab;

    GameObject nextMoveRangeEffect;
    List<GameObject> nextAttackRangeEffects;

    //モデル
    [SerializeField] GameObject enemyModel;

    RoutineType m_routine;

    /* 敵CPU固有の命令 / enemyアニメーション制御 */
    private Enemy_AnimManager animManager;
    private Enemy_SEPlayer SEPlayer;
    private bool isAttacking;

    // Start is called before the first frame update
    void Start()
    {
        enemyHp = GetComponent<EnemyHP>();

        turnManager = GameObject.Find("TurnManager");
        turnManagerScript = turnManager.GetComponent<TurnManager>();

        path = new NavMeshPath();
        patrol = GetComponent<Enemy_PatrolRoute>();
        targetPlayer = GameObject.FindWithTag("Player");
        playerRotate = targetPlayer.GetComponent<CubeRotate_fix>();
        checkBelow = GetComponent<Enemy_CheckBelow>();

        turnTime = playerRotate.rotateInterval;

        CanMove = true;
        LatestPos = transform.position;
        untilAttackPoint = 0;
        untilMovePoint = 0;
        targetPos = transform.position;
        gso = GetComponent<GetSurroundObj>();

        //  コンポーネント参照
        animManager = enemyModel.GetComponent<Enemy_AnimManager>();
        SEPlayer = GetComponent<Enemy_SEPlayer>();

        nextAttackRangeEffects = new List<GameObject>();

        GetMinRoute(playerPos);
        GetBelowBlock();
    }

    // Update is called once per frame
    void Update()
    {
        if(targetPlayer == null)
        {
            return;
        }

        playerPos = targetPlayer.transform.position;

        SetState();
    }

    public void SetState()
    {

        if (IsFind)
        {
            m_routine = RoutineType.Chase;
        }

        if (!IsFind)
        {
            m_routine = RoutineType.Patrol;
        }

        animManager.SetUntilAttackPoint(untilAttackPoint);
    }

    /// <summary>
    /// Runs one enemy action. In Chase the route is recomputed every call, but a new step is chosen
    /// and previewed only when untilMovePoint equals moveFrequency - 1. With moveFrequency 2 the
    /// counter goes 0 (count), 1 (step chosen and shown), 2 (step taken, counter back to 0), so the
    /// preview always appears one call ahead of the move.
    /// </summary>
    public void DoTask()
    {
        switch (m_routine) 
        {
            case RoutineType.Patrol:
                untilAttackPoint = 0;
                SetPatrolTargetPos();
                ThinkMove();
                break;

            case RoutineType.Chase:
                GetMinRoute(playerPos);
                if(untilMovePoint == moveFrequency - 1)
                {
                    SetMinRouteTargetPos();
                    StartCoroutine(DisplayNextRange());
                }
                ThinkMove();
                break;
        }
    }

    //プレイヤーへの最短ルートを追加
    public void GetMinRoute(Vector3 targetPos)
    {
        //経路
        path = new NavMeshPath();

        positions = new Vector3[maxPos];

        //経路計算
        NavMesh.CalculatePath(transform.position, targetPos, NavMesh.AllAreas, path);

        //経路保存
        // Without a corner past the start (no path), the step heads straight for the target.
        MinPos = path.GetCornersNonAlloc(positions) > currentPositionIndex ? positions[currentPositionIndex] : targetPos;

        Debug.DrawLine(transform.position, this.targetPos, Color.red);

        //目的地に最も近い経路
        Debug.DrawLine(transform.position, MinPos, Color.cyan);

    }

    //GetMinRouteで取得した移動先を基に上下左右の座標を算出し一番近くなるものを移動先に追加
    public void SetMinRouteTargetPos()
    {
        //攻撃範囲に入らないように

        InAttack = false;

        // Candidates are the four one-unit neighbours on x and z at the current height, and the
        // one nearest MinPos becomes targetPos. Example: at (0,1,0) with MinPos (3,1,1), front is
        // 3.0 away and right about 2.24, so right wins.
        Vector3 fronPos = new Vector3(transform.position.x, transform.position.y, transform.position.z + 1);
        Vector3 backPos = new Vector3(transform.position.x, transform.position.y, transform.position.z - 1);
        Vector3 rightPos = new Vector3(transform.position.x + 1, transform.position.y, transform.position.z);
        Vector3 leftPos = new Vector3(transform.position.x - 1, transform.position.y, transform.position.z);

        float frondis = Mathf.Abs((MinPos - fronPos).magnitude);
        float backdis = Mathf.Abs((MinPos - backPos).magnitude);
        float rightdis = Mathf.Abs((MinPos - rightPos).magnitude);
        float leftdis = Mathf.Abs((MinPos - leftPos).magnitude);

        // The checks are not exclusive: on a tie the later one overwrites, so left beats right,
        // right beats back and back beats front.
        if (Mathf.Min(frondis, backdis, rightdis, leftdis) == frondis)
        {
            targetPos = fronPos;
        }

        if (Mathf.Min(frondis, backdis, rightdis, leftdis) == backdis)
        {
            targetPos = backPos;
        }

        if (Mathf.Min(frondis, backdis, rightdis, leftdis) == rightdis)
        {
            targetPos = rightPos;
        }

        if (Mathf.Min(frondis, backdis, rightdis, leftdis) == leftdis)
        {
            targetPos = leftPos;
        }
    }

    //パトロールルートの移動先を決める
    void SetPatrolTargetPos()
    {
        if (patrol.randomMove)
        {
            // The coroutine sets targetPos only after a fixed update, so the ThinkMove that DoTask
            // runs right after this still uses the previous targetPos.
            StartCoroutine(SetRandomTargetPos());
        }
        else
        {
            if (patrol.GetRoutePositions().Count == 0)
            {
                // With no route the target is the current position, which ThinkMove treats as a
                // blocked move because the direction is zero.
                targetPos = transform.position;
                return;
            }

            patrol.UpdateTargetPos();

            GetMinRoute(patrol.GetTargetPos());
            SetMinRouteTargetPos();
        }
    }

    //周りの床を探索し、その座標を一つランダムで選び移動場所に使用する
    IEnumerator SetRandomTargetPos()
    {
        InAttack = false;

        gso.SetSearchRange(1, 0, 1, true);
        gso.SearchObj();

        yield return new WaitForFixedUpdate();

        //周囲の床の座標を取得
        List<MapObj> floors = gso.GetSearchedFloors();
        //新規リスト
        List<Vector3> floorPositions = new List<Vector3>();

        //今いる座標を省く
        foreach (MapObj obj in floors)
        {
            // Only x and z are compared, so the floor under the enemy is dropped whatever its
            // height.
            if (obj.Obj.transform.position.x != transform.position.x || obj.Obj.transform.position.z != transform.position.z)
            {
                floorPositions.Add(obj.Obj.transform.position);
            }
        }

        if (floorPositions.Count == 0)
        {
            yield break;
        }

        int index = UnityEngine.Random.Range(0, floorPositions.Count);
        targetPos = new Vector3(floorPositions[index].x, transform.position.y, floorPositions[index].z);        
    }

    //行動数が一定数を超えたら移動
    //行動数の間は移動範囲を表示する
    public void ThinkMove()
    {
        // Counting phase: below moveFrequency a call only advances the counter. With hp at or
        // below zero the counter keeps rising and the move code is never reached.
        if (untilMovePoint < moveFrequency || enemyHp.Enemyhp <= 0)
        {
            untilMovePoint++;
            return;
        }

        //移動できる場合は位置を保存する
        LatestPos = transform.position;

        Vector3 targetDir = targetPos - transform.position;
        // The move is skipped, but the counter still resets and the attack check still runs, while
        // a step is in progress, after an attack was set up (InAttack is cleared only when a new
        // step is chosen), after SetCanMove(false), or when the target is the current position.
        if (isMoving == true || InAttack == true || CanMove == false || targetDir == Vector3.zero)
        {
            untilMovePoint = 0;
            ConsiderAttack();
            InitEffects();
            return;
        }

        RaycastHit hit;
        // A ray along the step, exactly as long as the step, cancels the move if an Enemy-tagged
        // collider lies in the way.
        if (Physics.Raycast(transform.position, targetDir, out hit, targetDir.magnitude)
            && hit.collider.gameObject.CompareTag("Enemy"))
        {
            Debug.Log("targetPosに敵" + hit.collider.gameObject.name);
            untilMovePoint = 0;
            ConsiderAttack();
            InitEffects();
            return;
        }
        animManager.PlayAnim_Move();
        SEPlayer.Play_Move();
        isMoving = true;

        untilMovePoint = 0;
        transform.LookAt(new Vector3(targetPos.x, transform.position.y, targetPos.z));
        // The floor check runs before the attack check, and isMoving is cleared only after both,
        // so a square with no floor is handled before any attack from it.
        transform.DOMove(new Vector3(targetPos.x, targetPos.y, targetPos.z), moveTime).OnComplete(() =>
        {
            //  座標補正
            checkBelow.CheckBelowFloor();

            ConsiderAttack();
            isMoving = false;
            InitEffects();
        });
    }

    //プレイヤーを発見してる時に攻撃を開始
    public void ConsiderAttack()
    {
        if (IsFind == true)
        {
            if (untilAttackPoint < attackFrequency)
            {
                untilAttackPoint++;
            }
        }
        else
        {
            untilAttackPoint = 0;
        }

        // Example with attackFrequency 3 and attackRange 1.1: after three counted actions the
        // enemy attacks if the player is within 1.1 units, otherwise the countdown restarts from
        // 0. A started attack resets the count itself when AttackProcessing ends.
        if (Vector3.Distance(targetPlayer.transform.position, transform.position) <= attackRange
            && untilAttackPoint >= attackFrequency)
        {
            Attack();
        }
        else
        {
            if(untilAttackPoint >= attackFrequency)
            {
                untilAttackPoint = 0;
            }
        }
    }

    void Attack()
    {
        // InAttack is set even if no attack starts here, which keeps ThinkMove from moving until
        // SetMinRouteTargetPos or SetRandomTargetPos picks a new step.
        InAttack = true;
        // No attack starts while InTurn is held, while this enemy is already attacking, or during
        // its knockback.
        if (turnManagerScript.InTurn == false && isAttacking == false && GetComponent<Enemy_KnockBack>().getIsAttacked() == false)
        {
            StartCoroutine("AttackProcessing");
            transform.LookAt(new Vector3(playerPos.x, transform.position.y, playerPos.z));
        }
    }


    //プレイヤーに攻撃
    IEnumerator AttackProcessing()
    {
        if (isAttacking)
        {
            yield break;
        }
        animManager.PlayAnim_Attack();
        SEPlayer.Play_Attack();
        isAttacking = true;
        turnManagerScript.InTurn = true;
        Debug.Log("EnemyAttack");
        // The hit effect spawns halfway between the two bodies, e.g. enemy at (0,1,0) and player
        // at (1,1,0) give (0.5,1,0).
        Vector3 effectSpawnPos = (this.transform.position + targetPlayer.transform.position) / 2;
        targetPlayer.GetComponent<Player_HP>().TakeDamage(giveDamage, effectSpawnPos);

        yield return new WaitForSeconds(turnManagerScript.AttackTurnTime);

        isAttacking = false;
        turnManagerScript.InTurn = false;
        untilAttackPoint = 0;
        Debug.Log("EnemyAttackFinished");
        yield break;

    }

    #region 提示
    //プレイヤーを見つけ移動範囲を提示した時に使用する
    public IEnumerator DisplayNextRange()
    {
        if(IsFind == false)
        {
            InitEffects();
            yield break;
        }

        Debug.Log("displaynextrange");

        InitEffects();

        //攻撃まで行動数が一回なら攻撃範囲を提示
        if (untilAttackPoint >= attackFrequency - 1)
        {
            // When the next counted action can reach attackFrequency, a marker goes on every floor
            // the search finds around the upcoming step, searched half a unit below targetPos.
            gso.SetSearchRange(targetPos + new Vector3(0f,-0.5f,0f), 1, 0, 1, true);
            gso.SearchObj();

            yield return new WaitForFixedUpdate();

            foreach (var item in gso.GetSearchedFloors())
            {
                GameObject attackRange = Instantiate(attackRangeObject_prefab, item.Obj.transform.position, Quaternion.identity);
                nextAttackRangeEffects.Add(attackRange);
            }
            yield break;
        }
        else
        {
            gso.SearchPoint(targetPos + new Vector3(0f, -0.5f, 0f));

            yield return new WaitForFixedUpdate();

            MapObj floor = gso.GetSerchedFloor();
            nextMoveRangeEffect = Instantiate(moveRangeObject_prefab, floor.Obj.transform.position, Quaternion.identity);
            yield break;
        }
    }

    /// <summary>
    /// Destroys every preview marker and starts a fresh list, so each DisplayNextRange begins from
    /// none; it runs after each move attempt and on destroy.
    /// </summary>
    public void InitEffects()
    {
        Destroy(nextMoveRangeEffect);

        if (nextAttackRangeEffects == null) return;

        foreach(var item in nextAttackRangeEffects)
        {
            Destroy(item);
        }

        nextAttackRangeEffects = new List<GameObject>();
    }

    #endregion

    public GameObject getEnemyModel()
    {
        return enemyModel;
    }

    public Vector3 getPlayerPos()
    {
        return playerPos;
    }

    public void SetCanMove(bool canMove)
    {
        CanMove = canMove;
    }

    /// <summary>
    /// Casts two units along the enemy's local down axis and returns the hit object only if it is
    /// tagged Floor, otherwise null.
    /// </summary>
    public GameObject GetBelowBlock()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, -transform.up, out hit, 2)
            && hit.collider.CompareTag("Floor"))
        {
            Debug.Log(gameObject.name + " GetBelowBlock " + hit.collider.gameObject.name);
            return hit.collider.gameObject;
        }
        return null;
    }

    private void OnDestroy()
    {
        InitEffects();
    }
}
