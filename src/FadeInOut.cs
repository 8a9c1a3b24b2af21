/*
 * Fades this object's CanvasGroup in or out each time the object is enabled. OnEnable snaps alpha
 * to the start value for the chosen FadeType, Update moves it by m_FadeFactor per second, and at
 * the end value the object can switch itself off. Any other FadeType leaves alpha untouched.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class FadeInOut : MonoBehaviour
{
    [SerializeField]
	private FadeType type;

	CanvasGroup m_CanvasGroup;
	[SerializeField]
	private float m_FadeFactor;
    [SerializeField]
    private bool m_AutomaticDisable;

    /// <summary>
    /// The cache is filled in Awake because OnEnable, which runs after Awake, already writes to
    /// m_CanvasGroup.
    /// </summary>
    private void Awake()
    {
        m_CanvasGroup = GetComponent<CanvasGroup>();
    }
    private void OnEnable()
    {
        switch (type)
        {
            case FadeType.FadeIn:
                m_CanvasGroup.alpha = 0.0f;
                break;
            case FadeType.FadeOut:
                m_CanvasGroup.alpha = 1.0f;
                break;
            default:
                break;
        }
    }

    private void OnDisable()
    {
    }

    void Update ()
	{
        switch (type)
        {
            case FadeType.FadeIn:
                // With m_FadeFactor 2, alpha climbs about 2 per second, so a fade in from 0 ends
                // after roughly half a second. Without m_AutomaticDisable the object stays on at
                // full alpha while Update keeps testing.
                if (m_CanvasGroup.alpha >= 1.0f)
                {
                    if(m_AutomaticDisable)
                    {
                        gameObject.SetActive(false);
                    }
                }
                else
                {
                    m_CanvasGroup.alpha += m_FadeFactor * Time.deltaTime;
                }
                break;
            case FadeType.FadeOut:
                // Mirrors the fade in: from 1 at factor 2 it reaches 0 in about half a second and
                // then disables itself if m_AutomaticDisable is set.
                if (m_CanvasGroup.alpha <= 0.0f)
                {
                    if(m_AutomaticDisable)
                    {
                        gameObject.SetActive(false);
                    }
                }
                else
                {
                    m_CanvasGroup.alpha -= m_FadeFactor * Time.deltaTime;
                }
                break;
        }

    }
}
