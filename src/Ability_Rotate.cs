/*
 * Implements a rotate ability that spins the object 90 degrees in place. A press of "Ability",
 * while Active and input control are on, arms it; a second press disarms it. While armed, the
 * first direction read at exactly ±1 picks an axis, starts RotateProcess and the TurnManager's
 * TurnProcess, and disarms. RotateProcess lifts the object one unit, spins it frame by frame and
 * drops it back. On landing it applies coolTime, reopens turn input and calls
 * CubeRotate_fix.rotateEndProcess. Active is cleared when a rotation starts and is not set back in
 * this class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Ability_Rotate : MonoBehaviour
{
    public bool Active;

    [SerializeField]
    private float RotateTime = 0.5f;

    /// <summary>
    /// True while armed; Update calls Rotate every frame while it and Active are set.
    /// </summary>
    private bool RotateON = false;

    private CubeRotate_fix cubeRotate;

    private GameObject turnManager_obj;
    private TurnManager turnManager;

    private AbilityTrigger trigger;

    public Material mat;

    private Vector3 RotateAxis;

    /// <summary>
    /// Degrees per frame, not per second, so a spin at 5 takes about 18 frames.
    /// </summary>
    [SerializeField]
    private float rotateSpeed = 5.0f;

    private Player_InputAxis pInput;

    private Player_SEPlayer SEPlayer;

    //能力を使い終わったときのクールタイム
    public int coolTime = 1;

    // Start is called before the first frame update
    void Start()
    {
        cubeRotate = GetComponent<CubeRotate_fix>();

        turnManager_obj = GameObject.Find("TurnManager");
        turnManager = turnManager_obj.GetComponent<TurnManager>();

        trigger = GetComponent<AbilityTrigger>();

        RotateAxis = Vector3.zero;

        pInput = GetComponent<Player_InputAxis>();

        SEPlayer = GetComponent<Player_SEPlayer>();
    }

    // Update is called once per frame
    void Update()
    {
        //能力の効果
        if (Active && RotateON)
        {
            // Runs before the button check, so the press that arms the ability can start a
            // rotation only on a later frame.
            Rotate();
        }

        if (Input.GetButtonDown("Ability") && Active && pInput.control)
        {
            if (!RotateON)
            {
                RotateON = true;
                // Arming narrows the GetSurroundObj search to (0, 0, 0, true); every path that
                // disarms restores the default range with the no-argument call.
                GetComponent<GetSurroundObj>().SetSearchRange(0, 0, 0, true);
                trigger.ReadyAbilityON(mat);
            }
            else
            {
                RotateON = false;
                GetComponent<GetSurroundObj>().SetSearchRange();
                trigger.EndAbility();
            }
        }
    }

    public void Rotate()
    {
        if (!RotateON)//能力が効いていなかったらreturn
        {
            return;
        }
        //Rotate側で移動の方向を計算する必要がない
        float h = pInput.h;
        float v = pInput.v;

        // Vertical input is tested first, so a diagonal rotates around the X axis; inputs between
        // -1 and 1 start nothing and leave the ability armed.
        if (v == 1)
        {
            trigger.inUse = true;
            RotateAxis = Vector3.right;
            StartCoroutine(RotateProcess());

            RotateON = false;
            turnManager.StartCoroutine("TurnProcess");
            GetComponent<GetSurroundObj>().SetSearchRange();
        }
        else if (v == -1)
        {
            trigger.inUse = true;
            RotateAxis = -Vector3.right;
            StartCoroutine(RotateProcess());

            RotateON = false;
            turnManager.StartCoroutine("TurnProcess");
            GetComponent<GetSurroundObj>().SetSearchRange();
        }
        else if (h == -1)
        {
            trigger.inUse = true;
            RotateAxis = Vector3.forward;
            StartCoroutine(RotateProcess());

            RotateON = false;
            turnManager.StartCoroutine("TurnProcess");
            GetComponent<GetSurroundObj>().SetSearchRange();
        }
        else if (h == 1)
        {
            trigger.inUse = true;
            RotateAxis = -Vector3.forward;
            StartCoroutine(RotateProcess());

            RotateON = false;
            turnManager.StartCoroutine("TurnProcess");
            GetComponent<GetSurroundObj>().SetSearchRange();
        }
    }

    IEnumerator RotateProcess()
    {
        Active = false;

        turnManager.InTurn = true;//ターンの受付を止める

        SEPlayer.stopSE();
        SEPlayer.playSE(Player_AudioWorkNameData.SE_Rotate_01);

        Vector3 UpDir = new Vector3(0, 1, 0);
        Vector3 dPos = this.transform.position;
        this.transform.DOMove(this.transform.position + UpDir, 0.3f).SetEase(Ease.OutCirc);
        float sumAngle = 0.0f;
        float rotateAngle = rotateSpeed;
        // At 5 the sum reaches exactly 90 after 18 frames; because the test is <=, a 19th pass
        // overshoots to 95 and trims its step to 0. At 7 the 13th pass reaches 91 and turns only
        // 6.
        while (sumAngle <= 90.0f)
        {
            sumAngle += rotateAngle;
            if (sumAngle > 90.0f)
            {
                rotateAngle -= (sumAngle - 90.0f);
            }
            this.transform.RotateAround(this.transform.position, RotateAxis, rotateAngle);
            yield return null;
        }
        //回転が終わったらプレイヤーを下げる
        this.transform.DOMove(dPos, 0.3f).SetEase(Ease.OutBounce).OnComplete(()=> 
        {
            // Runs only after the drop to dPos finishes, so the object stays in use and turn input
            // stays closed through lift, spin and landing.
            trigger.inUse = false;
            //クールタイムを設定
            trigger.EndAbility(coolTime);

            turnManager.InTurn = false;//ターンの受付再開

            cubeRotate.rotateEndProcess();
        }
        );
    }
}
