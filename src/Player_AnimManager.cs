/*
 * Drives the player's animator flags and two scripted sequences, a level-start entrance and a
 * stage-exit launch. Both lock input, hide the guide UI and switch to a camera through SwitchCam,
 * then fly the player along a quadratic Bézier arc while spinning it; the end of LerpThrow clears
 * inThrowAnim and returns input. isPreJump is set by play_Jump and GoToNextStage and cleared by
 * the Jump_OnComplete animation event; Player_Climb and GoToNextStage wait on it.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using DG.Tweening;
using UnityEngine;

public class Player_AnimManager : MonoBehaviour
{
    public GameObject model;
    private ControlGuideUI guideUI;
    private Player_SEPlayer SEPlayer;
    private CharacterController characterController;
    private Animator animator;
    private Player_InputAxis pInput;

    public bool isPreJump;
    public bool inThrowAnim;

    // Start is called before the first frame update
    private void Start()
    {
        characterController = GetComponent<CharacterController>();
        animator = GetComponent<Animator>();
        guideUI = GetComponent<ControlGuideUI>();
        SEPlayer = GetComponent<Player_SEPlayer>();
        pInput = GetComponent<Player_InputAxis>();
    }

    // Update is called once per frame
    private void Update()
    {

    }

    public void Anim_SetCanClimb(bool canClimb)
    {
        animator.SetBool("CanClimb", canClimb);
    }

    public void play_Jump() {
        animator.SetTrigger("jumpTrigger");
        isPreJump= true;
    }

    /// <summary>
    /// An animation event; clearing isPreJump releases coroutines waiting on it.
    /// </summary>
    private void Jump_OnComplete()
    {
        isPreJump = false;
        animator.SetBool("CanClimb", false);
    }

    public void play_StartLevel()
    {
        StartCoroutine(StartLevel());
    }

    public void play_GoToNextStage() {
        StartCoroutine(GoToNextStage());
    }


    public Animator getAnimator()
    {
        return animator;
    }

    /// <summary>
    /// Places the player 16 up and 25 back, then arcs it down onto its starting spot in 1.5 s with
    /// five spins; camera priorities switch after 1 s, before the throw ends.
    /// </summary>
    IEnumerator StartLevel()
    {
        inThrowAnim = true;

        pInput.control = false;
        //非表示
        this.guideUI.SetGuideUI(false);
        SEPlayer.playSE_Fade(31, 500);
        var camSet_switchCam = GameObject.Find("CamSet").GetComponent<SwitchCam>();
        var childCams = camSet_switchCam.GetChildCams();
        StartCoroutine(camSet_switchCam.VCam3_moveTrackObjOffset(new Vector3(-70,0,0), Vector3.zero, 0.8f));
        camSet_switchCam.SetVCam3Pos(new Vector3(7,1.5f,4),this.transform);
        camSet_switchCam.SetPriority(0,0,100);
        foreach (var cam in childCams) {
            if(cam.TryGetComponent(out playerFollowCamera cam_Script)) {
                cam_Script.SetCamDis();
            }
        }


        StartThrow(this.gameObject, 7, this.transform.position + new Vector3(0, 16, -25), this.transform.position, 1.5f, 5);
        yield return new WaitForSeconds(1.0f);

        camSet_switchCam.SetPriority(100,0,0);

        this.guideUI.SetGuideUI(true);
    }

    IEnumerator GoToNextStage()
    {
        inThrowAnim = true;

        pInput.control = false;

        this.guideUI.SetGuideUI(false);

        var camSet_vcam3 = GameObject.Find("CamSet").GetComponent<SwitchCam>();
        camSet_vcam3.
            SetVCam3Pos(this.transform.position + new Vector3(3, 1.5f, -2),
            this.transform);
        camSet_vcam3.SetPriority(0, 0, 100);

        var pos = this.transform.position;
        bool isRotate = true;

        SEPlayer.playSE(Player_AudioWorkNameData.SE_Rotate_01);

        // The rotation (0.5 s) and the hop (0.3 s up plus 0.3 s bounce) run together; only the
        // rotation is awaited, so the bounce may still be finishing.
        this.transform.DORotate(new Vector3(0, 0, 0), 0.5f, RotateMode.Fast).SetEase(Ease.Linear)
            .OnComplete(() => { isRotate = false; }) ;
        DOTween.Sequence()
            .Append(this.transform.DOMoveY(pos.y + 0.5f, 0.3f).SetEase(Ease.OutQuart))
            .Append(this.transform.DOMoveY(pos.y, 0.3f).SetEase(Ease.OutBounce)) ;

        yield return new WaitUntil(() => !isRotate);

        

        //アニメーション終了まで待機
        isPreJump = true;
        animator.SetTrigger("GoToNextStage");
        // Continues only once isPreJump is cleared, such as by Jump_OnComplete.
        yield return new WaitUntil(() => !isPreJump);

        SEPlayer.playSE(30);

        StartThrow(this.gameObject, 7, this.transform.position, this.transform.position + new Vector3(0, 15, 35), 2.0f, 8);

    }


    /// <summary>
    /// The control point sits height + 1 above the midpoint. Example: start (0,0,0), end (0,15,35),
    /// height 7 gives center (0,15.5,17.5), and the arc passes (0,11.5,17.5) at half time.
    /// </summary>
    public void StartThrow(GameObject target, float height, Vector3 start, Vector3 end, float duration, int rot)
    {
        //中間地点
        Vector3 center = (end - start) * 0.5f + start;
        center.y += Vector3.up.y + height;

        //開始地点に移動
        this.transform.position = start;

        //ターゲットを移動
        StartCoroutine(LerpThrow(target, start, center, end, duration, rot));
    }

    private IEnumerator LerpThrow(GameObject target, Vector3 start, Vector3 half, Vector3 end, float duration, int rot)
    {
        // Progress comes from timeSinceLevelLoad, so the arc lasts duration seconds at any frame
        // rate.
        float startTime = Time.timeSinceLevelLoad;
        float rate = 0;
        float rotateAmount = 360 * rot;

        //移動が終了するまで続ける
        while (true)
        {
            // rate is not clamped, so the last moving frame can pass 1 slightly; the next frame
            // snaps to end, resets rotation and returns input.
            if (rate >= 1)
            {
                this.transform.position = end;
                this.transform.rotation = Quaternion.identity; //回転を元に戻す

                inThrowAnim = false; //制限解除
                pInput.control = true;
                yield break;
            }

            //1Fで回転する角度 = 回転の総量 * 進行率
            float old_rotValue = rotateAmount * rate; //1F前の回転率

            float duringTime = Time.timeSinceLevelLoad - startTime; //掛かった時間
            rate = duringTime / duration; //掛かった時間 / 移動時間 ≒ 移動率

            float now_rotValue = rotateAmount * rate; //現在の回転率
            // Spinning by the change in rate keeps the total at rotateAmount × rate. Example: rot
            // 5, duration 1.5 s: after 0.3 s rate is 0.2 and 360° have been applied.
            float add_rotView = now_rotValue - old_rotValue; //追加する回転率


            //指定した回転角度で回転（回転軸は右方向）
            target.transform.RotateAround(this.transform.position, Vector3.right, add_rotView);

            //目標地点で滑らかになるように計算
            target.transform.position = CalcLerpPoint(start, half, end, rate);
            yield return null;
        }
    }

    /// <summary>
    /// De Casteljau form of a quadratic Bézier: t 0 gives p0, t 1 gives p2, and p1 bends the curve
    /// without being reached.
    /// </summary>
    private Vector3 CalcLerpPoint(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        Vector3 p3 = Vector3.Lerp(p0, p1, t);
        Vector3 p4 = Vector3.Lerp(p1, p2, t);

        //Vector3を生成
        return Vector3.Lerp(p3, p4, t);
    }
}
