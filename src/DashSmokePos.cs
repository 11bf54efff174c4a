using UnityEngine;

/// <summary>
/// Keeps one smoke effect half a unit below this object.
/// </summary>
public class DashSmokePos : MonoBehaviour
{
    public GameObject smokeParticle_Prefab;
    private GameObject smokeParticle;

    private Vector3 pos;

    // Start is called before the first frame update
    void Start()
    {
        pos = this.transform.position + new Vector3(0, -0.5f, 0);
        smokeParticle = Instantiate(smokeParticle_Prefab, pos, Quaternion.identity);
    }

    // Update is called once per frame
    void Update()
    {
        // Stops following once the smoke object has been destroyed.
        if (smokeParticle == null)
        {
            return;
        }
        pos = this.transform.position + new Vector3(0, -0.5f, 0);
        smokeParticle.transform.position = pos;
    }
}
