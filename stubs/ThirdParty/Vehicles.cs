// Stand-in for the Randomation Vehicle Physics car classes (not on this machine): no wheel physics.
// BasicInput drives the car from the game's joystick axes through its Rigidbody while enabled;
// VehicleParent reports the Rigidbody's speed, keeps the grounded-wheel count and, while the
// e-brake is on, stops the body.
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class VehicleParent : MonoBehaviour
{
    public float velMag;
    public int groundedWheels;
    public float ebrakeInput;

    public void SetEbrake(float f)
    {
        ebrakeInput = f;
    }

    void FixedUpdate()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb != null && ebrakeInput > 0f)
        {
            rb.velocity = new Vector3(0f, rb.velocity.y, 0f);
        }
        velMag = rb != null ? rb.velocity.magnitude : 0f;
    }
}

public class VehicleAssist : MonoBehaviour
{
}

// While the player drives: "Joystick_Vertical" speeds the car up along its forward (or reverses it)
// towards a top speed, "Joystick_Horizontal" turns it while it moves; the e-brake is off.
public class BasicInput : MonoBehaviour
{
    const float TopSpeed = 20f, Acceleration = 8f, TurnRadius = 8f;

    void FixedUpdate()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb == null || rb.isKinematic)
        {
            return;
        }
        GetComponent<VehicleParent>().SetEbrake(0f);
        float speed = StickDriving.Speed(Vector3.Dot(rb.velocity, transform.forward), TopSpeed, Acceleration);
        StickDriving.Steer(transform, speed, TurnRadius);
        rb.velocity = transform.forward * speed + new Vector3(0f, rb.velocity.y, 0f);
    }
}

public class FollowAI : MonoBehaviour
{
}

// What the car and bicycle stand-ins share: the speed moves by the acceleration towards the stick's
// share of the top speed; full lock turns on a circle of the given radius (the other way in reverse).
internal static class StickDriving
{
    internal static float Speed(float speed, float topSpeed, float acceleration)
    {
        float target = CrossPlatformInputManager.GetAxis(Joystick.VerticalAxis) * topSpeed;
        float step = acceleration * Time.deltaTime;
        return Math.Abs(target - speed) <= step ? target : speed + Math.Sign(target - speed) * step;
    }

    internal static void Steer(Transform vehicle, float speed, float turnRadius)
    {
        float steer = CrossPlatformInputManager.GetAxis(Joystick.HorizontalAxis);
        vehicle.Rotate(new Vector3(0f, steer * speed / turnRadius * Mathf.Rad2Deg * Time.deltaTime, 0f));
    }
}
