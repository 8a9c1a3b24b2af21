/*
 * Plays sound effects through the one AudioSource on this GameObject, which RequireComponent
 * guarantees exists. PlayOneShot lets overlapping clips play without cutting each other off.
 * Instance is found with FindObjectOfType, never set in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{
    private AudioSource m_AudioSource;
    private static SoundManager m_Instance;


    [SerializeField]
    AudioClip m_PopUpAudio;
    public AudioClip footStep;

    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<SoundManager>();
            }

            return m_Instance;
        }
    }

    // Use this for initialization
    void Awake ()
    {
        m_AudioSource = GetComponent<AudioSource>();
    }


    public void PlayOneShot(AudioClip audioClip)
    {
        m_AudioSource.PlayOneShot(audioClip);
    }

    public void PlayPopUpAudio()
    {
        m_AudioSource.PlayOneShot(m_PopUpAudio);
    }
}
