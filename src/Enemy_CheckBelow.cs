/*
 * Handles enemies leaving the floor: after each Enemy step CheckBelowFloor casts a short ray down,
 * and with no Floor beneath it makes the Rigidbody non-kinematic with gravity and disables the
 * NavMeshAgent. Update destroys any enemy at y -20 or below.
 */
using UnityEngine;
using UnityEngine.AI;

public class Enemy_CheckBelow : MonoBehaviour
{
    private Rigidbody rb;
    private NavMeshAgent navAgent;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        navAgent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        if (this.transform.position.y <= -20)    //  ガチオチしてるエネミー削除処理
        {
            Destroy(this.gameObject);
        }
    }

    //--------------------------------------------------
    //  エネミー床落ち処理

    /// <summary>
    /// 床に乗っているか確認し、乗っていなければ落下させる処理
    /// </summary>
    public void CheckBelowFloor()
    {
        //  すり抜けるのを防止
        RaycastHit hit;
        // The ray starts 0.2 above the pivot and reaches 0.5 below it.
        if (Physics.Raycast(this.transform.position + new Vector3(0, 0.2f, 0), -Vector3.up, out hit, 0.7f))
        {
            Debug.Log("hitRaycast");
            if (hit.collider.CompareTag("Floor"))
            {
                return;
            }
        }
        rb.isKinematic = false;
        rb.useGravity = true;
        Debug.Log(this.gameObject.name + "Fall");

        navAgent.enabled = false;
    }
}
