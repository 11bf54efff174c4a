/*
 * Loads the scene named "test_Menu" when test_Menu is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Return_test_menu : MonoBehaviour
{
    public void test_Menu()
    {
        SceneManager.LoadScene("test_Menu"); // Home画面に遷移  
    }

}
