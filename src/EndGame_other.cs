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
    /// This closes the menu and restores the time scale but leaves MenuNow in EndGame_test
    /// unchanged, so the next Escape press closes a menu that is already hidden.
    /// </summary>
    public void Returngame(){
        
        endgame.Menu_UI.SetActive(false);//test
        Time.timeScale=1f;
    }
    public void RestartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
