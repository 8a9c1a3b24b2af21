/*
 * Fades a blood overlay in and out over the HUD whenever the player is hurt, with its strength
 * tied to the player's remaining life.
 */
using UnityEngine;
using System.Collections;

public class BloodController : MonoBehaviour {
	private CanvasGroup m_CanvasGroup;
	private ZENVOVIK.Pedestrian m_Player;
	[SerializeField]
	private float m_AlphaSpeed;

	private void Awake()
	{
		m_CanvasGroup = GetComponent<CanvasGroup> ();
		m_Player = GameObject.FindGameObjectWithTag ("Player").GetComponent<ZENVOVIK.Pedestrian> ();
	}
	private void OnEnable()
	{
		m_CanvasGroup.alpha = 0f;
	}
	public void ShowBlood()
	{	
		// Stopping first lets a new hit restart the fade instead of running two fades at once.
		StopAllCoroutines ();
		gameObject.SetActive (true);
		StartCoroutine (WaitAndDecreaseAlpha (0.1f));
	}
	private IEnumerator WaitAndDecreaseAlpha(float waitTime)
	{
		float alpha = 0f;
		// Target alpha is capped at 0.5 above 50 life; below that it grows with damage, e.g. life
		// 20 gives 1 - 0.2 = 0.8.
		if (m_Player.life > 50) {
			alpha = 0.5f;
		} else {
			alpha = 1f - m_Player.life / 100f;
		}
		while (m_CanvasGroup.alpha < alpha) {
			m_CanvasGroup.alpha += m_AlphaSpeed * Time.deltaTime;
			yield return null;
		}
			m_CanvasGroup.alpha = alpha;

		yield return new WaitForSeconds (waitTime);
		while (m_CanvasGroup.alpha > 0f) {
			m_CanvasGroup.alpha -= m_AlphaSpeed * Time.deltaTime;
			yield return null;
		}
		m_CanvasGroup.alpha = 0f;
		gameObject.SetActive (false);
	}
}
