/*
 * Drives the title and stage-select menu. Each scene method loads one fixed scene by name.
 * startmenu switches from the title view to the stage buttons, and returnmenu exactly reverses it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;




public class test_menu : MonoBehaviour
{ 
    
    public Text starttext;
    public GameObject Title;
    public GameObject StartButton;
    public GameObject BackButton;
    /// <summary>
    /// Only buttons 2, 4, 6 and 7 are toggled here; buttons 1, 3 and 5 keep whatever state they
    /// already have.
    /// </summary>
    public GameObject Button_1;
    public GameObject Button_2;
    public GameObject Button_3;
    public GameObject Button_4;
    public GameObject Button_5;
    public GameObject Button_6;
    public GameObject Button_7;

    public void test_Menu()
    {
        SceneManager.LoadScene("test_Menu"); // Home画面に遷移  
    }
     public void test2()
    {
        SceneManager.LoadScene("test2");
    }
     public void test3()
    {
        SceneManager.LoadScene("test3");
    }
     public void map_up_test()
    {
        // The method name and the scene name differ: this loads "map_up_tuto".
        SceneManager.LoadScene("map_up_tuto");
    }
     public void map_test_hirome()
    {
        SceneManager.LoadScene("map_test_hirome");
    }
     public void map_test_enemy1()
    {
        SceneManager.LoadScene("map_test_enemy1");
    }
     public void DashAbilityStage()
    {
        SceneManager.LoadScene("DashAbilityStage");
    }
     public void Active_test()
    {
        SceneManager.LoadScene("Active_test");
    }

    /// <summary>
    /// Hides the title, start button and start text, and shows the four stage buttons and the back
    /// button.
    /// </summary>
    public void startmenu ()
    {
        Title.SetActive(false);
        StartButton.SetActive(false);
        starttext.gameObject.SetActive(false);
        Button_2.SetActive(true);
        Button_4.SetActive(true);
        Button_6.SetActive(true);
        Button_7.SetActive(true);
		BackButton.SetActive(true);
	}
    public void returnmenu ()
    {
        Title.SetActive(true);
        StartButton.SetActive(true);
        starttext.gameObject.SetActive(true);
        Button_2.SetActive(false);
        Button_4.SetActive(false);
        Button_6.SetActive(false);
        Button_7.SetActive(false);
		BackButton.SetActive(false);
	}
}
