/*
 * Copies the main camera's rotation every frame, after all Update calls.
 */
using UnityEngine;

public class EnemyHPRotate : MonoBehaviour
{
    void LateUpdate()
    {
        transform.rotation = Camera.main.transform.rotation;
    }
}
