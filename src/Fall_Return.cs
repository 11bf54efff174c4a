using UnityEngine;

public class Fall_Return : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
   
    // Update is called once per frame
    void Update() {
        Transform myTransform=this.transform;
        // Every frame the object is at or below -10, it moves up 2 until it is back above that
        // height.
        if(myTransform.position.y <= -10){
            myTransform.Translate(0f,2f,0f);
        }
        
    }
}
