/*
 * Models an ice block that melts when something carrying AttackObj_Range enters its trigger. It
 * plays the melt clip and melt sound, then tells the attack it hit. MeltEnd and DisableCollider
 * are public hooks that remove the block or its collider later.
 */
using UnityEngine;

public class Floor_IceObstacle : MonoBehaviour
{
    public AnimationClip melt;

    private GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        AttackObj_Range attack;
        if (other.TryGetComponent(out attack))
        {
            Debug.Log(melt.name);

            var anim = GetComponent<Animation>();
            anim.clip = melt;
            // The state is played by name, so "iceObstacle_melt" must match the clip's name in the
            // Animation component.
            anim.Play("iceObstacle_melt");
            player.GetComponent<Player_SEPlayer>().playSE(Player_AudioWorkNameData.SE_IceMelt_01);

            attack.StartHitProcess();
        }
    }

    public void MeltEnd()
    {
        Destroy(gameObject);
    }

    public void DisableCollider()
    {
        GetComponent<Collider>().enabled = false;
    }
}
