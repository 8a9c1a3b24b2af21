/*
 * Pulses the scale between 1 and 1.25 times its starting value, one cycle every half second; at
 * time 0.35 the factor is 1.15.
 */
using UnityEngine;

namespace ZENVOVIK {
    public class AutoScaler : MonoBehaviour {

        Vector3 baseScale;

        void Start() {
            baseScale = transform.localScale;
        }

        void Update() {
            float factor = 1f + Mathf.PingPong(Time.time, 0.25f);
            transform.localScale = factor*baseScale;
        }
    }
}
