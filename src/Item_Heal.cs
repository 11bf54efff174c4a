using UnityEngine;

public class Item_Heal : MonoBehaviour
{
    public int healPoint;
    // Start is called before the first frame update
    void Start()
    {
        // The first child is hidden for the first 0.5 seconds after spawn.
        transform.GetChild(0).gameObject.SetActive(false);
        Invoke("SetVisible", 0.5f);
    }

    void SetVisible()
    {
        transform.GetChild(0).gameObject.SetActive(true);
    }
}
