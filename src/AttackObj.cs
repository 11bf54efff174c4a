using UnityEngine;

/// <summary>
/// Holds the damage value read by whatever hits the player.
/// </summary>
public class AttackObj : MonoBehaviour
{
    // Start is called before the first frame update
    public int damage;
    void Start()
    {
        
    }
}
