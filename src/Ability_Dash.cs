/*
 * Implements a dash that keeps rolling the cube in one direction. An Ability press while Active
 * sets a wide search range one unit below the player, calls ReadyAbilityON and marks the turn as
 * in progress; another press before any movement cancels. While the dash is armed, RotateSequence
 * takes a direction input and starts MoveCube, which tips the cube 90 degrees over its bottom
 * edge. LoopProcess then repeats the roll until the way is blocked, there is no floor below or the
 * cube is slipping. The stop processes a single turn and ends the ability with its cooldown.
 */
using System.Collections;
using CriWare;
using UnityEngine;

    public class Ability_Dash : MonoBehaviour
    {
        private GameObject TurnManager;
        private TurnManager turnManagerScript;
        private CubeRotate_fix cubeRotate_fix;
        private MovementSupport MS;

        private AbilityTrigger trigger;


        public bool Active=false;

        private bool SequenceOn;

        private bool isDash;

        /// <summary>
        /// Distance from the cube's center to the edge it pivots on; it assumes a cube with equal
        /// sides.
        /// </summary>
        private float cubeSizeHalf;

        private float cubeAngle;

        public int coolTime=3;

        public Material mat;

        private Player_InputAxis pInput;

        private Player_SEPlayer SEPlayer;

        CriAtomExPlayback dashSE;

        void Start()
        {
            TurnManager=GameObject.Find("TurnManager");
            turnManagerScript=TurnManager.GetComponent<TurnManager>();
            cubeRotate_fix=GetComponent<CubeRotate_fix>();
            MS = GetComponent<MovementSupport>();
            trigger=GetComponent<AbilityTrigger>();
            cubeSizeHalf = transform.localScale.x /2 ;
            pInput = GetComponent<Player_InputAxis>();
            SEPlayer=GetComponent<Player_SEPlayer>();
        }

        void Update()
        {
           
                if (Input.GetButtonDown("Ability") && Active && !trigger.abilityReady && !isDash&&pInput.control)
                {//Abilityボタン推したらダッシュフラグをONに　ターン経過はこのスクリプトの責任
                    Debug.Log("ダッシュ");
                    SequenceOn = true;
                    Vector3 tmpVec=transform.position;
                    GetComponent<GetSurroundObj>().SetSearchRange(new Vector3(tmpVec.x,tmpVec.y-1,tmpVec.z),20,0,20,true);
                    trigger.ReadyAbilityON(mat);
                    StartCoroutine(DashProcess());
                }
                else if (Input.GetButtonDown("Ability") && Active && trigger.abilityReady&&!trigger.inUse)
                {
                    // The cancel branch only runs before the dash moves, because inUse becomes
                    // true once a direction is chosen.
                    trigger.inUse = false;
                    SequenceOn = false;
                    turnManagerScript.InTurn = false ;
                    GetComponent<GetSurroundObj>().SetSearchRange();
                    trigger.EndAbility();
                }
            
            
            if (SequenceOn)
            {
                // Runs every frame while armed, but RotateSequence returns at once after isDash is
                // set.
                RotateSequence();
            }
        }

        void FixedUpdate()
        {

        }

        IEnumerator DashProcess()
        {
            SequenceOn = true;
            // These flags are set synchronously; the coroutine then ends without waiting.
            turnManagerScript.InTurn = true;
            yield break;
        }

        /// <summary>
        /// A zero rotatePoint means no direction has been chosen yet. The stop branch resets it to
        /// zero.
        /// </summary>
        Vector3 rotatePoint = Vector3.zero;
        Vector3 rotateAxis = Vector3.zero;
        Vector3 plusVector = Vector3.zero;
        Vector3 stopTriggerVector=Vector3.zero;

        void RotateSequence()
        {
            if (isDash)
            {
                return;
            }

            float h = pInput.h;
            float v = pInput.v;

            //右回転
            if (h == 1 && cubeRotate_fix.right)
            {
                // With cubeSizeHalf 0.5, the pivot is 0.5 right of and 0.5 below the center, which
                // is the bottom-right edge. Rotating about -z tips the top toward +x. If several
                // inputs match, the later check wins in the order right, left, forward, back.
                plusVector = new Vector3(cubeSizeHalf, -cubeSizeHalf, 0);
                rotatePoint = this.transform.position + plusVector;
                rotateAxis = new Vector3(0, 0, -1);
                stopTriggerVector=Vector3.right;
                cubeRotate_fix.SetRotateDir(Vector3.right);
            }
            //左回転
            if (h == -1 && cubeRotate_fix.left)
            {
                plusVector = new Vector3(-cubeSizeHalf, -cubeSizeHalf, 0);
                rotatePoint = this.transform.position + plusVector;
                rotateAxis = new Vector3(0, 0, 1);
                stopTriggerVector=Vector3.left;
                cubeRotate_fix.SetRotateDir(-Vector3.right);
            }
            //前回転
            if (v == 1 && cubeRotate_fix.forward)
            {
                plusVector = new Vector3(0, -cubeSizeHalf, cubeSizeHalf);
                rotatePoint = this.transform.position + plusVector;
                rotateAxis = new Vector3(1, 0, 0);
                stopTriggerVector=Vector3.forward;
                cubeRotate_fix.SetRotateDir(Vector3.forward);
            }
            //後ろ回転
            if (v == -1 && cubeRotate_fix.back)
            {
                plusVector = new Vector3(0, -cubeSizeHalf, -cubeSizeHalf);
                rotatePoint = this.transform.position + plusVector;
                rotateAxis = new Vector3(-1, 0, 0);
                stopTriggerVector=-Vector3.forward;
                cubeRotate_fix.SetRotateDir(-Vector3.forward);
            }

            if (rotatePoint == Vector3.zero)
            {
                return;
            }
            SEPlayer.stopSE();
            
            // This asks AbilityTrigger to end the ready state on its next Update.
            GetComponent<AbilityTrigger>().effectOFF=true;
            
            dashSE = SEPlayer.playSE(Player_AudioWorkNameData.SE_Dash_01);

            // inUse blocks both the cancel press and EndAbility until the stop branch clears it.
            trigger.inUse=true;
            StartCoroutine(MoveCube());
        }

        IEnumerator MoveCube()
        {
            isDash = true;
            cubeRotate_fix.CanMove_public=false;
            turnManagerScript.InTurn = true;
            float sumAngle = 0;
            while (sumAngle < 90)
            { 
                // The cube turns 700 degrees per second and the last step is trimmed to land on
                // exactly 90. For example, at a deltaTime of 0.05 the steps are 35, 35 and then
                // 20.
                cubeAngle=700 * Time.deltaTime;
                sumAngle += cubeAngle;
                if(sumAngle >90)
                {
                    cubeAngle-=sumAngle-90;
                }
                this.transform.RotateAround(rotatePoint, rotateAxis, cubeAngle);
                yield return null;
            }
            // Runs before the stop check, which reads cubeRotate_fix.conDirs and the floor state
            // from MS.
            MS.WallDetection();

            // Because && binds tighter than ||, this reads as (the roll direction is in conDirs
            // and isDash) or no floor below or slipping.
            if(cubeRotate_fix.conDirs.Contains(stopTriggerVector) && isDash||(!MS.CheckFloorBelow()||MS.inSlip)  )
            {
                Debug.Log("回転中止"+stopTriggerVector);

                SEPlayer.stopSE(dashSE);
                
                isDash=false;
                rotatePoint=Vector3.zero;
                rotateAxis =Vector3.zero;
                SequenceOn = false;
                Active = false;
                trigger.inUse=false;
                trigger.EndAbility(coolTime);
                turnManagerScript.InTurn = false;
                // TurnProcess starts only here, so a dash over several tiles counts as a single
                // turn.
                turnManagerScript.StartCoroutine("TurnProcess");
                cubeRotate_fix.rotateEndProcess();
                yield break;
            }

            
            StartCoroutine(LoopProcess());
        }

        IEnumerator LoopProcess()
        {
            // isDash is cleared only by the stop branch.
            if (!isDash)
            {
                yield break;
            }

            
            // The pivot is recomputed from the cube's new position. plusVector and rotateAxis are
            // kept, so the dash continues in the same direction.
            rotatePoint = this.transform.position + plusVector;

            StartCoroutine(MoveCube());
        }

     

        /// <summary>
        /// Returns SequenceOn, which stays true from arming until the dash stops or is cancelled,
        /// not only while the cube is rolling.
        /// </summary>
        public bool getIsDash()
        {
            return SequenceOn;
        }
   
    }
