/*
 * Offers and performs climbing onto a ledge one unit up. UpdateCanClimbDirs turns
 * MovementSupport's floor-contact directions into climbable ones when the space above is free,
 * places a marker on each ledge and shows a WASD prompt. Update watches for a matching key, and
 * JumpClimbProcess plays the jump animation, tips the cube 90° over the ledge edge and tweens it
 * to the cell above. During a climb isClimb, TurnManager.InTurn, CanMove_public and allAbility
 * lock other actions; the final tween releases them, starts TurnManager's TurnProcess and rebuilds
 * the markers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Player_Climb : MonoBehaviour
{
    [SerializeField] private List<Vector3> canClimbDirs;
    private Vector3 climbDir;
    private Vector3 climbPos;
    public bool Active;
    private bool isClimb;

    private Vector3 RotatePoint;
    private Vector3 RotateAxis;
    private float cubeSizeHalf;
    private float ClimbRot;
    public GameObject climbRangeObj_Prefab;
    private List<GameObject> climbRangeObjList;
    public GameObject footF;
    private Player_AnimManager AM;
    private CubeRotate_fix cubeRotate;
    private ControlGuideUI wasdUI;
    private Player_SEPlayer SEPlayer;

    private MovementSupport MS;

    private GameObject turnManager_obj;
    private TurnManager turnManager;

    private AbilityTrigger ATrigger;

    public Text GuideText;

    // Start is called before the first frame update
    private void Start()
    {
        Active = true;
        turnManager_obj = GameObject.Find("TurnManager");
        turnManager = turnManager_obj.GetComponent<TurnManager>();
        cubeRotate = this.GetComponent<CubeRotate_fix>();
        wasdUI = this.GetComponent<ControlGuideUI>();
        SEPlayer = this.GetComponent<Player_SEPlayer>();
        AM = this.GetComponent<Player_AnimManager>();
        this.GuideText.gameObject.SetActive(false);
        this.MS = this.GetComponent<MovementSupport>();
        ATrigger = this.GetComponent<AbilityTrigger>();

        this.climbRangeObjList = new List<GameObject>();
        this.canClimbDirs = new List<Vector3>();

        // Half the cube's X scale puts the pivot on a top edge; for a unit cube it is 0.5.
        this.cubeSizeHalf = this.transform.localScale.x / 2.0f;
        // A half turn about the top edge, used by RotateClimbProcess.
        this.ClimbRot = 180;
        this.UpdateCanClimbDirs();
    }

    // Update is called once per frame
    private void Update()
    {
        if (Active)
        {
            this.JumpClimb();

        }
    }

    public void UpdateCanClimbDirs()
    {
        InitCanClimbDirs();//全て初期化してから登れる方向をチェック
        //立っていなければ、はしごの影を表示しない
        if (Mathf.Round(-this.transform.up.y) != Mathf.Round(-Vector3.up.y)) 
        {
            return;
        }
        //地上にいて、abilityが使われていないとき、階段が出る
        if (!MS.downHit || ATrigger.abilityReady || MS.inSlip)
        {
            return;
        }
        else
        {
            foreach (var dir in MS.floorContactDirs)
            {
                // A direction qualifies only if a 1-unit ray from one unit above is unobstructed,
                // meaning the cell on top of the neighbouring floor is empty.
                Vector3 plusHeightPos = this.transform.position + new Vector3(0,1,0);
                if (!Physics.Raycast(new Ray(plusHeightPos, dir), out RaycastHit hit_UpForward, 1.0f))
                {
                    canClimbDirs.Add(dir);
                }
            }
            foreach (var dir in canClimbDirs)
            {
                // Markers are parented to the hit ledge object and tracked in climbRangeObjList so
                // InitCanClimbDirs can destroy them.
                if (Physics.Raycast(new Ray(this.transform.position, dir), out RaycastHit hit, 1.0f))
                {
                    GameObject climbRangeObj = Instantiate(climbRangeObj_Prefab, hit.collider.gameObject.transform);

                    climbRangeObjList.Add(climbRangeObj);
                }
            }
        }
        
        if(climbRangeObjList.Count > 0) {
            SetGuideText();
            this.GuideText.gameObject.SetActive(true);
            AM.Anim_SetCanClimb(true);
            return;
        }

        this.GuideText.gameObject.SetActive(false);
        AM.Anim_SetCanClimb(false);
    }

    /// <summary>
    /// Resets to the no-climb state; called before each rebuild and by MovementSupport when a slide
    /// starts.
    /// </summary>
    public void InitCanClimbDirs() {
        if (climbRangeObjList.Count > 0)
        {
            foreach (var climbRangeObj in climbRangeObjList)
            {
                Destroy(climbRangeObj);
            }
        }
        canClimbDirs = new List<Vector3>();
        climbRangeObjList = new List<GameObject>();
        this.GuideText.gameObject.SetActive(false);
        AM.Anim_SetCanClimb(false);
        this.wasdUI.InitHeight();
    }

    /// <summary>
    /// Letters are always in W, S, A, D order; e.g. forward and right climbable gives "W, D"
    /// followed by the fixed suffix.
    /// </summary>
    private void SetGuideText() {
        var stringList = new List<string>();
        if (canClimbDirs.Contains(Vector3.forward)) {
            stringList.Add("W");
        }
        if (canClimbDirs.Contains(-Vector3.forward)) {
            stringList.Add("S");
        }
        if(canClimbDirs.Contains(-Vector3.right)) {
            stringList.Add("A");
        }
        if(canClimbDirs.Contains(Vector3.right)) {
            stringList.Add("D");
        }
        string text = string.Join(", ", stringList.ToArray());
        text += "で登る";
        this.GuideText.text = text;
        this.wasdUI.SetUIHeight(0.5f);
    }

    /// <summary>
    /// Same key handling as JumpClimb but starts the 180° RotateClimbProcess instead; for W the
    /// pivot is the top front edge and the axis is world right.
    /// </summary>
    private void RotateClimb()
    {
        if (isClimb || !canClimbDirs.Any()) { return; }

        if (Input.GetKeyDown(KeyCode.W) && canClimbDirs.Contains(Vector3.forward))
        {
            RotatePoint = this.transform.position + new Vector3(0f, cubeSizeHalf, cubeSizeHalf);
            RotateAxis = Vector3.right;
            StartCoroutine(RotateClimbProcess());
        }
        else if (Input.GetKeyDown(KeyCode.S) && canClimbDirs.Contains(-Vector3.forward))
        {
            RotatePoint = this.transform.position + new Vector3(0f, cubeSizeHalf, -cubeSizeHalf);
            RotateAxis = -Vector3.right;
            StartCoroutine(RotateClimbProcess());
        }

        else if (Input.GetKeyDown(KeyCode.A) && canClimbDirs.Contains(-Vector3.right))
        {
            RotatePoint = this.transform.position + new Vector3(-cubeSizeHalf, cubeSizeHalf, 0f);
            RotateAxis = Vector3.forward;
            StartCoroutine(RotateClimbProcess());
        }
        else if (Input.GetKeyDown(KeyCode.D) && canClimbDirs.Contains(Vector3.right))
        {
            RotatePoint = this.transform.position + new Vector3(cubeSizeHalf, cubeSizeHalf, 0f);
            RotateAxis = -Vector3.forward;
            StartCoroutine(RotateClimbProcess());
        }
    }

    private void JumpClimb() {
        // Of several keys in one frame, only the first that applies starts a climb.
        if (isClimb || !canClimbDirs.Any()) { return; }

        // climbPos is the target cell one up and one across; e.g. from (2,0,5) pressing W targets
        // (2,1,6).
        if (Input.GetKeyDown(KeyCode.W) && canClimbDirs.Contains(Vector3.forward))
        {
            RotatePoint = this.transform.position + new Vector3(0f, cubeSizeHalf, cubeSizeHalf);
            RotateAxis = Vector3.right;
            climbPos = this.transform.position + new Vector3(0,1,1);
            StartCoroutine(JumpClimbProcess());
        }
        else if (Input.GetKeyDown(KeyCode.S) && canClimbDirs.Contains(-Vector3.forward))
        {
            RotatePoint = this.transform.position + new Vector3(0f, cubeSizeHalf, -cubeSizeHalf);
            RotateAxis = -Vector3.right;
            climbPos = this.transform.position + new Vector3(0, 1, -1);
            StartCoroutine(JumpClimbProcess());
        }

        else if (Input.GetKeyDown(KeyCode.A) && canClimbDirs.Contains(-Vector3.right))
        {
            RotatePoint = this.transform.position + new Vector3(-cubeSizeHalf, cubeSizeHalf, 0f);
            RotateAxis = Vector3.forward;
            climbPos = this.transform.position + new Vector3(-1, 1, 0);
            StartCoroutine(JumpClimbProcess());
        }
        else if (Input.GetKeyDown(KeyCode.D) && canClimbDirs.Contains(Vector3.right))
        {
            RotatePoint = this.transform.position + new Vector3(cubeSizeHalf, cubeSizeHalf, 0f);
            RotateAxis = -Vector3.forward;
            climbPos = this.transform.position + new Vector3(1, 1, 0);
            StartCoroutine(JumpClimbProcess());
        }
    }

    IEnumerator RotateClimbProcess()
    {
        // While the cube is still rolling the climb is dropped, and since isClimb is not yet set
        // the key must be pressed again.
        if(cubeRotate.getIsRotate()) {
            yield break;
        }

        //多重入力対策
        isClimb = true;
        cubeRotate.CanMove_public = false;
        this.GetComponent<AbilityTrigger>().allAbility = false;
        turnManager.InTurn = true;
        float sumAngle = 0;
        // At 700°/s and a 0.016 s frame each step is 11.2°; after 16 steps the sum is 179.2°, so
        // the 17th is cut to 0.8° to land exactly on 180°.
        while (sumAngle < ClimbRot)
        {
            float rotClimbSpeed = 700.0f;

            float delta_rotSum = rotClimbSpeed * Time.deltaTime;
            sumAngle += delta_rotSum;

            if (sumAngle > ClimbRot)
            {
                delta_rotSum -= sumAngle - ClimbRot;
            }
            this.transform.RotateAround(RotatePoint, RotateAxis, delta_rotSum);
            Debug.Log(RotatePoint);
            yield return null;
        }
        Debug.Log("RotateClimb終了");
        turnManager.InTurn = false;
        isClimb= false;
        cubeRotate.CanMove_public = true;
        //TurnでActive切替
        turnManager.StartCoroutine("TurnProcess");
        this.GetComponent<AbilityTrigger>().allAbility = true;
        this.UpdateCanClimbDirs();//次どうするか
    }

    IEnumerator JumpClimbProcess()
    {
        if (cubeRotate.getIsRotate()) {
            yield break;
        }
        bool jumped = false;

        //多重入力対策
        isClimb = true;
        cubeRotate.CanMove_public = false;
        this.GetComponent<AbilityTrigger>().allAbility = false;
        turnManager.InTurn = true;

        AM.play_Jump();
        // Waits for the jump animation's Jump_OnComplete event, which also clears the animator's
        // CanClimb flag.
        yield return new WaitUntil(() => !AM.isPreJump);
        SEPlayer.playSE(2);

        // The 1-unit rise runs alongside the rotation below.
        this.transform.DOMove(this.transform.position + new Vector3(0, 1, 0), 0.15f)
            .OnComplete(() => {jumped = true;});

        float climbRot = 90;
        float sumAngle = 0;
        while (sumAngle < climbRot)
        {
            float climb_rotSpeed = 550;
            float sakiburi = 0.3f;

            float delta_rotSum = climb_rotSpeed * Time.deltaTime;
            // Each frame's step is reduced by a fixed 0.3°. Example at 60 fps: 550 × 0.0167 ≈
            // 9.17, minus 0.3 is 8.87°, so 11 frames, the last trimmed to 1.3° to reach exactly
            // 90°.
            delta_rotSum -= sakiburi;
            sumAngle += delta_rotSum;

            if (sumAngle > climbRot)
            {
                delta_rotSum -= sumAngle - climbRot;
            }
            this.transform.RotateAround(RotatePoint, RotateAxis, delta_rotSum);
            yield return null;
        }

        // climbPos was fixed at key press, so this tween ends at that cell whatever offset the
        // rise and rotation left.
        this.transform.DOMove(climbPos, 0.18f)
            .OnComplete(() => {
                Debug.Log("JumpClimb終了");
                turnManager.InTurn = false;
                //TurnでActive切替
                turnManager.StartCoroutine("TurnProcess");
                isClimb = false;
                this.GetComponent<AbilityTrigger>().allAbility = true;
                // rotateEndProcess runs before the markers are rebuilt and before movement is
                // re-enabled.
                cubeRotate.rotateEndProcess();
                UpdateCanClimbDirs();//登りきったら　階段を消す
                cubeRotate.CanMove_public = true;
            });
    }

    public bool getIsClimb() { return isClimb; }
}
