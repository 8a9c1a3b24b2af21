/*
 * Keeps minimap icons within a 130-unit radius of the player, measured on the horizontal plane.
 * Start records each icon's world position. Then, every frame while mainChar is set, each active
 * icon beyond the radius is pinned to the circle's edge in the direction of its recorded position,
 * and icons back in range return to their anchor. Every active icon is also turned to match the
 * minimap camera's rotation.
 */
using UnityEngine;
using ZENVOVIK;

public class IconManager : MonoBehaviour {

    [SerializeField]
    private Transform[] m_Icons;
    [HideInInspector]
    public Transform mainChar;
    [SerializeField]
    private Transform m_MiniMapCamTransform;


    private Vector3[] m_OriginalPosition;

    /// <summary>
    /// Icons at index 3 and above get the mission-icon handling in Update; lower indices return to
    /// their fixed recorded position.
    /// </summary>
    private float m_MissionIconStartIndex = 3;

	// Use this for initialization
	void Start () {

        m_OriginalPosition = new Vector3[m_Icons.Length];

        for (int i = 0; i < m_Icons.Length; i++)
        {
            m_OriginalPosition[i] = m_Icons[i].position;
        }
	}



    private void Update()
    {
        if (mainChar)
        {
            for (int i = 0; i < m_Icons.Length; i++)
            {
                if (m_Icons[i].gameObject.activeSelf)
                {
                    // The player point takes the icon's recorded height, so only the x and z
                    // differences count toward distance.
                    Vector3 playerPosition = new Vector3(mainChar.position.x, m_OriginalPosition[i].y, mainChar.position.z);

                    float distance = Vector3.Distance(m_OriginalPosition[i], playerPosition);

                    if (distance < Constant.ICON_DISTANCE)
                    {
                       
                        // Mission icons snap to their parent's x and z and record that spot as
                        // their new anchor, so the anchor follows a moved parent.
                        if (i >= m_MissionIconStartIndex )
                        {
                            m_Icons[i].localPosition = new Vector3(0f, m_Icons[i].localPosition.y, 0f);
                            m_OriginalPosition[i] = m_Icons[i].position;
                        } else
                        {
                            m_Icons[i].position = m_OriginalPosition[i];
                        }
                    }
                    else
                    {
                        // For example, with the anchor at (200, y, 0) and the player at (0, 0, 0),
                        // the distance of 200 exceeds 130 and the direction is (1, 0, 0), so the
                        // icon moves to (130, current y, 0).
                        Vector3 newPosDirection = (m_OriginalPosition[i] - playerPosition).normalized;
                        Vector3 newPos = mainChar.position + (Constant.ICON_DISTANCE * newPosDirection);
                        newPos.y = m_Icons[i].position.y;
                       

                        m_Icons[i].position = newPos;
                    }
                    m_Icons[i].rotation = m_MiniMapCamTransform.rotation;
                }

            }
        }
    }
}
