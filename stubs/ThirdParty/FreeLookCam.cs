// Stand-in for the project's modified Standard Assets FreeLookCam (not on this machine): no camera
// rig; while enabled it turns the object it is mounted on (the hero) about the up axis by the look
// touchpad's horizontal axis times turnSpeed, in degrees a frame.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Cameras
{
    public class FreeLookCam : MonoBehaviour
    {
        public float turnSpeed = 1.5f;
        public bool isPlayerFlying;

        void Update()
        {
            float turn = CrossPlatformInputManager.GetAxis("MoveTouchpad_X") * turnSpeed;
            if (turn != 0f && transform.parent != null)
            {
                transform.parent.Rotate(new Vector3(0f, turn, 0f));
            }
        }
    }
}
