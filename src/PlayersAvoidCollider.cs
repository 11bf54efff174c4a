/*
 * Reports wall contact from a child trigger of the player to the CubeRotate_fix on the root
 * object. Entering a "Wall" trigger records the closest bounds point and the unit direction toward
 * it. Leaving one sets CanMove_public back to true.
 */
using UnityEngine;

public class PlayersAvoidCollider : MonoBehaviour
{
    #region //■PrivateVariable
    GameObject root;
    CubeRotate_fix pScript;
    Vector3 hitpos;
    Vector3 hitDir;
    #endregion


    #region //■Default-Method
    // Start is called before the first frame update
    void Start()
    {
        root = transform.root.gameObject;
        pScript = root.GetComponent<CubeRotate_fix>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region //■InsideTrigger
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Wall"))
        {
            hitpos=other.ClosestPointOnBounds(transform.position);
            // Normalizing gives a direction only; if the point equals this position, the result is
            // zero.
            hitDir=(hitpos-transform.position).normalized;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("Wall"))
        {

            pScript.CanMove_public = true;
        }
    }
    #endregion
}
