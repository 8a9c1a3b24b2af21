/*
 * A blood effect that shows itself for about 0.4 seconds and then deactivates.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class Blood : MonoBehaviour
    {
        float counterBeforeDisableBlood = 0.4f;

        public void Show()
        {
            gameObject.SetActive(true);

            // The timer resets on every Show, so a hit during display extends it.
            counterBeforeDisableBlood = 0.4f;
        }

        // Update is called once per frame
        void Update()
        {
            // The check runs before the subtraction, so the object hides on the first frame after
            // the counter drops to zero or below.
            if (counterBeforeDisableBlood <= 0)
            {
                gameObject.SetActive(false);
            }
            counterBeforeDisableBlood -= Time.deltaTime;
        }
    }
}
