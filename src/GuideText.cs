using UnityEngine;
using DG.Tweening;

/// <summary>
/// Pop-up guide text that slides to displayPos over one second and hides the text it replaces.
/// </summary>
public class GuideText : MonoBehaviour
{
    //表示先の座標
    [SerializeField]
    private Vector3 displayPos;

    //初期位置が初期表示位置でない場合は初期表示時に消す
    [SerializeField]
    private bool hide;

    //オフになるオブジェクト（一つ前の説明やガイドなど）
    public GameObject offText;

    // Start is called before the first frame update
    void Start()
    {
        if (hide)
        {
            GetComponent<MeshRenderer>().enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UpText()
    {
        GetComponent<MeshRenderer>().enabled = true;
        transform.DOMove(displayPos, 1).SetEase(Ease.OutCubic);
        if (offText != null)
        {
            offText.GetComponent<MeshRenderer>().enabled = false;
        }
    }
}
