/*
 * On collision with an Attack-tagged object, calls Attack on the Ability_Attack component of the
 * assigned Ability object. Start caches the Ability_Attack of the object named Player_test in
 * script.
 */
using UnityEngine;

public class Tag_head : MonoBehaviour
{

    Ability_Attack script;
    public GameObject Ability;
    void Start()
    {
        script = GameObject.Find("Player_test").GetComponent<Ability_Attack>();

    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Attack")
        {
            Ability.GetComponent<Ability_Attack>().Attack();
            Debug.Log("Attack_get");
        }
    }
}
