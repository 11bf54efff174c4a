/*
 * Moves this child collider each frame onto the root Enemy's targetPos, so it probes the cell the
 * enemy is heading to. Touching a Wall- or Enemy-tagged collider stops the enemy and starts its
 * SetRandomTargetPos coroutine. Leaving any collider lets the enemy move again.
 */
using UnityEngine;

public class EnemiesAvoidCollider : MonoBehaviour
{
    GameObject root;
    Enemy EnemyScript;

    GameObject[] OtherEnemys;

    // Start is called before the first frame update
    void Start()
    {
        root = transform.root.gameObject;
        EnemyScript = root.GetComponent<Enemy>();

        OtherEnemys = GameObject.FindGameObjectsWithTag("Enemy");
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = EnemyScript.targetPos;
    }

    //子オブジェクトのコライダーで検知してridBodyを介す
    private void OnTriggerEnter(Collider other)
    {
        //向きを変える→壁に当たらないように
        //コルーチン起動して一旦待機
        if (other.CompareTag("Wall"))
        {
            EnemyScript.SetCanMove(false);
            EnemyScript.StartCoroutine("SetRandomTargetPos");
            Debug.Log("壁検知_進路再設定");
        }

        if (other.CompareTag("Enemy"))
        {
            EnemyScript.SetCanMove(false);
            EnemyScript.StartCoroutine("SetRandomTargetPos");
            Debug.Log("敵検知_進路再設定");
        }


    }

    private void OnTriggerExit(Collider other)
    {
        EnemyScript.SetCanMove(true);
    }
}
