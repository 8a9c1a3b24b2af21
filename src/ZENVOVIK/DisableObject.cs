/*
 * Switches its object off m_DisableTime seconds after each enable, using gameObject.Recycle when
 * m_Recylce is set and SetActive(false) otherwise.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class DisableObject : MonoBehaviour
    {
        [SerializeField]
        private float m_DisableTime;
        [SerializeField]
        private bool m_Recylce;

        private void OnEnable()
        {
            // Invoke finds the method by its name, so renaming Disable would stop the call.
            Invoke("Disable", m_DisableTime);
        }

        void Disable()
        {
            if(m_Recylce)
            {
                gameObject.Recycle();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
