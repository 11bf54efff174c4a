using UnityEngine;
using UnityEngine.SceneManagement;


//nextStageに移る。
public class LoadNextScene : MonoBehaviour
{
    public SceneObject NestStage;
    
    [SerializeField]
    private GameObject GMObj;
    private GameManager GM;


    // Start is called before the first frame update
    void Start()
    {
        GM = GMObj.GetComponent<GameManager>();   
    }

    public void LoadNextStage()
    {
        GM.StartCoroutine(GM.LoadNextStage(NestStage));
    }
}
