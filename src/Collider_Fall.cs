using UnityEngine;

/// <summary>
/// Marks the fall collider; it has no behaviour of its own.
/// </summary>
public class Collider_Fall : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
