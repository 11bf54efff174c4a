using UnityEngine;
using UnityEngine.SceneManagement;

public class EndGame_other : MonoBehaviour
{
    private EndGame_test endgame;
    // Start is called before the first frame update
    void Start()
    {
        endgame=GetComponent<EndGame_test>();
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void  EndGame()
    {
        Application.Quit();
    }
    /// <summary>
    /// This closes the menu, restores the time scale and clears MenuNow in EndGame_test.
    /// </summary>
    public void Returngame(){
        
        endgame.Menu_UI.SetActive(false);//test
        Time.timeScale=1f;
        endgame.MenuNow=false;
    }
    public void RestartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
