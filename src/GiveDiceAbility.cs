/*
 * Asset type, creatable from the Create menu, pairing a dice side name with an id.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "GiveDiceAbility")]
public class GiveDiceAbility : ScriptableObject
{
    public string DiceSideName;
    public int id;
}
