/*
 * Moves the object freely on X/Z with WASD at moveSpeed units per second.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField]
    private float moveSpeed = 5.0f;

    [SerializeField]
    private Vector3 velocity;

    void Update()
    {
        velocity = Vector3.zero;

        if (Input.GetKey(KeyCode.W))
        {
            velocity.z += 1;
        }
        if (Input.GetKey(KeyCode.A))
        {
            velocity.x -= 1;
        }
        if (Input.GetKey(KeyCode.S))
        {
            velocity.z -= 1;
        }
        if (Input.GetKey(KeyCode.D))
        {
            velocity.x += 1;
        }

        // Normalizing keeps diagonals at the same speed: W+D gives (1,0,1), about (0.71,0,0.71)
        // before scaling. Opposite keys cancel to zero, so nothing moves. velocity ends up holding
        // this frame's displacement.
        velocity = velocity.normalized * moveSpeed * Time.deltaTime;
        if (velocity.magnitude > 0)
        {
            transform.position += velocity;
        }
    }
}
