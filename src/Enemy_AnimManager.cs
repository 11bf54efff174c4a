/*
 * Drives the Animator on the enemy model for Enemy: the attack countdown is pushed as an integer
 * parameter every frame, move and attack are triggers, and Dead is a bool cleared in Start.
 */
using UnityEngine;

public class Enemy_AnimManager : MonoBehaviour
{
    public int enemyType;

    private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("Dead", false);
    }

    // Update is called once per frame
    void Update()
    {
     
    }

    public void SetUntilAttackPoint(int untilAttackPoint)
    {
        animator.SetInteger("untilAttackPoint", untilAttackPoint);
    }

    public void PlayAnim_Attack()
    {
        animator.SetTrigger("Attack");
    }

    public void PlayAnim_Move()
    {
        // MoveEnd and Move are set together on every move.
        animator.SetTrigger("MoveEnd");
        animator.SetTrigger("Move");
    }

    public void PlayAnim_Dead()
    {
        animator.SetBool("Dead", true);
    }

    public Animator getAnimator()
    {
        return animator;
    }
}
