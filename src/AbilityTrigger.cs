/*
 * Decides which abilities the player may use from the GetAbility flags on whichever
 * "Player_surface" object is highest, and owns the state those abilities share. ReadyAbilityON
 * freezes cube movement, runs the surrounding search, spawns a particle effect tinted with the
 * ability's material and puts range markers on the searched floors. The two EndAbility overloads
 * undo this: the plain one is the cancel path, and the one taking limitTurn is the completion path
 * that also puts the granting surface on cooldown. Ability scripts read abilityReady and inUse to
 * decide whether a button press arms or cancels. While inUse is true, neither overload does
 * anything.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbilityTrigger : MonoBehaviour
{
    /// <summary>
    /// Start replaces this with every object tagged "Player_surface". GetTopSurface falls back to
    /// index 5, so at least six such objects are expected.
    /// </summary>
    private GameObject[] Surfaces = new GameObject[6];

    private Ability_Attack attack;
    private Ability_Dash dash;
    private Ability_Rotate rotate;
    private Ability_Slide slide;


    private Abillity_Attack_Range rangeAttack;

    private Player_Climb climb;

    private GetSurroundObj gso;

    private CubeRotate_fix cubeRotate;

    private Player_InputAxis pInput;

    private GameObject TopSurface;
    /// <summary>
    /// Holds the top surface from the moment an ability became ready, so the cooldown lands on that
    /// surface even if the cube has rolled since.
    /// </summary>
    private GameObject usingSurface;

    private GetAbility getAbilityScript;

    public GameObject AbilityReadyEffect;

    public bool effectOFF = false;

    GameObject effect;

    public bool allAbility=true;

    //有効範囲効果のobj
    public GameObject effectiveRangeObj_Prefab;

    /// <summary>
    /// Created anew by LightUpFloor one fixed step after ReadyAbilityON, with one marker per
    /// searched floor; EndAbility destroys each entry.
    /// </summary>
    List<GameObject> effectiveObjList;

    public bool abilityReady; //Y押されたか
    public bool inUse;//True:アビリティ中、false:アビリティ中じゃない

    /// <summary>
    /// Set true only when GetTopSurface finds a top surface that grants abilities. While it is
    /// false, an Ability press only plays sound 3 here.
    /// </summary>
    bool anyActive =false;

    Player_SEPlayer SEPlayer;

    ControlGuideUI guideUI;

    void Start()
    {
        attack =GetComponent<Ability_Attack>();
        dash = GetComponent<Ability_Dash>();
        rotate=GetComponent<Ability_Rotate>();
        slide=GetComponent<Ability_Slide>();
        rangeAttack = GetComponent<Abillity_Attack_Range>();
        climb = GetComponent<Player_Climb>();
        gso=GetComponent<GetSurroundObj>();
        cubeRotate=GetComponent<CubeRotate_fix>();
        pInput = GetComponent<Player_InputAxis>();
        Surfaces = GameObject.FindGameObjectsWithTag("Player_surface");
        effect=null;
        SEPlayer = GetComponent<Player_SEPlayer>();
        guideUI = GetComponent<ControlGuideUI>();
    }

    void Update()
    {
        if(effectOFF)
        {
            // Clearing the flag first means the request is handled once. EndAbility still returns
            // early if inUse is already true.
            effectOFF = false;
            EndAbility();
            
        }

        if(Input.GetButtonDown("Ability")&&!anyActive)
        {
            SEPlayer.playSE(3);
        }
    }

    public void GetTopSurface()
    {
        // TopSurface persists between calls, so each scan starts from the previous top and
        // replaces it only with a strictly higher one. Each replacement clears all flags through
        // InitAbility. For example, if the old top is now at y 0.5 and another surface is at y
        // 1.0, the other surface takes over with every flag reset.
        foreach(GameObject s in Surfaces)
        {
            if(TopSurface==null)TopSurface=Surfaces[5];
            if(s.transform.position.y>TopSurface.transform.position.y)
            {
                TopSurface=s;
                InitAbility();
            }
        }

        // A top surface named "faice", or allAbility being false, only marks anyActive false and
        // leaves the Active flags as they are.
        if(TopSurface.name!="faice"&&allAbility==true)
        {
            getAbilityScript= TopSurface.GetComponent<GetAbility>();

            // A surface on cooldown clears every ability and stops here.
            if(getAbilityScript.isLimited==true)
            {
                Debug.Log("TopSurfaceIsLimited");
                InitAbility();
                return;
            }

            // Within this method the flags are only ever set, never cleared. Clearing happens
            // through InitAbility or by each ability after it runs.
            if(getAbilityScript.haveAttack)
            {
                attack.Active=true;
                
            }
           
            if(getAbilityScript.haveDash)
            {
                dash.Active=true;
            }

            if(getAbilityScript.haveRotate)
            {
                rotate.Active=true;
            }

            if(getAbilityScript.haveSlide)
            {
                slide.Active=true;
            }

            if(getAbilityScript.haveRangeAttack)
            {
                rangeAttack.Active =true;
            }

            
            anyActive=true;
        }
        else
        {
            anyActive=false;
        }
        
    }

    //無効化
    public void InitAbility()
    {
        anyActive=false;
        attack.Active=false;
        dash.Active = false;
        rotate.Active=false;
        slide.Active=false;
        rangeAttack.Active=false;
        
    }

    public void ReadyAbilityON(Material mat)
    {
        // This guard stops a second ability from arming while one is ready or running, and stops
        // arming while player input is disabled.
        if(abilityReady || inUse ||!pInput.control)
        {
            return;
        }
        Debug.Log("AbilityReady");
        abilityReady = true;
        // This is cleared here and restored by both EndAbility overloads, so the cube cannot move
        // for as long as an ability stays ready.
        cubeRotate.CanMove_public=false;

        // Callers set the search range before calling this method, and LightUpFloor reads the
        // results of this search.
        gso.SearchObj();

        StartCoroutine(LightUpFloor());

        SEPlayer.playSE(33);
        SEPlayer.playSE(20);

        if(effect==null)
        {
            effect = Instantiate(AbilityReadyEffect);
        }
        
        var main = effect.GetComponent<ParticleSystem>().main;
        main.startColor = mat.color;

        // The effect prefab must have a ParticleSystem on child index 1, tinted the same as the
        // root.
        var effect2=effect.transform.GetChild(1).GetComponent<ParticleSystem>().main;
        effect2.startColor = mat.color;
        effect.transform.position=transform.position + new Vector3(0, 0.5f, 0);
        climb.InitCanClimbDirs();

        //操作法表示
        guideUI.SetEnableEffect(mat);

        usingSurface = TopSurface;
        
    }

    public void EndAbility()
    {
        // An ability in the middle of executing must clear inUse before ending, as Ability_Attack
        // and Ability_Dash both do.
        if(inUse)
        {
            return;
        }
        // Only this overload stops sound effects and recomputes climb directions.
        SEPlayer.stopSE();
        guideUI.SetDisableEffect();

        Debug.Log("EndAbility");
        abilityReady = false;
        cubeRotate.CanMove_public=true;
        Destroy(effect);
        effect = null;

        foreach(GameObject li in effectiveObjList)
        {
            Destroy(li);
        }

        climb.UpdateCanClimbDirs();
    }

    /// <summary>
    /// Completion path, called with each ability's coolTime (Attack 2, Dash 3 by default). It also
    /// clears anyActive.
    /// </summary>
    public void EndAbility(int limitTurn)
    {
        if(inUse)
        {
            return;
        }
        Debug.Log("EndAbility");

        guideUI.SetDisableEffect();

        abilityReady = false;
        cubeRotate.CanMove_public=true;
        Destroy(effect);
        effect=null;

        foreach(GameObject li in effectiveObjList)
        {
            Destroy(li);
        }

        if(usingSurface!= null)
        {
            usingSurface.GetComponent<GetAbility>().SetAbilityLimit(limitTurn);
            usingSurface = null;
        }

        anyActive=false;

        // With allAbility off, cube movement is blocked again right after being restored.
        if(allAbility==false)
        {
            cubeRotate.CanMove_public=false;
        }
    }

    System.Collections.IEnumerator LightUpFloor()
    {
        // Waits one fixed step before reading the floors that gso.SearchObj gathered in
        // ReadyAbilityON.
        yield return new WaitForFixedUpdate();

        Debug.Log("lightUP");


        effectiveObjList=new List<GameObject>();
        foreach(MapObj mo in gso.GetSearchedFloors())
        {
            // Each marker is parented to its floor object.
            GameObject effectObj = Instantiate(effectiveRangeObj_Prefab,mo.Obj.transform);
            effectiveObjList.Add(effectObj);
            
        }
    }

    public GameObject[] GetSurfaces()
    {
        return Surfaces;
    }
}
