/*
 * Toggles a pickup on and off. SpawnItem shows the model and enables this object's SphereCollider,
 * and Getted hides and disables both.
 */
using UnityEngine;

public class Ability_ItemSpawner : MonoBehaviour
{
    public GameObject ItemModel;

    private Vector3 spawnPos;
    void Start()
    {
        spawnPos = this.transform.position;
    }

    void Update()
    {
        
    }

    public void SpawnItem()
    {
        ItemModel.gameObject.SetActive(true);
        GetComponent<SphereCollider>().enabled = true;
    }

    public void Getted()
    {
        ItemModel.gameObject.SetActive(false);
        GetComponent<SphereCollider>().enabled = false;
    }
}
