using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one object per name alive across scene loads; a later copy with a name already listed
/// destroys itself.
/// </summary>
public class PreLoadObject : MonoBehaviour
{

    #region //■StaticVariable
    static List<GameObject>protectObjects;
   
    
    #endregion

    #region//■DefaultMethod
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    //call when game starts before other start method
    void Awake(){
        
        // The static list outlives every scene, so it is created only once.
        if(protectObjects==null)
        {
            protectObjects=new List<GameObject>();
            protectObjects.Add(this.gameObject);
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            foreach(GameObject i in protectObjects)
            {
                // Matching is by name alone, so two different objects that share a name count as
                // duplicates.
                if(this.gameObject.name==i.name)
                {
                    Destroy(this.gameObject);
                    return;
                }
            }
            protectObjects.Add(this.gameObject);
            DontDestroyOnLoad(this.gameObject);
        }
    }
    #endregion

}
