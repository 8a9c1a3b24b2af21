// Stand-ins for the camera-follow, mouse-look and bicycle scripts (not on this machine): SmoothFollow
// keeps its camera behind and above its target; SmoothMouseLook only holds state; BicycleCode rides
// the bicycle from the joystick axes while the player rides it.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10f;
    public float height = 5f;

    void LateUpdate()
    {
        if (!target)
        {
            return;
        }
        transform.position = target.position - target.forward * distance + Vector3.up * height;
        transform.LookAt(target);
    }
}

public class SmoothMouseLook : MonoBehaviour
{
}

// "Joystick_Vertical" pedals forward (or back) towards a top speed, kept in bikeSpeed;
// "Joystick_Horizontal" steers while it moves. The bicycle's body is kinematic: it moves itself.
public class BicycleCode : MonoBehaviour
{
    public GameObject currentCycleRider;
    public Transform pedExit;
    public bool isPlayerRiding;
    public float bikeSpeed;

    const float TopSpeed = 8f, Acceleration = 4f, TurnRadius = 4f;

    void FixedUpdate()
    {
        if (!isPlayerRiding)
        {
            return;
        }
        bikeSpeed = StickDriving.Speed(bikeSpeed, TopSpeed, Acceleration);
        StickDriving.Steer(transform, bikeSpeed, TurnRadius);
        transform.position = transform.position + transform.forward * (bikeSpeed * Time.deltaTime);
    }
}
