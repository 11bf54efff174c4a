/*
 * Holds three public mode flags, which start as game on, menu off and clear off.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public bool GameModeOn = true;
    public bool MenuModeOn = false;
    public bool GameClearOn= false;
}
