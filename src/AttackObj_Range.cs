/*
 * Handles a projectile's hit, started either by entering an Enemy-tagged trigger or by
 * StartHitProcess. It hides the object and disables its collider at once, so no further trigger
 * hits arrive. After one second it stops particle systems on its direct children, and two seconds
 * later it destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackObj_Range : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Enemy")
        {
            StartCoroutine(HitProcess());
        }
    }

    public void StartHitProcess()
    {
        StartCoroutine(HitProcess());
    }

    IEnumerator HitProcess()
    {
        GetComponent<Renderer>().enabled = false;
        GetComponent<Collider>().enabled = false;

        yield return new WaitForSeconds(1.0f);

        for(int i =0;i<transform.childCount;i++)
        {
            ParticleSystem pSystemTmp;
            if(transform.GetChild(i).TryGetComponent<ParticleSystem>(out pSystemTmp))
            {
                pSystemTmp.Stop();
            }
        }

        yield return new WaitForSeconds(2.0f);
        Destroy(gameObject);
    }
}
