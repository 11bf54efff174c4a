using UnityEngine;

/// <summary>
/// Reports whether a Floor-tagged trigger currently overlaps this collider.
/// </summary>
public class Climb_CollisionCheck : MonoBehaviour
{
    public bool CanClimb;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Floor"))
        {
            CanClimb = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Floor"))
        {
            // Leaving any single floor clears the flag even if another floor still overlaps.
            CanClimb = false;
        }
    }
}
