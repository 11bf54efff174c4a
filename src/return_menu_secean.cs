/*
 * Loads the scene named "test_Menu" when the Return button calls test_Menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//Returnボタンにアタッチ
public class return_menu_secean : MonoBehaviour
{
    public void test_Menu()
    {
        SceneManager.LoadScene("test_Menu"); // Home画面に遷移  
    }

}
