/*
 * Shows a floating input guide above the owner. Start spawns the guide prefab and keeps its first
 * four children as text labels; it must run before any other method. Each frame the guide eases
 * toward a point offset by UIHeight, and "SwitchGuideUI" toggles it. Other components tint the
 * labels and raise the guide through the public methods; SetDisableEffect and InitHeight restore
 * the height captured in Start.
 */
using UnityEngine;
using TMPro;

public class ControlGuideUI : MonoBehaviour
{
    public GameObject GuideUIPrefab;

    private GameObject WASDUI;
    private GameObject[] WASD = new GameObject[4];

    [SerializeField]
    private float UIHeight;

    private float firstHeight;

    [SerializeField]
    private Color defaultColor;

    [SerializeField]
    private Color enableAbility;

    // Start is called before the first frame update
    void Start()
    {
        //初期ポジションを1回だけ設定
        WASDUI = Instantiate(GuideUIPrefab, transform.position, transform.rotation);

        for (int i = 0; i < WASD.Length; i++)
        {
            // The prefab needs at least four children; ChangeColor indexes these as 0 to 3.
            WASD[i] = WASDUI.transform.GetChild(i).gameObject;
        }

        firstHeight = UIHeight;

        foreach (GameObject moji in WASD)
        {
            moji.GetComponent<TextMeshPro>().color = defaultColor;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("SwitchGuideUI"))
        {
            if (WASDUI.activeSelf)
            {
                WASDUI.SetActive(false);
            }
            else
            {
                WASDUI.SetActive(true);
            }
        }
        
        MoveUI();
    }

    //上下に浮遊させる動きのある中心位置を設定（追尾の時はひとつ)
    void MoveUI()
    {
        Vector3 GuidePos = new Vector3(transform.position.x, transform.position.y - 0.5f + UIHeight, transform.position.z);
        // Lerp clamps its factor to 1: at 60 fps (about 0.33) the guide closes a third of the gap
        // each frame, and at 20 fps or below it snaps straight to the target.
        WASDUI.transform.position = Vector3.Lerp(WASDUI.transform.position, GuidePos, Time.deltaTime * 20.0f);
    }

    public void SetEnableEffect(Material mat)
    {
        //一応ここで能力開始のエフェクトも出す場所
        Color color = new Color(mat.color.r, mat.color.g, mat.color.b, 10.0f);

        foreach (GameObject moji in WASD)
        {
            moji.GetComponent<TextMeshPro>().color = color;
            Debug.Log("enableUIcolor.a" + moji.GetComponent<TextMeshPro>().color.a.ToString());
        }

        // Raises add up: two calls without a disable lift the guide by 0.5.
        UIHeight += 0.25f;
    }

    public void SetDisableEffect()
    {
        UIHeight = firstHeight;
        foreach (GameObject moji in WASD)
        {
            moji.GetComponent<TextMeshPro>().color = defaultColor;
        }
    }

    public void ChangeColor(int i, Color color)
    {
        //一度リセット
        foreach (GameObject moji in WASD)
        {
            moji.GetComponent<TextMeshPro>().color = defaultColor;
        }

        // After the reset, only label i (0 to 3) keeps the given color.
        WASD[i].GetComponent<TextMeshPro>().color = color;
    }

    public void SetUIHeight(float height)
    {
        UIHeight = height;
    }

    public void InitHeight()
    {
        UIHeight = firstHeight;
    }

    public void SetGuideUI(bool visible)
    {
        if (visible)
        {
            WASDUI.SetActive(true);
        }
        else
        {
            WASDUI.SetActive(false);
        }
    }

    public GameObject GetGuideUI()
    {
        return WASDUI;
    }
}
