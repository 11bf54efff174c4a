using UnityEngine;

/// <summary>
/// Carries no behaviour; both methods are empty.
/// </summary>
public class Tag_faice : MonoBehaviour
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
