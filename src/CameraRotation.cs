/*
 * Camera follow that runs each LateUpdate, after targets have moved for the frame. It places the
 * camera m_Distance behind m_Target along a yaw-only direction, optionally orbits it, and finally
 * aims at m_Target2. The yaw starts from the camera's own current yaw. With damping on, that yaw
 * is eased toward the target's yaw; without damping it is kept as it is.
 */
using UnityEngine;

public class CameraRotation : MonoBehaviour
{
    [SerializeField]
    private Transform m_Target, m_Target2;
    [SerializeField]
    private float m_Distance = 0f;
    [SerializeField]
    private float m_Height = 0f;
    [SerializeField]
    private float m_RotatedSpeed = 0f;
    [SerializeField]
    private float m_Damping = 0f;
    [SerializeField]
    private bool m_IsWithDamping = false;
    [SerializeField]
    private bool m_RotateCamera = false;

    float m_WantedRotAngle, m_CurrentRotAngle, m_WantedHeight,m_CurrentHeight;
    Quaternion m_CurrentRot;
    private void LateUpdate()
    {
       
            m_WantedRotAngle = m_Target.eulerAngles.y;
            m_WantedHeight = m_Target.position.y + m_Height;
            m_CurrentRotAngle = transform.eulerAngles.y;
            m_CurrentHeight = transform.position.y;
        
            if (m_IsWithDamping)
            {
                // LerpAngle takes the short way round 360, so a yaw of 350 easing toward 10 passes
                // through 0. A factor of m_Damping * deltaTime ties the easing to elapsed time
                // rather than frame count.
                m_CurrentRotAngle = Mathf.LerpAngle(m_CurrentRotAngle, m_WantedRotAngle, m_Damping * Time.deltaTime);
                m_CurrentHeight = Mathf.Lerp(m_CurrentHeight, m_WantedHeight, m_Damping / 2 * Time.deltaTime);

                m_CurrentRot = Quaternion.Euler(0, m_CurrentRotAngle, 0);
                transform.position = m_Target.position;
                // The rotation is yaw-only, so the offset is horizontal and the camera sits level
                // with the target. For example, yaw 90 with distance 5 gives the target position
                // minus (5, 0, 0).
                transform.position -= m_CurrentRot * Vector3.forward * m_Distance;
            }
            else
            {
                m_CurrentRot = Quaternion.Euler(0, m_CurrentRotAngle, 0);
                transform.position = m_Target.position;
                transform.position -= m_CurrentRot * Vector3.forward * m_Distance;
            }
        
            // After placement, RotateAround swings the camera about the target's vertical axis by
            // m_RotatedSpeed degrees per second.
            if (m_RotateCamera)
                transform.RotateAround(m_Target.position, Vector3.up, m_RotatedSpeed * Time.deltaTime);
        
        // LookAt runs last, so the final orientation always faces m_Target2 whatever the damping
        // or orbit steps did.
        transform.LookAt(m_Target2.position);
    }
}
