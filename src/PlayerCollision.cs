/*
 * Rolls the player cube one cell per arrow press unless the probe on that side reports a wall.
 * Each probe sets its flag while a Wall-tagged collider stays in its trigger and clears it when
 * any collider leaves. PlayerMove then shifts all four probes one cube width ahead. It tips the
 * cube 90 degrees about its bottom leading edge over several frames, ignoring input until the roll
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DownCollision : MonoBehaviour
{
    public bool DownCol;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void OnTriggerStay(Collider collider)
    {

        // Only a Wall-tagged collider sets the flag; other colliders inside leave it as it is.
        if (collider.gameObject.tag == "Wall")
        {
            DownCol = true;
        }
    }

    void OnTriggerExit(Collider collider)
    {
        // Any collider leaving clears the flag even if a wall still overlaps; OnTriggerStay sets
        // it again on the next physics step while one does.
        DownCol = false;

    }
}

public class LeftCollision : MonoBehaviour
{
    /// <summary>
    /// Left-side flag, set and cleared by the same trigger rule as DownCollision; each wall contact
    /// also logs.
    /// </summary>
    public bool LeftCol;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnTriggerStay(Collider collider)
    {
        if (collider.gameObject.tag == "Wall")
        {
            Debug.Log("Hit");
            LeftCol = true;
        }
    }

    void OnTriggerExit(Collider collider)
    {

        LeftCol = false;

    }
}

public class PlayerMove : MonoBehaviour
{
    /// <summary>
    /// Probe objects, one per arrow direction; each must carry the matching collision component for
    /// the reads in Update.
    /// </summary>
    public GameObject RightCol;
    public GameObject LeftCol;
    public GameObject UpCol;
    public GameObject DownCol;

    Vector3 rotatePoint = Vector3.zero;
    Vector3 rotateAxis = Vector3.zero;
    float cubeAngle;
    float cubeSizeHalf;
    bool isRotate;


    // Start is called before the first frame update
    void Start()
    {
        // Used both for the pivot offset and, doubled, for the one-width probe shift.
        cubeSizeHalf = transform.localScale.x / 2;
    }

    // Update is called once per frame
    void Update()
    {
        if(isRotate)
        {
            return;
        }

        // Else-if chain: at most one roll per frame, checked right, left, up, down.
        if (Input.GetKeyDown(KeyCode.RightArrow) && !RightCol.GetComponent<RightCollision>().RightCol)
        {
            RightMove();
        }

        else if (Input.GetKeyDown(KeyCode.LeftArrow ) && !LeftCol.GetComponent<LeftCollision>().LeftCol)
        {
            LeftMove();
        }

        else if (Input.GetKeyDown(KeyCode.UpArrow) && !UpCol.GetComponent<UpCollision>().UpCol)
        {
            UpMove();
        }

        else if (Input.GetKeyDown(KeyCode.DownArrow) && !DownCol.GetComponent<DownCollision>().DownCol)
        {
            DownMove();
        }
    }

    void DownMove()
    {
        rotatePoint = transform.position + new Vector3(0, -cubeSizeHalf, -cubeSizeHalf);
        rotateAxis = new Vector3(-1, 0, 0);

        // Translate moves each probe along its own local axes by one cube width, so the probes sit
        // around the destination cell while the cube is still rolling.
        RightCol.transform.Translate(0, 0, -cubeSizeHalf * 2);
        LeftCol.transform.Translate(0, 0, -cubeSizeHalf * 2);
        UpCol.transform.Translate(0, 0, -cubeSizeHalf * 2);
        DownCol.transform.Translate(0, 0, -cubeSizeHalf * 2);

        StartCoroutine(MoveCube());
    }

    void UpMove()
    {
        rotatePoint = transform.position + new Vector3(0, -cubeSizeHalf, cubeSizeHalf);
        rotateAxis = new Vector3(1, 0, 0);

        RightCol.transform.Translate(0, 0, cubeSizeHalf * 2);
        LeftCol.transform.Translate(0, 0, cubeSizeHalf * 2);
        UpCol.transform.Translate(0, 0, cubeSizeHalf * 2);
        DownCol.transform.Translate(0, 0, cubeSizeHalf * 2);

        StartCoroutine(MoveCube());
    }

    void RightMove()
    {
        // Pivot is the bottom-right edge. With scale 1 at (0,0.5,0): pivot (0.5,0,0), axis -Z, and
        // a 90-degree turn carries the centre to (1,0.5,0).
        rotatePoint = transform.position + new Vector3(cubeSizeHalf, -cubeSizeHalf, 0);
        rotateAxis = new Vector3(0, 0, -1);


        RightCol.transform.Translate(cubeSizeHalf * 2, 0, 0);
        LeftCol.transform.Translate(cubeSizeHalf * 2, 0, 0);
        UpCol.transform.Translate(cubeSizeHalf * 2, 0, 0);
        DownCol.transform.Translate(cubeSizeHalf * 2, 0, 0);

        StartCoroutine(MoveCube());
    }

    void LeftMove()
    {
        rotatePoint = transform.position + new Vector3(-cubeSizeHalf, -cubeSizeHalf, 0);
        rotateAxis = new Vector3(0, 0, 1);

        RightCol.transform.Translate(-cubeSizeHalf * 2, 0, 0);
        LeftCol.transform.Translate(-cubeSizeHalf * 2, 0, 0);
        UpCol.transform.Translate(-cubeSizeHalf * 2, 0, 0);
        DownCol.transform.Translate(-cubeSizeHalf * 2, 0, 0);

        StartCoroutine(MoveCube());
    }

    IEnumerator MoveCube()
    {
        isRotate = true;
        float sumAngle = 0;

        // Fifteen degrees per frame gives six frames per roll, whatever the frame time; the clamp
        // trims a final step that would pass 90.
        while (sumAngle < 90)
        {
            cubeAngle = 15;
            sumAngle = sumAngle + cubeAngle;
            if (sumAngle > 90)
            {
                cubeAngle = cubeAngle - (sumAngle - 90);
            }
            this.transform.RotateAround(rotatePoint, rotateAxis, cubeAngle);
            yield return null;


        }
        isRotate = false;
    }
}

public class RightCollision : MonoBehaviour
{
    /// <summary>
    /// Right-side flag, same trigger rule as DownCollision.
    /// </summary>
    public bool RightCol;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void OnTriggerStay(Collider collider)
    {
        if(collider.gameObject.tag == "Wall")
        {
            RightCol = true;
        }
    }

    void OnTriggerExit(Collider collider)
    {

        RightCol = false;

    }
}

public class UpCollision : MonoBehaviour
{
    /// <summary>
    /// Up-side flag, same trigger rule as DownCollision.
    /// </summary>
    public bool UpCol;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnTriggerStay(Collider collider)
    {
        if (collider.gameObject.tag == "Wall")
        {
            UpCol = true;
        }
    }

    void OnTriggerExit(Collider collider)
    {

        UpCol = false;

    }
}
