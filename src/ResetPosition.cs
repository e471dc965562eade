using UnityEngine;

/// <summary>
/// Remembers where its object stood when it woke, so a new run can put it back there.
/// </summary>
public class ResetPosition : MonoBehaviour
{
    Vector3 startPosition;
    Quaternion startRotation;

    void Awake()
    {
        startPosition = transform.position;
        startRotation = transform.rotation;
    }

    public void Reset()
    {
        transform.position = startPosition;
        transform.rotation = startRotation;
    }
}
