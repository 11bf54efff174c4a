/*
 * Removes this object when a Player-tagged object collides with it, and logs the event.
 */
using UnityEngine;

public class Tag_Ability : MonoBehaviour
{
    public GameObject Ability;

    void Start()
    {

    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player"  )
        {
            Destroy(gameObject);
            Debug.Log("Get");
        }
    }
}
