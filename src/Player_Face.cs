/*
 * Forwards this trigger's Floor contacts to the root object's Player_SEPlayer, setting the bark
 * AISAC on entry and removing it on exit.
 */
using UnityEngine;

public class Player_Face : MonoBehaviour
{
    private GameObject player;

    void Start()
    {
        player = transform.root.gameObject;
    }

    private void OnTriggerEnter(Collider other) {
        if(other.CompareTag("Floor")) { // 地面に当たると口が開く
            player.GetComponent<Player_SEPlayer>().SetBarkAisac();
        }
    }
    private void OnTriggerExit(Collider other) {
        if(other.CompareTag("Floor")) { //地面からはなれたら口が閉じる
            player.GetComponent<Player_SEPlayer>().RemoveBarkAisac();
        }
    }
}
