using UnityEngine;

public class OnJudge : MonoBehaviour
{
    //マップチップの上に乗っているかの判定
    private void OnControllerColliderHit(ControllerColliderHit col) {
        if(col.gameObject.layer==LayerMask.NameToLayer("MapTip")) {

            Debug.DrawLine(transform.position+Vector3.up*0.1f,transform.position+Vector3.up*-0.2f,Color.red);
            // A short line from 0.1 above to 0.2 below the pivot, so only the tile directly
            // underfoot gains standing time.
            if(Physics.Linecast(transform.position+Vector3.up*0.1f, transform.position+Vector3.up*-0.2f, out RaycastHit hit, LayerMask.GetMask("MapTip"))
                && hit.collider.gameObject == col.gameObject) {
                col.gameObject.GetComponent<MapTip>().ReceiveForce();
            }
        }
    }
 
 
    void Start()
    {
    }
 
 
    void Update()
    {
       
    }
}
