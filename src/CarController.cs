using UnityEngine;

/// <summary>
/// Drives the car on flat ground: the throttle pushes it along its heading, input against the motion
/// brakes it to a stop, rolling resistance slows it, and steering turns it in proportion to its speed.
/// </summary>
public class CarController : MonoBehaviour
{
    // Metres per second squared at full input.
    public float motorAcceleration = 8f;
    public float brakeDeceleration = 10f;
    public float rollingResistance = 1f;
    // Kilometres per hour, forward and backward.
    public float topSpeed = 60f;
    // Degrees of heading per metre driven at full lock.
    public float turnRate = 3f;

    // Metres per second along the heading, negative backward.
    float velocity;

    public float CurrentSpeed
    {
        get { return velocity * 3.6f; }
    }

    public float RevsFactor
    {
        get { return Mathf.Clamp01(Mathf.Abs(CurrentSpeed) / topSpeed); }
    }

    /// <summary>
    /// Acts for one physics step: accel -1..1 pushes forward or backward, steering -1..1 turns.
    /// </summary>
    public void Move(float steering, float accel)
    {
        if (accel * velocity < 0)
        {
            velocity = Mathf.MoveTowards(velocity, 0, Mathf.Abs(accel) * brakeDeceleration * Time.deltaTime);
        }
        else
        {
            velocity = Mathf.Clamp(velocity + accel * motorAcceleration * Time.deltaTime, -topSpeed / 3.6f, topSpeed / 3.6f);
        }
        Vector3 angles = transform.rotation.eulerAngles;
        transform.rotation = Quaternion.Euler(angles.x, angles.y + steering * turnRate * velocity * Time.deltaTime, angles.z);
    }

    void FixedUpdate()
    {
        velocity = Mathf.MoveTowards(velocity, 0, rollingResistance * Time.deltaTime);
        float heading = transform.rotation.eulerAngles.y * Mathf.Deg2Rad;
        transform.position = transform.position + new Vector3(Mathf.Sin(heading), 0, Mathf.Cos(heading)) * (velocity * Time.deltaTime);
    }

    void OnDisable()
    {
        // A deactivated body stands still when it comes back.
        velocity = 0;
    }
}
