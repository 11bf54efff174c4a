/*
 * Pushes an enemy away from the player when it is hit. OnTriggerEnter records where an
 * AttackObj-tagged collider touched it, and StartKnockBack picks a landing spot, spawns the damage
 * particle at that contact point or at the enemy, and tweens the enemy over with Enemy_CorrectPos
 * snapping off. isAttacked blocks a second knockback until the tween ends and is read by
 * Enemy.Attack to hold off attacks meanwhile. When the tween ends, Enemy's route, next step and
 * range preview are rebuilt toward the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Enemy_KnockBack : MonoBehaviour
{
    private Vector3[] knockBackPositions = new Vector3[4];
    [SerializeField] int knockBackDis = 2;

    private Vector3 currentPos;
    private Vector3 effectSpawnPos;

    private float maxDis = 0;

    public GameObject damageParticle;

    bool isAttacked = false;
    Enemy enemy;
    GameObject player;
    Enemy_CorrectPos correctPos;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player");
        currentPos = transform.position;
        knockBackPositions[0] = currentPos + new Vector3(0, 0, knockBackDis);
        knockBackPositions[1] = currentPos + new Vector3(0, 0, -knockBackDis);
        knockBackPositions[2] = currentPos + new Vector3(-knockBackDis, 0, 0);
        knockBackPositions[3] = currentPos + new Vector3(knockBackDis, 0, 0);

        enemy = GetComponent<Enemy>();
        correctPos = GetComponent<Enemy_CorrectPos>();
        
        effectSpawnPos = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("AttackObj"))
        {
            effectSpawnPos = other.ClosestPointOnBounds(transform.position);
        }
    }

    public IEnumerator StartKnockBack()
    {
        #region ノックバック仮

        Vector3 targetPosKnock = Vector3.zero;
        maxDis = 0;
        currentPos = transform.position;
        // Candidates lie knockBackDis + 1 units away on each axis; the one farthest from the
        // player wins, the first on ties. Example: knockBackDis 2 with the player on the +x side
        // selects currentPos minus 3 on x.
        knockBackPositions[0] = currentPos + new Vector3(0, 0, knockBackDis+1);
        knockBackPositions[1] = currentPos + new Vector3(0, 0, -knockBackDis-1);
        knockBackPositions[2] = currentPos + new Vector3(-knockBackDis-1, 0, 0);
        knockBackPositions[3] = currentPos + new Vector3(knockBackDis+1, 0, 0);

        foreach(var item in knockBackPositions)
        {
            if(Vector3.Distance(player.transform.position, item) > maxDis)
            {
                maxDis = Vector3.Distance(player.transform.position, item);
                targetPosKnock = item;
            }
        }

        Vector3 raypos = targetPosKnock + new Vector3(0, -0.5f, 0);

        RaycastHit hit;
        //位置指定
        if (Physics.Raycast(transform.position, targetPosKnock - transform.position, out hit, knockBackDis))
        {
            if (hit.collider.tag == "Wall" || hit.collider.tag == "Floor" || hit.collider.tag == "Player" || hit.collider.tag == "Enemy")
            {
                raypos = hit.collider.gameObject.transform.position +  new Vector3(0, -1, 0);
            }
        }

        Vector3 targetPos = transform.position;

        //再び実行
        Ray ray = new Ray(raypos, transform.position + new Vector3(0, -0.5F, 0) - raypos);
        RaycastHit[] hits = Physics.RaycastAll(ray, knockBackDis);

        float mindis = float.MaxValue;


        foreach (RaycastHit item in hits)
        {
            float tempDis = (targetPosKnock - item.collider.gameObject.transform.position).magnitude;
            if (tempDis < mindis)
            {
                mindis = tempDis;
                targetPos = item.collider.gameObject.transform.position + new Vector3(0, 0.5f, 0);
            }
        }

        // effectSpawnPos is reset after use so a later hit without a recorded contact point falls
        // back to the enemy's position.
        if (isAttacked == false)
        {
            enemy.targetPos = targetPos;
            if (effectSpawnPos == Vector3.zero)
            {
                effectSpawnPos = transform.position;
            }
            Instantiate(damageParticle, effectSpawnPos, Quaternion.identity);       //  攻撃コライダー接触位置が取れなかった場合はエネミー位置でエフェクト生成
            effectSpawnPos = Vector3.zero;
            isAttacked = true;
            StartCoroutine(knockBackProcess(targetPos));
        }


        #endregion

        yield break;
    }
    IEnumerator knockBackProcess(Vector3 goPos)
    {

        float time = 0.3f;
        // Snapping is paused because Enemy_CorrectPos rounds the position whenever Enemy.isMoving
        // is false, which this tween does not set.
        correctPos.Active = false;
        transform.DOMove(goPos, time).SetEase(Ease.OutCubic).OnComplete(()=> 
        {
            correctPos.Active = true;
            isAttacked = false;
            enemy.GetMinRoute(player.transform.position);
            enemy.SetMinRouteTargetPos();
            StartCoroutine(enemy.DisplayNextRange());
        });

        yield break;
    }

    public bool getIsAttacked()
    {
        return isAttacked;
    }
}
