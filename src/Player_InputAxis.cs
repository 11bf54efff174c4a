/*
 * Turns player input into a direction in the public h and v, with at most one nonzero axis for
 * analog input, for other components to read each frame. Raw keyboard axes take priority and pass
 * through as they are. When both are zero, the smoothed axes go through a deadzone of
 * minInputLine. The axis with the larger magnitude is kept and snapped to -1, 0 or 1, and the
 * other is zeroed. When control is false, both outputs are forced to zero.
 */
using UnityEngine;

public class Player_InputAxis : MonoBehaviour
{
    #region//SerializeVariable
    /// <summary>
    /// Deadzone half-width: a smoothed axis value of 0.05 becomes 0, while 0.3 counts as input.
    /// </summary>
    [SerializeField]
    private float minInputLine = 0.08f;
    #endregion
    #region//Private-Variable
    private float horizontal;
    private float vertical;
    private float k_horizontal;//keyboard
    private float k_vertical;
    private float _h;
    private float _v;
    #endregion
    //public variable
    public float h;
    public float v;
    public bool control;

    // Start is called before the first frame update
    void Start()
    {
        h = 0;
        v = 0;
        control = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (control)
        {
            k_horizontal = Input.GetAxisRaw("Horizontal_Raw");
            k_vertical = Input.GetAxisRaw("Vertical_Raw");
            // Any nonzero keyboard value skips the analog path; both raw axes can be nonzero
            // together, so keyboard diagonals reach h and v unchanged.
            if (k_horizontal == 0 && k_vertical == 0)
            {
                horizontal = Input.GetAxis("Horizontal");
                vertical = Input.GetAxis("Vertical");
                //Deadzone
                if (horizontal > minInputLine)
                {
                    _h = horizontal;
                }
                else if (horizontal < -minInputLine)
                {
                    _h = horizontal;
                }
                else
                {
                    _h = 0;
                }
                if (vertical > minInputLine)
                {
                    _v = vertical;
                }
                else if (vertical < -minInputLine)
                {
                    _v = vertical;
                }
                else
                {
                    _v = 0;
                }
                //move only one axis
                if (_h * _h > _v * _v)
                {
                    v = 0;
                    //plus the sign
                    if (horizontal > 0)
                    {
                        h = 1;
                    }
                    else if (horizontal < 0)
                    {
                        h = -1;
                    }
                    else
                    {
                        h = 0;
                    }
                }
                else
                {
                    h = 0;
                    //plus the sign
                    if (_v > 0)
                    {
                        v = 1;
                    }
                    else if (_v < 0)
                    {
                        v = -1;
                    }
                    else
                    {
                        v = 0;
                    }
                }
            }
            else
            {
                h = k_horizontal;
                v = k_vertical;
            }
        }
        else
        {
            // Clears stale values so that readers see no movement while control is off.
            h = 0;
            v = 0;
        }
    }
    private void FixedUpdate()
    {
        
    }
}
