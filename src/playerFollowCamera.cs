/*
 * Keeps the camera at a fixed offset from the Player-tagged object and lets the player orbit it
 * while holding the right mouse button. LateUpdate moves the follow target to the player plus
 * distance unless the player is dragging or the camera is shaking. DragCam then either rotates
 * around the player directly from the mouse axes or eases position and rotation toward camPos and
 * camRot. DoShake jitters the local position for a set duration, and SetCamDis recaptures the
 * offset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;

public class playerFollowCamera : MonoBehaviour
{
    [SerializeField]
    private float Sensityvity=3.0f;
    [SerializeField]
    private float camSpeed=20f;
    public GameObject target;
    private CinemachineBrain brain;

    //ターゲットとの距離
    private Vector3 distance;

    //マウスホイール操作中かどうか
    private bool drag;


    //カメラ移動、回転目標地点
    private Vector3 camPos;
    private Quaternion camRot;
    //回転の初期値
    private Quaternion firstRot;

    private bool camShake;

    void Start()
    {
        brain = transform.root.gameObject.GetComponent<CinemachineBrain>();
        target = GameObject.FindWithTag("Player");
        // The offset is captured once from the scene layout and reused each frame.
        distance = transform.position - target.transform.position;
        camPos = transform.position;
        camRot = transform.rotation;
        firstRot=transform.rotation;
    }

    void LateUpdate()
    {
        if(target == null)
        {
            return;
        }
        //カメラのターゲットを現在いる位置に設定
        if(camShake==false && drag == false)
        {
            camPos = target.transform.position + distance;
        }
        DragCam();
    }

    private void DragCam()
    {
        if (Input.GetMouseButtonDown(1))
        {//右クリック押されたら
            drag = true;
            //カーソル非表示
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
            // Pressing the button resets the eased targets to the starting offset and rotation, so
            // after release the camera eases back to its default view.
            camPos = target.transform.position + distance;
            camRot = firstRot;
        }

        if(Input.GetMouseButtonUp(1)&&drag==true)
        {//右クリック離したら
            drag=false;
            Cursor.visible=true;
            Cursor.lockState = CursorLockMode.None;
        }

        //回転用
        var angleX = Input.GetAxis("Mouse X")* Sensityvity;
        var angleY = Input.GetAxis("Mouse Y")* Sensityvity*-1;

        if(drag)
        {
            //Y軸で回転
            transform.RotateAround(target.transform.position, Vector3.up, angleX);
            //X軸で回転
            transform.RotateAround(target.transform.position, transform.right, angleY);
        }
        else
        {
            // Here t is deltaTime times camSpeed. At 60 fps and a camSpeed of 20, t is about 0.33,
            // so each frame closes a third of the gap. At 20 fps or lower, t reaches 1 and the
            // camera snaps to the target.
            transform.position = Vector3.Lerp(transform.position, camPos, Time.deltaTime * camSpeed);
            transform.rotation = Quaternion.Slerp(transform.rotation, camRot, Time.deltaTime * camSpeed);
        }
    }

    public void Shake(float duration,float magnitude)
    {
        StartCoroutine(DoShake(duration, magnitude));
    }

    IEnumerator DoShake(float duration, float magnitude)
    {
        camShake = true;
        // The jitter is applied to x and y around this starting local position, which is restored
        // at the end.
        Vector3 pos = transform.localPosition;

        float elapsed = 0.0f;

        while (elapsed < duration)
        {
            float x = pos.x + Random.Range(-1f, 1f) * magnitude;
            float y = pos.y + Random.Range(-1f, 1f) * magnitude;

            transform.localPosition = new Vector3(x, y, pos.z);

            elapsed += Time.deltaTime;

            yield return null;
        }

        transform.localPosition = pos;
        camShake=false;
    }

    public void SetCamDis()
    {
        // Recaptures the follow offset from the current positions, and later frames keep to the
        // new offset.
        distance = transform.position - target.transform.position;
        transform.position=target.transform.position+distance;
    }

    public void SetPosOnLoad()
    {
       
    }

   
}
