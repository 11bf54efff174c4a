/*
 * Steps the object one unit along X or Z per arrow key, moving at 2 units per second, so each step
 * takes half a second. A new target is picked only once the object sits on the current one, so
 * holding a key repeats steps. Animator bools mark the chosen direction.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
    Vector3 MOVEX = new Vector3(1, 0, 0);
    Vector3 MOVEZ = new Vector3(0, 0, 1);

    float step = 2.0f;

    Vector3 target;
    Vector3 prevPos;

    Animator animator;

    string rightStr = "isRight";
    string leftStr = "isLeft";
    string upStr = "isUp";
    string downStr = "isDown";

    // Start is called before the first frame update
    void Start()
    {
        target = transform.position;
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // MoveTowards never overshoots, so the position lands exactly on target and this test
        // passes when a step ends.
        if (this.transform.position == target)
        {
            SetTargetPosition();
        }

        Moveing();
    }

    void SetTargetPosition()
    {
        prevPos = target;

        // Checked right, left, up, down; the first held key wins and returns, so bools checked
        // after it keep their old values. Holding Left clears isRight, sets isLeft and leaves isUp
        // and isDown unchanged.
        if (Input.GetKey(KeyCode.RightArrow))
        {
            target = transform.position + MOVEX;

            animator.SetBool(rightStr, true);
            return;
        }
        else
        {
            animator.SetBool(rightStr, false);
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            target = transform.position - MOVEX;

            animator.SetBool(leftStr, true);
            return;
        }
        else
        {
            animator.SetBool(leftStr, false);
        }

        if (Input.GetKey(KeyCode.UpArrow))
        {
            target = transform.position + MOVEZ ;

            animator.SetBool(upStr, true);
            return;
        }
        else
        {
            animator.SetBool(upStr, false);
        }

        if (Input.GetKey(KeyCode.DownArrow))
        {
            target = transform.position - MOVEZ;

            animator.SetBool(downStr, true);
            return;
        }
        else
        {
            animator.SetBool(downStr, false);
        }

    }

    void Moveing()
    {
        this.transform.position = Vector3.MoveTowards(this.transform.position, target, step * Time.deltaTime);
    }

}
