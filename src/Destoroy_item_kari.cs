using UnityEngine;

/// <summary>
/// Destroys itself on the second W press or on touching the Player.
/// </summary>
public class Destoroy_item_kari : MonoBehaviour
{
    private float test_num;
    // Start is called before the first frame update
    void Start()
    {
        test_num=0f;
    }

    // Update is called once per frame
    void Update()
    {
       if (Input.GetKeyDown(KeyCode.W))
       {
        test_num=test_num+1;  
       }
       // Checks for equality to 2 only, so the count must pass through 2 exactly.
       if (test_num==2)
        {
            Destroy(this.gameObject); 
        }

    }
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag=="Player"){
            
            Destroy(this.gameObject);
        }
    }
}
