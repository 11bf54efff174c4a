using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Escape toggles the pause menu; a time scale of 0 stops time-based updates while the menu is
/// open.
/// </summary>
public class EndGame_test : MonoBehaviour
{
    public GameObject Menu_UI;//test
    public bool MenuNow;
    // Start is called before the first frame update
    void Start()
    {
        Menu_UI.SetActive(false);//test
        MenuNow =false ;
        // The time scale survives scene loads, so it is reset here.
        Time.timeScale=1f;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(MenuNow)
            {
                Menu_UI.SetActive(false);//test
                Debug.Log("menuOff");
                Time.timeScale=1f;
                MenuNow=false;
            }
            else
            {
                Menu_UI.SetActive(true);//test
                Debug.Log("menuOn");
                MenuNow=true;
                Time.timeScale=0f;
            }
        }
    }
}
