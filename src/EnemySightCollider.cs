using UnityEngine;

/// <summary>
/// Trigger volume for sight: staying in it with the player sets IsFind, and leaving it clears
/// IsFind.
/// </summary>
public class EnemySightCollider : MonoBehaviour
{
    public GameObject Enemy;
    Enemy enemyScript;

    // Start is called before the first frame update
    void Start()
    {
        enemyScript = Enemy.GetComponent<Enemy>();
        enemyScript.IsFind = false;
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            enemyScript.IsFind = true;
        }
    }

    /// <summary>
    /// Any collider leaving clears IsFind, not only the player.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        enemyScript.IsFind = false;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
