/*
 * Tracks the player's HP, shows it on a slider, and turns damage, falling and healing into sound,
 * camera and game-over effects. TakeDamage lowers HP, plays a cue, shakes the active camera when
 * CamSet has a SwitchCam, spawns a hit effect, and starts Death only on the hit that crosses zero.
 * Dropping to y ≤ -10 or entering a Collider_Fall trigger starts DeathByFall once, guarded by
 * isFallDead. Both death paths end in GameManager.GameOver. Heal items add their healPoint and are
 * destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Player_HP : MonoBehaviour
{
    #region//PublicVariable

    #endregion//■PublicVariable

    #region//SerializeField
    [SerializeField]
    GameObject HPBar;
    [SerializeField]
    ParticleSystem AttackedEffect;
    [SerializeField]
    ParticleSystem deathEffect;
    /// <summary>
    /// Start copies this into the slider's maxValue, so the inspector value is what counts as a
    /// full bar.
    /// </summary>
    [SerializeField]
    private float HP = 10f;
    [SerializeField]
    private float BarDisplayTime = 6f;
    #endregion//■SerializeField

    #region//PrivateVariable
    /// <summary>
    /// Set before DeathByFall starts, so the height check and the fall trigger together can start
    /// it only once.
    /// </summary>
    private bool isFallDead;
    private Slider _slider;
    private Vector3 defaultBarScale;
    private CanvasGroup CG;
    [SerializeField]
    GameObject GameManager;
    [SerializeField]
    GameObject camSet;

    Player_SEPlayer SEPlayer;
    #endregion//■PrivateVariable

    #region//StartUp
    void Start()
    {
        defaultBarScale = HPBar.transform.localScale;
        _slider = HPBar.GetComponent<Slider>();
        CG = HPBar.GetComponent<CanvasGroup>();
        _slider.maxValue = HP;
        // Both lookups replace whatever was assigned to these serialized fields in the inspector.
        GameManager = GameObject.FindGameObjectWithTag("GameController");
		camSet = GameObject.Find("CamSet");

		SEPlayer = GetComponent<Player_SEPlayer>();
		isFallDead = false;
    }
    #endregion//■StartUp

    #region//Update
    // Update is called once per frame
    void Update()
    {
        // The bar follows HP every frame, so changes from TakeDamage or healing show on the next
        // Update.
        _slider.value = HP;
        if (transform.position.y <= -10 && !isFallDead)
		{
			isFallDead = true;
			StartCoroutine(DeathByFall());

		}
	}
	#endregion

	#region//PublicMethod
	public void TakeDamage(float damage, Vector3 A_pos)
    {
        HP -= damage;
        SEPlayer.playSE(21);
		if (camSet.TryGetComponent<SwitchCam>(out var switchCam))
		{
			switchCam.GetActiveCam().GetComponent<playerFollowCamera>().Shake(0.16f,0.14f);
		}
		Instantiate(AttackedEffect, A_pos, transform.rotation);
		// Only the hit that takes HP to zero or below starts the Death coroutine.
		if(HP<= 0f && HP + damage > 0f)
        {
            // For example, with HP 2 and damage 3, HP becomes -1 and -1 + 3 = 2 > 0, so Death
            // starts; a later hit of 1 gives -2, and -2 + 1 = -1 is not above zero, so it does not
            // start again.
            StartCoroutine(Death());
        }
    
    }
    
    #endregion//■PublicMethod

    #region//PrivateMethod
    /// <summary>
    /// Places the bar 50 units to the left of the player's world position as its anchored position,
    /// then fades it out by alpha after BarDisplayTime seconds.
    /// </summary>
    private IEnumerator VisibleHPBar()
    {
        HPBar.GetComponent<RectTransform>().anchoredPosition = transform.position + new Vector3(-50, 0, 0);
        CG.alpha = 1f;
        yield return new WaitForSeconds(BarDisplayTime);
        CG.alpha = 0f;
    }

    private IEnumerator Death()
    {
        SEPlayer.playSE(22);
        CG.alpha = 0f;
        yield return new WaitForSeconds(1f);
        GameManager.GetComponent<GameManager>().GameOver();
        Destroy(gameObject);
        Instantiate(deathEffect,transform.position,transform.rotation);
    }

	/// <summary>
	/// Switches to the fall camera if one is found, fades out the main sound player over 1000 ms,
	/// plays the fall cue, and calls GameOver 1.5 seconds later; unlike Death, it does not destroy
	/// the player.
	/// </summary>
	private IEnumerator DeathByFall()
	{
		if (camSet.TryGetComponent<SwitchCam>(out var switchCam))
		{
			switchCam.SetFallDeathCam();
		}
		SEPlayer.stopSE_Fade(1000);
		SEPlayer.playSE(32);
		yield return new WaitForSeconds(1.5f);

		GameManager.GetComponent<GameManager>().GameOver();
	}
	#endregion//■PrivateMethod

	#region//AccessorMethod
	public float GetHp()
    {
        return HP;
    }
	#endregion//■AccessorMethod

	private void OnTriggerEnter(Collider other)
	{
		if (other.TryGetComponent<Collider_Fall>(out var fallCollider) && !isFallDead) 
		{
			isFallDead = true;
			StartCoroutine(DeathByFall());
		}

		if (other.TryGetComponent<Item_Heal>(out var itemHeal))
		{
			// Nothing caps HP here; the Slider clamps its displayed value to maxValue, so extra
			// healing can raise HP above the starting value while the bar stays full.
			HP += itemHeal.healPoint;
			Destroy(other.gameObject);

		}
	}
}
