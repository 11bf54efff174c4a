/*
 * Manages three Cinemachine virtual cameras through their priorities. vCam1 and vCam2 are toggled
 * by the SwitchCam button, and activeCam records which of them was chosen last. vCam3 is a
 * scripted camera that other components place, tune through its composer, or bring live for a fall
 * death. Every frame, objects tagged "Ability" are turned to face the active camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
public class SwitchCam : MonoBehaviour
{
	public CinemachineVirtualCamera vCam1;
    public CinemachineVirtualCamera vCam2;
	public CinemachineVirtualCamera vCam3;

    private GameObject activeCam;
    private GameObject[] childCams;
    GameObject player;
    GameObject[] AbilityItems;
    // Start is called before the first frame update
    void Start()
    {
        childCams = new GameObject[3];
        childCams[0] = vCam1.VirtualCameraGameObject;
        childCams[1] = vCam2.VirtualCameraGameObject;
        childCams[2] = vCam3.VirtualCameraGameObject;
		// At 50, vCam3 outranks the other two at 0 and is live first, even though activeCam starts
		// as vCam1.
		vCam3.Priority = 50;
		vCam1.Priority = 0;
        vCam2.Priority = 0;
        activeCam = vCam1.VirtualCameraGameObject;
        player = GameObject.FindGameObjectWithTag("Player");
        AbilityItems = GameObject.FindGameObjectsWithTag("Ability");
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetButtonDown("SwitchCam"))
        {
            // With both at 0 at the start, the first press takes the else branch and sets vCam1 to
            // 100; 100 outranks vCam3's 50, so either toggle takes over from vCam3.
            if(vCam1.Priority > vCam2.Priority)
            {
                vCam1.Priority = 0;
                vCam2.Priority = 100;
                activeCam = vCam2.VirtualCameraGameObject;
                Debug.Log("vcam2");
            }
            else
            {
                vCam1.Priority = 100;
                vCam2.Priority = 0;
                activeCam = vCam1.VirtualCameraGameObject;
                Debug.Log("vcam1");
            }
        }
        foreach(GameObject it in AbilityItems)
        {
            // A destroyed item makes the array refresh and ends this frame's loop, so the items
            // turn again from the next frame.
            if(it==null)
            {
                AbilityItems = GameObject.FindGameObjectsWithTag("Ability");
                return;
            }
            it.transform.LookAt(activeCam.transform.position);
        }
    }

    void LateUpdate()
    {

    }

    public void SetVCam3Pos(Vector3 pos, Transform lookAt)
    {
        GameObject vCam3c = vCam3.VirtualCameraGameObject;
        vCam3c.transform.position = pos;
        vCam3c.transform.LookAt(lookAt.position);

        // Setting the LookAt target makes Cinemachine keep aiming at it after the manual placement
        // above.
        vCam3.LookAt = lookAt.transform;
    }
    
    public void SetVCam3DeadZone(float width, float height)
    {
        // Both setters need a CinemachineComposer in vCam3's aim stage; GetCinemachineComponent
        // returns null without one.
        vCam3.GetCinemachineComponent<CinemachineComposer>().m_DeadZoneWidth = width;
		vCam3.GetCinemachineComponent<CinemachineComposer>().m_DeadZoneHeight = height;

	}
	public void SetVCam3Damping(float horizontal, float vertical)
	{
		vCam3.GetCinemachineComponent<CinemachineComposer>().m_HorizontalDamping = horizontal;
		vCam3.GetCinemachineComponent<CinemachineComposer>().m_VerticalDamping = vertical;

	}

	/// <summary>
	/// Progress is measured with Time.timeSinceLevelLoad. For example, with duration 2, after 1 s
	/// elapsed is 0.5 and the offset is halfway; Lerp clamps past 1, so the last frame lands on
	/// targetOffset.
	/// </summary>
	public IEnumerator VCam3_moveTrackObjOffset(Vector3 firstOffset, Vector3 targetOffset, float duration)
	{

		var composer = vCam3.GetCinemachineComponent<CinemachineComposer>();
		composer.m_TrackedObjectOffset = firstOffset;
		float elapsed = 0.0f;
		float start = Time.timeSinceLevelLoad;
		while (elapsed < 1f)
		{
			float timeElapsed = Time.timeSinceLevelLoad - start;
			elapsed = timeElapsed / duration;

			composer.m_TrackedObjectOffset = Vector3.Lerp(firstOffset, targetOffset, elapsed);
			yield return null;
		}
	}

    public void SetFallDeathCam()
	{
		// Moving vCam3 onto the current camera before raising it to 100 makes the fall view start
		// from the same viewpoint.
		vCam3.VirtualCameraGameObject.transform.position = activeCam.transform.position;
		SetPriority(0, 0, 100);
	}

	public void SetPriority(int v1, int v2, int v3)
	{
		vCam1.Priority = v1;
		vCam2.Priority = v2;
		vCam3.Priority = v3;
	}

	/// <summary>
	/// Only the button toggle updates this; SetFallDeathCam and SetPriority leave it unchanged.
	/// </summary>
	public GameObject GetActiveCam()
    {
        return activeCam;
    }

    public GameObject[] GetChildCams()
    {
        return childCams;
    }
}
