/*
 * Keeps an enemy on whole-number grid coordinates and pushes it back out of other bodies. While
 * Active is true and Enemy.isMoving is false, Update rounds x and z every frame; Enemy_KnockBack
 * turns Active off for the length of its tween. When the enemy overlaps the player or another
 * enemy closer than half a unit, it is tweened back to Enemy.LatestPos, the square saved before
 * its last step.
 */
using UnityEngine;
using DG.Tweening;

public class Enemy_CorrectPos : MonoBehaviour
{
    float xValue;
    float zValue;
    float movementSpeed = 50;
    Enemy EnemyScript;

    //  プレイヤー位置取得用
    GameObject Player;

    public bool Active = true;

    //  衝突修正用
    Vector3 firstColPos;
    float firstColDis;

    // Start is called before the first frame update
    void Start()
    {
        EnemyScript = GetComponent<Enemy>();
        Player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (!Active)
        {
            return;
        }
        // C# % keeps the sign, so -2.3 % 1 is -0.3; both signs are checked so negative coordinates
        // snap too. Any fractional part in x or z rounds both axes, e.g. (3.4, y, -1.6) becomes
        // (3, y, -2).
        xValue = transform.position.x % 1;
        zValue = transform.position.z % 1;

        if (EnemyScript.isMoving == false)
        {
            if (xValue > 0)
            {


                Vector3 newpos = new Vector3(Mathf.Round(transform.position.x), transform.position.y, Mathf.Round(transform.position.z));
                transform.position = newpos;

            }

            if (xValue < 0)
            {

                Vector3 newpos = new Vector3(Mathf.Round(transform.position.x), transform.position.y, Mathf.Round(transform.position.z));
                transform.position = newpos;
            }
        }

        if (EnemyScript.isMoving == false)
        {
            if (zValue > 0)
            {

                Vector3 newpos = new Vector3(Mathf.Round(transform.position.x), transform.position.y, Mathf.Round(transform.position.z));
                transform.position = newpos;
            }

            if (zValue < 0)
            {

                Vector3 newpos = new Vector3(Mathf.Round(transform.position.x), transform.position.y, Mathf.Round(transform.position.z));
                transform.position = newpos;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        firstColPos = other.ClosestPointOnBounds(transform.position);
        if (other.CompareTag("Wall"))
        {
            firstColDis = Vector3.Distance(transform.position, firstColPos);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // On a player overlap the enemy, once moved back, turns to face the player position read
        // at the moment of contact.
        if (other.gameObject.CompareTag("Player") && Vector3.Distance(transform.position,Player.transform.position) < 0.5f)
        {
            Debug.Log("Playerと衝突　位置修正");
            Vector3 playerPos = EnemyScript.getPlayerPos();
            transform.DOMove(EnemyScript.LatestPos, 0.3f).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                transform.LookAt(new Vector3(playerPos.x, transform.position.y, playerPos.z));
            });   
        }
        if (other.gameObject.CompareTag("Enemy") && Vector3.Distance(transform.position, other.gameObject.transform.position) < 0.5f)
        {
            Debug.Log("Enemyと衝突　位置修正");
            transform.DOMove(EnemyScript.LatestPos, 0.3f).SetEase(Ease.OutCubic);
        }
    }
}
