/*
 * Each frame, finds which of six face marker objects sits highest in world space and runs that
 * face's method; these methods only log. It also moves the cube one unit on X/Z or turns it 90
 * degrees, easing toward a stored target. SlideON or RotateON must be set true first. The first W,
 * A, S or D press clears that flag, so each arming allows one move.
 */
using UnityEngine;

public class CUBEABILITY : MonoBehaviour
{
    public GameObject up;
    public GameObject down;
    public GameObject forward;
    public GameObject back;
    public GameObject right;
    public GameObject left;

    /// <summary>
    /// World Y of each face marker, refreshed every frame before the comparison.
    /// </summary>
    float upN;
    float downN;
    float forwardN;
    float backN;
    float rightN;
    float leftN;

    public bool SlideON;
    /// <summary>
    /// Goal position that Slide eases toward; Start sets it and the goal rotation to the current
    /// pose so nothing drifts at load.
    /// </summary>
    Vector3 slideTargetPosition;

    public bool RotateON;
    Quaternion targetRotation;



    // Start is called before the first frame update
    void Start()
    {
        slideTargetPosition = transform.position;
        targetRotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);
    }

    // Update is called once per frame
    void Update()
    {
        upN = up.transform.position.y;
        downN = down.transform.position.y;
        forwardN = forward.transform.position.y;
        backN = back.transform.position.y;
        rightN = right.transform.position.y;
        leftN = left.transform.position.y;

        // Every check compares against the same maximum, so when markers tie, each tied face's
        // method runs, in this order.
        if (Mathf.Max(upN, downN, forwardN, backN, rightN, leftN) == upN)
        {
            upAbility();
        }

        if (Mathf.Max(upN, downN, forwardN, backN, rightN, leftN) == downN)
        {
            downAbility();
        }

        if (Mathf.Max(upN, downN, forwardN, backN, rightN, leftN) == forwardN)
        {
            forwardAbility();
        }

        if (Mathf.Max(upN, downN, forwardN, backN, rightN, leftN) == backN)
        {
            backAbility();
        }

        if (Mathf.Max(upN, downN, forwardN, backN, rightN, leftN) == rightN)
        {
            rightAbility();
        }

        if (Mathf.Max(upN, downN, forwardN, backN, rightN, leftN) == leftN)
        {
            leftAbility();
        }

        Slide();
        Rotate();
    }


    private void upAbility()
    {
        Debug.Log("upAbilityActivate");
    }

    //down
    private void downAbility()
    {
        Debug.Log("underAbilityActivate");
    }

    //forward
    private void forwardAbility()
    {
        Debug.Log("forwardAbilityActivate");
    }

    //back
    private void backAbility()
    {
        Debug.Log("RearAbilityActivate");
    }

    //right
    private void rightAbility()
    {
        Debug.Log("rightAbilityActivate");
    }

    //left
    private void leftAbility()
    {
        Debug.Log("leftAbilityActivate");
    }

    private void Slide()
    {
        // Eases before reading input, so a new target takes effect next frame. Each frame covers
        // deltaTime × 10 of the remaining gap, about 0.17 at 60 fps, so motion slows as it nears
        // the target.
        transform.position = Vector3.Lerp(transform.position, slideTargetPosition, Time.deltaTime *10);

        if (SlideON)
        {
            // All four checks sit inside one SlideON test, so keys pressed in the same frame each
            // apply and the last wins (D over A over S over W). The target is measured from the
            // current, possibly mid-slide, position.
            if (Input.GetKeyDown(KeyCode.W))
            {
                slideTargetPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z + 1);
                SlideON = false;
            }

            if (Input.GetKeyDown(KeyCode.S))
            {
                slideTargetPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z + (-1));
                SlideON = false;
            }

            if (Input.GetKeyDown(KeyCode.A))
            {
                slideTargetPosition = new Vector3(transform.position.x - 1, transform.position.y, transform.position.z);
                SlideON = false;
            }

            if (Input.GetKeyDown(KeyCode.D))
            {
                slideTargetPosition = new Vector3(transform.position.x + 1, transform.position.y, transform.position.z);
                SlideON = false;
            }
        }
    }

    void Rotate()
    {
        if (RotateON)
        {
            // Uses the same keys as Slide, so with both flags armed one press sets both a slide
            // and a turn. W and S turn ±90 degrees about X; A and D turn about Z.
            if (Input.GetKeyDown(KeyCode.W))
            {
                targetRotation = Quaternion.Euler(transform.eulerAngles.x + 90, transform.eulerAngles.y, transform.eulerAngles.z);
                RotateON = false;
            }

            if (Input.GetKeyDown(KeyCode.S))
            {
                targetRotation = Quaternion.Euler(transform.eulerAngles.x - 90, transform.eulerAngles.y, transform.eulerAngles.z);
                RotateON = false;
            }

            if (Input.GetKeyDown(KeyCode.A))
            {
                targetRotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + 90);
                RotateON = false;
            }

            if (Input.GetKeyDown(KeyCode.D))
            {
                targetRotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z - 90);
                RotateON = false;
            }
        }

        // Eases after reading input, unlike Slide, so a new rotation target starts turning in the
        // same frame.
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 10);
    }
}
