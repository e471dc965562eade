using UnityEngine;

/// <summary>
/// Follows the target each physics step: it moves toward it and turns toward the way the target
/// moves (followVelocity) or else the way it faces, each by its speed times the step of the way.
/// </summary>
public class CameraFolowTarger : MonoBehaviour
{
    public Transform target;
    public bool followVelocity;
    public float turnSpeed = 1f;
    public float moveSpeed = 50;

    Vector3 lastTargetPosition;

    void FixedUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, target.position, moveSpeed * Time.deltaTime);
        float heading = target.rotation.eulerAngles.y;
        Vector3 moved = target.position - lastTargetPosition;
        if (followVelocity && moved.magnitude > 0)
        {
            heading = Mathf.Atan2(moved.x, moved.z) * Mathf.Rad2Deg;
        }
        float y = Mathf.LerpAngle(transform.rotation.eulerAngles.y, heading, turnSpeed * Time.deltaTime);
        transform.rotation = Quaternion.Euler(0, y, 0);
        lastTargetPosition = target.position;
    }
}
