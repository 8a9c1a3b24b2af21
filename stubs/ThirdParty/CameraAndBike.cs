// Stand-ins for the camera-follow, mouse-look and bicycle scripts (not on this machine): SmoothFollow
// keeps its camera behind and above its target; SmoothMouseLook and BicycleCode only hold state.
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

public class BicycleCode : MonoBehaviour
{
    public GameObject currentCycleRider;
    public Transform pedExit;
    public bool isPlayerRiding;
    public float bikeSpeed;
}
