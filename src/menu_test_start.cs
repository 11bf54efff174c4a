/*
 * Sets the menu's starting state: the start button and start image are shown, and the seven
 * numbered buttons and the back button are hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class menu_test_start : MonoBehaviour
{
    public Image startImage;
    public GameObject StartButton;
    public GameObject BackButton;
    public GameObject Button_1;
    public GameObject Button_2;
    public GameObject Button_3;
    public GameObject Button_4;
    public GameObject Button_5;
    public GameObject Button_6;
    public GameObject Button_7;
    // Start is called before the first frame update
    void Start()
    {
        StartButton.SetActive(true);
        startImage.gameObject.SetActive(true);
        // test_menu.startmenu later shows only buttons 2, 4, 6 and 7 of these.
        Button_1.SetActive(false);
        Button_2.SetActive(false);
        Button_3.SetActive(false);
        Button_4.SetActive(false);
        Button_5.SetActive(false);
        Button_6.SetActive(false);
        Button_7.SetActive(false);
		BackButton.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
