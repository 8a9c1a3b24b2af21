/*
 * Floating touch joystick. A press anywhere in this area moves the joystick background under the
 * finger and passes press, drag and release on to the CrossPlatformInput Joystick. While touched,
 * the joystick fades up to full alpha; after release it fades down to m_MinAlpha and then returns
 * to its resting position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(CanvasGroup))]
public class JoystickArea : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IDragHandler 
{
	[SerializeField]
	private CanvasGroup m_JoystickCanvas;
	[SerializeField]
	private RectTransform m_JoystickBG;
	[SerializeField]
	private Joystick m_MobileJoystick;
	public bool m_IsJoystickEnabled;
	[SerializeField]
	private float m_AlphaSpeed;
	private Vector2 m_originalPosition;
	[SerializeField]
	private float m_MinAlpha;

    private void Awake()
    {
		// The resting position is taken in Awake; OnDisable and the end of each fade-out put the
		// background back there.
		m_originalPosition = m_JoystickCanvas.transform.position;
    }

    void OnEnable() {
		m_JoystickCanvas.alpha = m_MinAlpha;
	}

	void OnDisable()
	{
		m_IsJoystickEnabled = false;
		m_JoystickCanvas.alpha = m_MinAlpha;
		m_JoystickBG.position = m_originalPosition;

	}

	public void OnPointerDown(PointerEventData data)
	{
		// The background jumps to the touch point before the press is passed on.
		m_JoystickBG.position = data.position;
		m_MobileJoystick.OnPointerDown (data);
		m_IsJoystickEnabled = true;
	}

	public void OnPointerUp(PointerEventData data)
	{
		m_IsJoystickEnabled = false;
		m_MobileJoystick.OnPointerUp (data);
	}

	public void OnDrag(PointerEventData data)
	{
		m_IsJoystickEnabled = true;
		m_MobileJoystick.OnDrag (data);
	}

	void Update()
	{
		if (m_IsJoystickEnabled) {
			if (m_JoystickCanvas.alpha < 1) {
				m_JoystickCanvas.alpha += Time.deltaTime * m_AlphaSpeed;
			}
		} else {
			// Alpha moves m_AlphaSpeed per second. With speed 4 and m_MinAlpha 0.2, a full
			// fade-out takes about 0.2 s, after which the background snaps home.
			if(m_JoystickCanvas.alpha > m_MinAlpha)
			{
				m_JoystickCanvas.alpha -= Time.deltaTime * m_AlphaSpeed;
			}
			else
			{
				m_JoystickBG.position = m_originalPosition;
			}
		}
	}
}
