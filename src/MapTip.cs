/*
 * Makes a map tile fall after it has been stood on long enough. Each ReceiveForce call adds one
 * frame's time, and once the total reaches timeToFall (5 seconds by default) the Rigidbody stops
 * being kinematic. Touching the Field layer destroys the tile one second later.
 */
using UnityEngine;

public class MapTip : MonoBehaviour
{
    [SerializeField]
    private float timeToFall=5f;

    private float totalTime;

    private Rigidbody rigid;

    void Start()
    {
        rigid = GetComponent<Rigidbody>();
        rigid.isKinematic = true;
    }

    void Update()
    {
        if(totalTime>=timeToFall)
        {
            rigid.isKinematic = false;
        }
    }

    public void ReceiveForce()
    {
        totalTime += Time.deltaTime;
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.layer == LayerMask.NameToLayer("Field"))
        {
            Destroy(gameObject,1f);
        }
    }
    

}
