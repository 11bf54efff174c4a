using UnityEngine;
using UnityEngine.UI;

public class DisplayValueAsText : MonoBehaviour
{
    public GameObject slider_obj;
    private Slider slider;
    private Text text;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
        slider = slider_obj.GetComponent<Slider>();
    }

    // Update is called once per frame
    void Update()
    {
        // A slider value of 0 to 1 is shown as 0 to 100. The number is truncated, so 0.999 shows
        // 99.
        text.text = ((int)(slider.value * 100)).ToString();
    }
}
