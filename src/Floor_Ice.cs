using UnityEngine;

/// <summary>
/// Placeholder with no behaviour yet.
/// </summary>
public class Floor_Ice : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnTouch()
    {
    }
}
