/*
 * Runs a two-press ranged attack. The first Ability press arms it: the search range widens, a
 * projectile spawns and rises, and each frame Attack_Range waits for an exact axis input. That
 * input picks one of four directions, and Shoot aims at the nearest enemy or ice-obstacle floor
 * lying exactly on that line. With no target it cancels. With a target it flies the projectile
 * there, starts the turn and ends with coolTime. AttackON, Active and trigger.inUse together allow
 * only one shot at a time.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Abillity_Attack_Range : MonoBehaviour
{
    /// <summary>
    /// Cooldown passed to trigger.EndAbility only after a shot finds a target; a miss or a cancel
    /// ends without it.
    /// </summary>
    public int coolTime = 4;

    public bool Active = false;
    /// <summary>
    /// True from the arming press until the shot resolves or is cancelled; it tells the arming
    /// press apart from the cancelling press.
    /// </summary>
    bool AttackON = false;



    public GameObject RangeAttackObj_prefab;
    GameObject AttackObj;

    private AbilityTrigger trigger;
    private Player_InputAxis pInput;
    private GetSurroundObj gso;
    private CubeRotate_fix rotate;
    private Player_SEPlayer SEPlayer;
    private TurnManager TM;
    public Material mat;

    public int attackRange = 5;

    private void Start()
    {
        trigger = GetComponent<AbilityTrigger>();
        pInput = GetComponent<Player_InputAxis>();
        gso = GetComponent<GetSurroundObj>();
        rotate = GetComponent<CubeRotate_fix>();
        SEPlayer = GetComponent<Player_SEPlayer>();
        TM = GameObject.Find("TurnManager").GetComponent<TurnManager>();

        Active = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Arming press: needs Active, no attack already armed, the trigger not yet ready, and
        // player control. The search range is set from attackRange before the projectile spawns.
        if(Input.GetButtonDown("Ability") && Active && !AttackON && !trigger.abilityReady && pInput.control)
        {
            gso.SetSearchRange(attackRange, 0, attackRange, true);
            trigger.ReadyAbilityON(mat);
            AttackON = true;
            GenerateAttackObj();
        }
        else if (Input.GetButtonDown("Ability") && Active && AttackON && trigger.abilityReady)
        {

            // Cancelling press: resets the search range, ends the ability without a cooldown and
            // discards the hovering projectile.
            gso.SetSearchRange();
            trigger.EndAbility();
            AttackON = false;
            Destroy(AttackObj);

        }

        // Called every frame; Attack_Range returns at once unless an attack is armed and no shot
        // is running.
        Attack_Range();
    }

    public void Attack_Range()
    {
        if (!AttackON || trigger.inUse)
        {
            return;
        }
        float h = pInput.h;
        float v = pInput.v;
        // Only exact ±1 axis values fire, so a partial tilt is ignored. Vertical is checked first,
        // so (h 1, v 1) shoots forward. The search range keeps attackRange only in the slot for
        // the chosen axis.
        if (v == 1)
        {
            gso.SetSearchRange(transform.position, 0, 0, attackRange, true);
            StartCoroutine(Shoot(Vector3.forward));
        }

        else if (v == -1)
        {
            gso.SetSearchRange(transform.position, 0, 0, attackRange, true);
            StartCoroutine(Shoot(-Vector3.forward));
        }

        else if (h == -1)
        {
            gso.SetSearchRange(transform.position, attackRange, 0, 0, true);
            StartCoroutine(Shoot(-Vector3.right));
        }
        else if (h == 1)
        {
            gso.SetSearchRange(transform.position, attackRange, 0, 0, true);
            StartCoroutine(Shoot(Vector3.right));
        }
    }

    void GenerateAttackObj()
    {
        AttackObj = Instantiate(RangeAttackObj_prefab, transform.position, Quaternion.identity);

        // Lifts the new projectile one unit over 0.3 s while the player aims.
        AttackObj.transform.DOMove(transform.position + new Vector3(0, 1f, 0), 0.3f).SetEase(Ease.OutCubic);

        SEPlayer.playSE(Player_AudioWorkNameData.SE_Bullet_01);
    }

    IEnumerator Shoot(Vector3 aimingDir)
    {
        // inUse is set before the first yield, so the next frame's Attack_Range returns early and
        // no second Shoot starts.
        Active = false;
        trigger.inUse = true;
        SEPlayer.stopSE();

        gso.SearchObj();
        // Search results are read only after the next physics step.
        yield return new WaitForFixedUpdate();

        List<MapObj> TargetObj = gso.GetSerchedEnemies();
        // Floors carrying a Floor_IceObstacle are added as targets alongside the searched enemies.
        foreach(MapObj tmpobj in gso.GetSearchedFloors())
        {
            Floor_IceObstacle iceTmp;
            if(tmpobj.Obj.TryGetComponent<Floor_IceObstacle>(out iceTmp))
            {
                TargetObj.Add(tmpobj);
            }
        }

        float minDis = float.MaxValue;
        GameObject target = null;

        foreach (MapObj mapObj in TargetObj)
        {
            if(mapObj.Obj == null)
            {
                continue;
            }
            float dis = Vector3.Distance(this.transform.position, mapObj.Obj.transform.position);

            // The normalized offset must equal the aim direction, height included, so only targets
            // on the same straight line qualify. From (0,0,0) aiming forward, (0,0,3) gives
            // (0,0,1) and passes, while (1,0,3) gives about (0.32,0,0.95) and is skipped.
            Vector3 targetDir = (mapObj.Pos - this.transform.position).normalized;
            Debug.Log(mapObj.Obj.name + targetDir.ToString() + "targetDir" + aimingDir.ToString());
            if (dis < minDis && targetDir == aimingDir)
            {
                minDis = dis;
                target = mapObj.Obj;
            }
        }

        // No target: everything is released and the projectile destroyed, with no cooldown and no
        // turn started.
        if (target == null)
        {
            trigger.inUse = false;
            trigger.EndAbility();
            AttackON = false;
            Destroy(AttackObj);
        }
        else
        {
            // Starts the TurnManager's TurnProcess coroutine by name as the shot launches.
            TM.StartCoroutine("TurnProcess");

            // The projectile rises one more unit in 0.6 s, plays the shot sound, then reaches the
            // target in 0.2 s; the 0.8 s wait below matches that total before the ability is
            // released.
            Sequence mySequence = DOTween.Sequence();
            mySequence
                .Append(AttackObj.transform.DOMove(AttackObj.transform.position + new Vector3(0, 1f, 0), 0.6f).SetEase(Ease.OutCubic).OnComplete(() => { SEPlayer.playSE(Player_AudioWorkNameData.SE_Bullet_01); }))
                .Append(AttackObj.transform.DOMove(target.transform.position, 0.2f));

            yield return new WaitForSeconds(0.8f);
            Debug.Log("RangeAttack終了");

            trigger.inUse = false;
            trigger.EndAbility(coolTime);
            AttackON = false;

            rotate.rotateEndProcess();

        }

    }
}
