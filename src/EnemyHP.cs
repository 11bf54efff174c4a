/*
 * Tracks an enemy's hit points, mirrors them on a UI slider and handles damage and death. An
 * AttackObj-tagged trigger applies that object's damage through Attacked, with knockback and a hit
 * sound. At 0 hp or below, death sound and animation play. One second later the enemy is removed
 * and a death effect and optional drop item spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyHP : MonoBehaviour
{
    public float Enemyhp;

    Slider _slider;
    public GameObject slider;

    private Enemy_KnockBack knockBack;
    private Enemy_SEPlayer SEPlayer;
    private Enemy enemy;
    private Enemy_AnimManager animManager;

    [SerializeField] ParticleSystem deathEffect;
    [SerializeField] GameObject DropItem;


    public bool canDamage = true;

    private void Start()
    {
        _slider = slider.GetComponent<Slider>();
        // The slider's maximum is the starting hp, so later values show as a share of it.
        _slider.maxValue = Enemyhp;

        knockBack = GetComponent<Enemy_KnockBack>();
        SEPlayer = GetComponent<Enemy_SEPlayer>();
        enemy = GetComponent<Enemy>();
        animManager = enemy.getEnemyModel().GetComponent<Enemy_AnimManager>();
    }

    private void Update()
    {
        _slider.value = Enemyhp;
        Input.GetKeyDown("e");
    }

    IEnumerator DestroyEnemy()
    {
        SEPlayer.Play_Death();
        animManager.PlayAnim_Dead();

        Debug.Log("destroyEnemy");
        yield return new WaitForSeconds(1.0f);
        // Destroy takes effect at the end of the frame, so transform.position is still readable
        // for the spawns that follow.
        Destroy(this.gameObject);
        Instantiate(deathEffect, transform.position, Quaternion.identity);

        if(DropItem != null)
        {
            Instantiate(DropItem , transform.position +new Vector3(0,0.2f,0), Quaternion.identity);
        }
    }

    public IEnumerator Attacked(int giveDamage)
    {
        if(canDamage)
        {
            // Cleared on each accepted hit; later hits are ignored until something sets it true
            // again.
            canDamage = false;

            Enemyhp -= giveDamage;

            StartCoroutine(knockBack.StartKnockBack());
            SEPlayer.Play_Damage();

            // At 0 or below the death sequence starts. For example, hp 3 dies on the third
            // accepted hit of damage 1.
            if(Enemyhp <= 0)
            {
                StartCoroutine(DestroyEnemy());
            }

        }

        yield break;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("AttackObj"))
        {
            StartCoroutine(Attacked(other.GetComponent<AttackObj>().damage));

        }
    }
}
