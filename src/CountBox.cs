using UnityEngine;
using TMPro;

/// <summary>
/// Shows a number on the TextMeshPro of its first child.
/// </summary>
public class CountBox : MonoBehaviour
{
    public int displayCount;

    private TextMeshPro tmPro;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetCount(int displayNum)
    {
        displayCount = displayNum;
        transform.GetChild(0).GetComponent<TextMeshPro>().text = displayCount.ToString();
    }
}
