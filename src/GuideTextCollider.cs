using UnityEngine;

/// <summary>
/// Trigger that shows its guide text when the player enters. Each entry repeats the slide.
/// </summary>
public class GuideTextCollider : MonoBehaviour
{
    public GameObject TargetGuideText;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            TargetGuideText.GetComponent<GuideText>().UpText();
        }    
    }
}
