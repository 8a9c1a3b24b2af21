// Stand-in for the project's modified Standard Assets FreeLookCam (not on this machine): keeps the
// two fields the code sets; no camera rig.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class FreeLookCam : MonoBehaviour
    {
        public float turnSpeed = 1.5f;
        public bool isPlayerFlying;
    }
}
