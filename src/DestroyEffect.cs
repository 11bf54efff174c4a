using UnityEngine;

/// <summary>
/// Removes its object one second after it spawns.
/// </summary>
public class DestroyEffect : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Invoke("Destroy", 1.0f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void Destroy()
    {
        Destroy(this.gameObject);
    }
}
