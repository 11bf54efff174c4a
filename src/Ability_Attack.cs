/*
 * Performs a one-tile attack ability. The first Ability press, when the ability is Active and
 * nothing is ready, sets the search range and calls AbilityTrigger.ReadyAbilityON; a second press
 * cancels it through EndAbility. While the attack is armed, every Update reads the direction
 * input. A full press places the attack object half a unit that way, starts one TurnManager turn
 * and, after 0.6 seconds, hides the object and ends through EndAbility(coolTime). Cube rotation
 * then resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ability_Attack : MonoBehaviour
{
    public bool Active = false;

    private bool AttackON;

    public GameObject AttackEffectObj;

    public GameObject AttackObj;

    public GameObject AttackObjTransform;

    private Vector3 attackDir;

    private Quaternion attackDirRotation;

    private float AttackSeconds;

    private AbilityTrigger trigger;

    private GameObject turnManager;
    private TurnManager turnManagerScript;

    public Material mat;

    private CubeRotate_fix rotate;

    private Player_InputAxis pInput;

    private Player_SEPlayer SEPlayer;

    /// <summary>
    /// Number of turns passed to EndAbility(int) as the granting surface's cooldown.
    /// </summary>
    public int coolTime=2;
    void Start()
    {
        trigger=GetComponent<AbilityTrigger>();
        turnManager=GameObject.Find("TurnManager");
        turnManagerScript = turnManager.GetComponent<TurnManager>();
        AttackObj.SetActive(false);
        AttackEffectObj.SetActive(false);
        attackDir = Vector3.zero;
        attackDirRotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);
        pInput = GetComponent<Player_InputAxis>(); 
        SEPlayer=GetComponent<Player_SEPlayer>();
        rotate = GetComponent<CubeRotate_fix>();
    }


    void Update()
    {
        if (Input.GetButtonDown("Ability") && Active && !AttackON&&!trigger.abilityReady&&pInput.control)
        {//Abilityボタン推したらAttackフラグをONに　ターン経過はこのスクリプトの責任
            // The range has to be set before ReadyAbilityON, which runs the search. The
            // no-argument call, made on cancel and after the attack, restores the default range.
            GetComponent<GetSurroundObj>().SetSearchRange(1, 0, 1, true);
            trigger.ReadyAbilityON(mat);
            AttackON = true;
        }
        else if (Input.GetButtonDown("Ability") && Active && AttackON&&trigger.abilityReady)
        {
            GetComponent<GetSurroundObj>().SetSearchRange();
            trigger.EndAbility();
            AttackON = false;
        }
        Attack();
    }

    public void Attack()
    {
        // The inUse check also keeps held input from starting a second coroutine while the first
        // one runs.
        if (!AttackON || trigger.inUse) {
            return;
        }

        float h = pInput.h;
        float v = pInput.v;


        // Only exact ±1 axis values fire, and vertical input is checked first, so v=1 with h=1
        // attacks forward. Offsets are along world axes, and the yaw is turned by 0, 180, -90 or
        // +90 degrees from the current one.
        if (v == 1)
        {
            attackDir = new Vector3(transform.position.x, transform.position.y,
                transform.position.z + 0.5f);
            attackDirRotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y,
                transform.eulerAngles.z);
            StartCoroutine(attackProcess());
        }
        else if (v == -1)
        {
            attackDir = new Vector3(transform.position.x, transform.position.y,
                transform.position.z - 0.5f);
            attackDirRotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y+180,
                transform.eulerAngles.z);
            StartCoroutine(attackProcess());
        }
        else if (h == -1)
        {
            attackDir = new Vector3(transform.position.x - 0.5f, transform.position.y,
                transform.position.z);
            attackDirRotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y-90,
                transform.eulerAngles.z);
            StartCoroutine(attackProcess());
        }
        else if (h == 1)
        {
            attackDir = new Vector3(transform.position.x + 0.5f, transform.position.y,
                transform.position.z);
            attackDirRotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y+90,
                transform.eulerAngles.z);
            StartCoroutine(attackProcess());
        }
    }

    IEnumerator attackProcess()
    {
        SEPlayer.stopSE();
        Debug.Log("Attack");
        // Clearing Active prevents re-arming until GetTopSurface grants the ability again.
        Active = false;
        trigger.inUse = true;

        SEPlayer.playSE(Player_AudioWorkNameData.SE_PlayerAttack_01);
        AttackObjTransform.transform.position = attackDir;
        AttackObjTransform.transform.rotation = attackDirRotation;
        AttackEffectObj.SetActive(true);
        AttackObj.SetActive(true);
        attackDir = Vector3.zero;
        // Starting the coroutine by name on TurnManager's own component makes it run there and not
        // on this object.
        turnManagerScript.StartCoroutine("TurnProcess");
        yield return new WaitForSeconds(0.6f);
        AttackEffectObj.SetActive(false);
        AttackObj.SetActive(false);
        // This has to be cleared before EndAbility(coolTime), which returns immediately while
        // inUse is true.
        trigger.inUse = false;
        //攻撃終了 周辺オブジェクト検知停止
        trigger.EndAbility(coolTime);
        GetComponent<GetSurroundObj>().SetSearchRange();
        AttackON = false;

        rotate.rotateEndProcess();
    }
}
