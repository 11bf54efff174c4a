/*
 * Rolls the cube one cell per input by turning it 90 degrees about a bottom edge. Update ignores
 * input while a roll or a TurnManager turn is running. Otherwise it sets a destination, pivot and
 * axis for each allowed direction and plays an error for each blocked one. It then cancels the
 * move if an enemy is near the destination, and starts MoveCube only if a pivot was set. MoveCube
 * keeps turn input closed during the roll and then calls rotateEndProcess to refresh floor, walls,
 * climb directions and surroundings; the ability components call it too. SetMoveCon sets which
 * directions are blocked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CubeRotate_fix : MonoBehaviour
{
    private Vector3 rotatePoint = Vector3.zero;
    private Vector3 rotateAxis = Vector3.zero;
    private float cubeAngle;

    public Vector3 rotateDest = Vector3.zero;//これから移動する場所。敵とかそういうものがあったら移動拒否で使う予定。

    private Vector3 rotateDir = Vector3.zero; //スライド・回転する方向

    //Stayで敵を認識していられる間はfalse=>そのときだけ回転中止
    [SerializeField]
    private bool CanMove = true;//キューブが動いてもいいかどうか
    public bool CanMove_public = true;//移動の入力を受け付けるかどうか

    private float cubeSizeHalf;

    /// <summary>
    /// Set when a roll starts; Update clears it once RotateTime reaches rotateInterval, and
    /// getIsRotate exposes it.
    /// </summary>
    private bool isRotate = false;
    private float RotateTime = 0f;
    public float rotateInterval = 0.35f; //回転のクールタイム

    //向く方向によって移動可能を切り替え
    public bool right = true;
    public bool left = true;
    public bool forward = true;
    public bool back = true;

    //3D壁面突破のおまけ
    public List<Vector3> conDirs = new List<Vector3>();

    //壁衝突で押し戻し
    public Vector3 latestPos = Vector3.zero;

    public GameObject[] enemys;

    private GameObject turnManager;
    private TurnManager turnManagerScript;

    private Player_Climb climb;

    private Player_SEPlayer SEPlayer;

    private Player_InputAxis pInput;

    private AbilityTrigger trigger;

    /// <summary>
    /// This list is not read.
    /// </summary>
    private List<Vector3> moveDir = new List<Vector3>() { Vector3.up, Vector3.right, Vector3.left, Vector3.forward, -Vector3.forward };

    // Start is called before the first frame update
    void Start()
    {
        SEPlayer = GetComponent<Player_SEPlayer>();

        cubeSizeHalf = transform.localScale.x / 2;

        enemys = GameObject.FindGameObjectsWithTag("Enemy");
        turnManager = GameObject.Find("TurnManager");
        turnManagerScript = turnManager.GetComponent<TurnManager>();

        pInput = GetComponent<Player_InputAxis>();

        climb = GetComponent<Player_Climb>();

        trigger = GetComponent<AbilityTrigger>();
    }

    // Update is called once per frame
    void Update()
    {
        // RotateTime is reset to 0 when a direction is chosen and keeps counting here, so isRotate
        // clears 0.35 s (by default) after the last input; a running turn still blocks input.
        if (isRotate || turnManagerScript.InTurn)//isRotateがtrueだったらRotateTime増やして、タイムが経過したらfalseに戻しておく
        {
            RotateTime += Time.deltaTime;
            if (RotateTime >= rotateInterval)
            {
                isRotate = false;
            }
            return;
        }
        if (!CanMove_public)
        {
            return;
        }

        //現在向いている方向に従って、移動する方向を変更
        float h = pInput.h;
        float v = pInput.v;

        // The four checks are not exclusive: each allowed direction overwrites target, pivot and
        // axis, so with several inputs the last one wins in the order right, left, forward, back.
        if (h == 1 && right)//キーが押されて、さらにその向きに回転できるなら回転する
        {
            rotateDir = Vector3.right;
            //回転点の移動
            rotateDest = transform.position + new Vector3(1, 0, 0);
            // A unit cube at (2, 0.5, 3) pivots on its right bottom edge at (2.5, 0, 3), with
            // rotateDest (3, 0.5, 3).
            rotatePoint = transform.position + new Vector3(cubeSizeHalf, -cubeSizeHalf, 0);
            //回転させる向き
            rotateAxis = new Vector3(0, 0, -1);
            RotateTime = 0f;

        }
        //回転をブロックされた時の挙動
        else if (h == 1)
        {
            SEPlayer.playError();
        }
        if (h == -1 && left)
        {
            rotateDir = -Vector3.right;
            rotateDest = transform.position + new Vector3(-1, 0, 0);
            rotatePoint = transform.position + new Vector3(-cubeSizeHalf, -cubeSizeHalf, 0);
            rotateAxis = new Vector3(0, 0, 1);
            RotateTime = 0f;
        }
        else if (h == -1)
        {
            SEPlayer.playError();
        }
        if (v == 1 && forward)
        {
            rotateDir = Vector3.forward;
            rotateDest = transform.position + new Vector3(0, 0, 1);
            rotatePoint = transform.position + new Vector3(0, -cubeSizeHalf, cubeSizeHalf);
            rotateAxis = new Vector3(1, 0, 0);
            RotateTime = 0f;
        }
        else if (v == 1)
        {
            SEPlayer.playError();
        }
        if (v == -1 && back)
        {
            rotateDir = -Vector3.forward;
            rotateDest = transform.position + new Vector3(0, 0, -1);
            rotatePoint = transform.position + new Vector3(0, -cubeSizeHalf, -cubeSizeHalf);
            Debug.Log("-1,transform.pos" + transform.position);
            rotateAxis = new Vector3(-1, 0, 0);
            RotateTime = 0f;
        }
        else if (v == -1)
        {
            SEPlayer.playError();
        }

        //近くに敵がいたら移動制限
        CanMove = true;
        foreach (GameObject enemy in enemys)
        {
            //敵を消した時でもエラーを出さないようにnullチェック
            if (enemy == null)
            {
                continue;
            }
            // Any enemy within 0.55 of the target cell blocks the roll.
            if (Vector3.Distance(rotateDest, enemy.transform.position) <= 0.55f)
            {
                // Zeroing the pivot already stops the start check below; the loop goes on so every
                // enemy still gets the push-back test.
                rotateAxis = Vector3.zero;
                rotatePoint = Vector3.zero;
                CanMove = false;
            }

            //近すぎたら押し戻し
            if (Vector3.Distance(transform.position, enemy.transform.position) <= 0.2f)
            {
                // An enemy within 0.2 of the cube's own cell snaps the cube back to where the last
                // roll started.
                transform.position = latestPos;
            }
        }

        // A zero pivot marks that no move was chosen, so nothing starts on frames without
        // directional input.
        if (rotatePoint != Vector3.zero && CanMove && CanMove_public)
        {
            StartCoroutine(MoveCube());
        }
    }
    IEnumerator MoveCube()
    {
        // Recorded before the early exit, so it is the cell the latest roll started from; Update
        // snaps back to it when an enemy comes within 0.2.
        latestPos = this.transform.position;
        //CanMove=falseのときに回転再開しないよう
        if (!CanMove_public)
        {
            yield break;
        }

        SEPlayer.playSE_Bark();

        turnManagerScript.StartCoroutine("TurnProcess");

        isRotate = true;

        turnManagerScript.InTurn = true;//キューブの移動が終わるまで次のターンを受け付けないようにする

        trigger.InitAbility();

        float sumAngle = 0.0f;
        while (sumAngle < 90.0f)
        {
            // At 500 degrees per second and 60 fps, each step is about 8.33; the 11th would reach
            // 91.67 and is trimmed to 6.67, so the total is exactly 90.
            cubeAngle = 500 * Time.deltaTime;
            sumAngle += cubeAngle;
            if (sumAngle > 90.0f)
            {
                cubeAngle -= sumAngle - 90.0f;
                Debug.Log("cube : " + cubeAngle);
            }
            transform.RotateAround(rotatePoint, rotateAxis, cubeAngle);
            yield return null;
        }
        if (RotateTime >= rotateInterval)
        {
            isRotate = false;

            rotatePoint = Vector3.zero;
            rotateAxis = Vector3.zero;
        }

        rotatePoint = Vector3.zero;
        rotateAxis = Vector3.zero;

        turnManagerScript.InTurn = false;//ターンの受付再開

        rotateEndProcess();
    }
    //キューブが移動し終えたら呼び出される処理
    public void rotateEndProcess()
    {
        // The order is floor check, wall detection and climb directions; the search range is then
        // reset before surrounding objects are searched and the top surface is read.
        GetComponent<MovementSupport>().CheckFloorBelow();

        GetComponent<MovementSupport>().WallDetection();

        climb.UpdateCanClimbDirs();

        GetComponent<GetSurroundObj>().SetSearchRange();

        GetComponent<GetSurroundObj>().SearchObj();

        trigger.GetTopSurface();

    }

    /// <summary>
    /// dirList holds blocked directions: each flag is false only if its vector is listed, so [left,
    /// up] blocks left and allows the other three, while up is kept only in conDirs. The list
    /// itself is stored, not copied.
    /// </summary>
    public void SetMoveCon(List<Vector3> dirList)
    {
        conDirs = dirList;

        if (dirList.Contains(Vector3.left))
        {
            left = false;
        }
        else
        {
            left = true;
        }

        if (dirList.Contains(Vector3.right))
        {
            right = false;
        }
        else
        {
            right = true;
        }

        if (dirList.Contains(Vector3.forward))
        {
            forward = false;
        }
        else
        {
            forward = true;
        }

        if (dirList.Contains(-Vector3.forward))
        {
            back = false;
        }
        else
        {
            back = true;
        }
    }

    public bool getIsRotate()
    {
        return isRotate;
    }

    /// <summary>
    /// Keeps the last roll direction after the roll ends; only a new roll or SetRotateDir changes
    /// it.
    /// </summary>
    public Vector3 getRotateDir()
    {
        return rotateDir;
    }

    public void SetRotateDir(Vector3 dir)
    {
        rotateDir = dir;
    }
}
