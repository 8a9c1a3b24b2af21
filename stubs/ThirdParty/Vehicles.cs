// Stand-in for the Randomation Vehicle Physics car classes (not on this machine): no wheel physics;
// VehicleParent reports the Rigidbody's speed and keeps the e-brake and grounded-wheel count.
using UnityEngine;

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
        velMag = rb != null ? rb.velocity.magnitude : 0f;
    }
}

public class VehicleAssist : MonoBehaviour
{
}

public class BasicInput : MonoBehaviour
{
}

public class FollowAI : MonoBehaviour
{
}
