/*
 * Keeps the cube player aligned with the level by raycasting from its center. Every frame it
 * records which of five directions touch a Floor or Wall, passes that list to CubeRotate_fix, and
 * rounds the position to whole numbers when idle. CheckFloorBelow, run after a move, applies floor
 * effects, chains one-unit ice slides through SlipCube, or starts a physics fall when nothing is
 * below. OnTriggerEnter ends a fall. TurnManager.InTurn and pInput.control are shared with the
 * climb and rotate scripts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MovementSupport : MonoBehaviour
{
    private Vector3 contactDir;

    private CubeRotate_fix rotate;
    private Player_Climb climb;
    private Player_InputAxis pInput;
    private AbilityTrigger trigger;
    private Player_SEPlayer SEplayer;
    private Ability_Dash dash;
    private Rigidbody rb;

    [SerializeField] private float rayDis;

    private bool onGround;
    private bool inFall;
    public bool downHit;
    public bool inSlip;

    private TurnManager TM;

    private CriWare.CriAtomExPlayback fall, slip;

    /// <summary>
    /// Down is not in this set; the floor below is handled by CheckFloorBelow and the fall checks
    /// instead.
    /// </summary>
    private List<Vector3> dirToCheck = new List<Vector3> { Vector3.up, Vector3.right, Vector3.left, Vector3.forward, -Vector3.forward };

    [SerializeField] private List<Vector3> contactDirs = new List<Vector3> { };

    /// <summary>
    /// Subset of contactDirs whose hit is a Floor without Floor_IceObstacle; Player_Climb reads it
    /// to find ledges to climb.
    /// </summary>
    public List<Vector3> floorContactDirs = new List<Vector3> { };

    private void Start() {
        this.rotate = this.GetComponent<CubeRotate_fix>();
        this.pInput = this.GetComponent<Player_InputAxis>();
        this.climb = this.GetComponent<Player_Climb>();
        this.rb = this.GetComponent<Rigidbody>();
        this.trigger = this.GetComponent<AbilityTrigger>();
        this.SEplayer = this.GetComponent<Player_SEPlayer>();
        this.dash = this.GetComponent<Ability_Dash>();

        // Ray length equals the cube's height, so for a unit cube a ray from the center reaches
        // half a unit past its face.
        this.rayDis = this.transform.localScale.y;

        TM = GameObject.Find("TurnManager").GetComponent<TurnManager>();

    }

    private void Update() {
        this.WallDetection();
        // During a fall downHit tracks any collider within rayDis below, whatever its tag;
        // OnTriggerEnter needs it true to count a landing.
        if (inFall) {
            if (Physics.Raycast(transform.position, -Vector3.up, rayDis)) {
                downHit = true;
            } else {
                downHit = false;
            }
        }
        if(TM.InTurn || rotate.getIsRotate()) {
            return;
        }
        this.CorrectPos();
    }

    public bool CheckFloorBelow() {
        Debug.DrawRay(transform.position, -Vector3.up * rayDis, Color.black);
        if (Physics.Raycast(transform.position, -Vector3.up, out RaycastHit hit, rayDis)) {
            // A hit on a collider not tagged Floor returns false without touching downHit or
            // starting a fall.
            if (hit.collider.gameObject.CompareTag("Floor")) {

                Debug.DrawRay(transform.position, -Vector3.up * rayDis, Color.red);
                
                downHit = true;

                //ここに氷処理
                if (hit.collider.gameObject.TryGetComponent(out Floor_Crack crackfloor) && !dash.getIsDash())
                {
                    crackfloor.AddStepNum();
                }
                // WallDetection is rerun so the slide test sees current walls; if the way ahead
                // along the last roll direction is open the cube slips one unit, otherwise the
                // slide ends and control comes back.
                if(hit.collider.gameObject.TryGetComponent(out Floor_Ice ice)) {
                    ice.OnTouch();
                    Vector3 dir = rotate.getRotateDir();
                    WallDetection();
                    if(!contactDirs.Contains(dir)) {
                        StartCoroutine(SlipCube(dir));
                    } else {
                        pInput.control = true;
                        TM.InTurn = false;
                        inSlip = false;
                        climb.UpdateCanClimbDirs();
                        SEplayer.stopSE_Fade(slip, 500);
                    }
                } else {
                    // Reaching a non-ice floor ends any slide in progress: the turn lock is
                    // released, climb markers are rebuilt and the slip sound fades out.
                    pInput.control = true;
                    TM.InTurn = false;
                    inSlip = false;
                    climb.UpdateCanClimbDirs();
                    SEplayer.stopSE_Fade(slip, 500);
                }

                
                if(hit.collider.gameObject.TryGetComponent(out beta_Goal goal)) {
                    Debug.Log("Goal検知");
                    pInput.control = false;
                    goal.Goal();
                }
                return true;
            }
            else
            {
                return false;
            }

        }
        else
        {
            downHit = false;

            // Keeps a repeated CheckFloorBelow during a fall from restarting the fall and
            // replaying its sound.
            if (!inFall)
            {
                StartCoroutine(Fall());
            }

            return false;
        }

    }

    /// <summary>
    /// Finishes on its first step, so StartCoroutine applies all of it at once: the Rigidbody
    /// becomes dynamic with gravity and input stays locked until OnTriggerEnter sees a landing.
    /// </summary>
    private IEnumerator Fall()
    {
        Debug.Log("Fall");

        inFall = true;

        onGround = false;
        this.rb.isKinematic = false;
        this.rb.useGravity = true;
        pInput.control = false;
        fall = SEplayer.playSE(4);

        yield break;

    }

    private void OnTriggerEnter(Collider other) {
       // A landing needs an active fall, something detected under the cube, and an other collider
       // without Collider_Fall, so touching a Collider_Fall does not end the fall.
       if(inFall && downHit && !other.TryGetComponent(out Collider_Fall col)) {
            this.onGround = true;
            this.rb.isKinematic = true;
            this.rb.useGravity = false;
            pInput.control = true;
            inFall = false;
            SEplayer.stopSE_Fade(fall, 250);
            SEplayer.playSE(23);
            this.GetComponent<CubeRotate_fix>().rotateEndProcess();
        }
    }

    /// <summary>
    /// One slide step: the tween moves one unit along dir in 0.2 s, and its completion calls
    /// CheckFloorBelow, which starts the next step while the floor is still ice and the way is
    /// open. Example: sliding right, x rises by 1 per step until a wall on the right or a non-ice
    /// floor stops it.
    /// </summary>
    private IEnumerator SlipCube(Vector3 dir) {
        if(dir == Vector3.zero) {
            yield break;
        }
        // The slip sound starts only on the first step of a chain, since inSlip stays true between
        // steps.
        if (!inSlip) slip = SEplayer.playSE(28);
        TM.InTurn = true;
        inSlip = true;
        pInput.control = false;
        climb.InitCanClimbDirs();
        Debug.Log("slipCube");
        this.transform.DOMove(this.transform.position + dir, 0.2f).SetEase(Ease.Linear).OnComplete(() => { CheckFloorBelow(); });
        yield break;
    }

    public void WallDetection() {
        foreach(Vector3 dir in this.dirToCheck) {
            Debug.DrawRay(transform.position, dir * rayDis, Color.white);
            if (Physics.Raycast(new Ray(transform.position, dir), out RaycastHit hit, rayDis))
            {
                if (hit.collider.CompareTag("Floor") || hit.collider.CompareTag("Wall"))
                {
                    if (!this.contactDirs.Contains(dir))
                    {
                        this.contactDirs.Add(dir);
                    }
                    //IceObstacleのとき、floorContactDirsに入れないように
                    if (hit.collider.CompareTag("Floor") && !hit.collider.gameObject.TryGetComponent(out Floor_IceObstacle ice))
                    {
                        if (!floorContactDirs.Contains(dir)) floorContactDirs.Add(dir);
                    } 
                    else
                    {
                        floorContactDirs.Remove(dir);
                    }
                    Debug.DrawRay(transform.position, dir * rayDis, Color.red);
                }
                else
                {
                    // Any other tag clears the direction from both lists, since the inner test is
                    // always true here.
                    this.contactDirs.Remove(dir);
                    if (!hit.collider.CompareTag("Floor"))
                    {
                        floorContactDirs.Remove(dir);
                    }
                }
            }
            else
            {
                this.contactDirs.Remove(dir);
                floorContactDirs.Remove(dir);
            }
        }
        this.rotate.SetMoveCon(this.contactDirs);

    }

    /// <summary>
    /// 停止時に各軸座標を整数値に補正する
    /// </summary>
    private void CorrectPos()
    {
        if(rotate.getIsRotate() || inFall || TM.InTurn) {
            return;
        }
        // C# % keeps the dividend's sign, e.g. -3.0001 % 1 is -0.0001, hence the Abs checks.
        // Example: (2.9999, 1, -3.0001) rounds to (3, 1, -3).
        float posX = this.transform.position.x % 1;
        float posZ = this.transform.position.z % 1;
        float posY = this.transform.position.y % 1;
        if (Mathf.Abs(posX) > 0 || Mathf.Abs(posY) > 0 || Mathf.Abs(posZ) > 0)
        {
            Vector3 newPos = new Vector3(Mathf.Round(this.transform.position.x), Mathf.Round(this.transform.position.y), Mathf.Round(this.transform.position.z));
            this.transform.position = newPos;
        }
    }

    public List<Vector3> GetContactDirs() { return this.contactDirs; }
}
