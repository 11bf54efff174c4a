/*
 * Stores six private integer ability ids, one each for back, left, right, head, foot and face;
 * face starts at 99.
 */
using UnityEngine;

public class AbilityManeger : MonoBehaviour
{   private int back_abi_id;
    private int left_abi_id;
    private int right_abi_id;
    private int head_abi_id;
    private int foot_abi_id;
    private int faice_abi_id =99;
}
