// Host scene component: stands for the character script that test3's Walker carries in the game's
// scene. I, J, K and L walk it through its CharacterController, and gravity pulls it each frame.
using UnityEngine;

public class WalkerControl : MonoBehaviour
{
    const float Speed = 2f;
    CharacterController controller;
    float fall;

    void Start() => controller = GetComponent<CharacterController>();

    void Update()
    {
        Vector3 walk = Vector3.zero;
        if (Input.GetKey(KeyCode.I)) walk += Vector3.forward;
        if (Input.GetKey(KeyCode.K)) walk += Vector3.back;
        if (Input.GetKey(KeyCode.J)) walk += Vector3.left;
        if (Input.GetKey(KeyCode.L)) walk += Vector3.right;
        fall -= 9.81f * Time.deltaTime;
        if ((controller.Move((walk * Speed + Vector3.up * fall) * Time.deltaTime) & CollisionFlags.Below) != 0) fall = 0;
    }
}
