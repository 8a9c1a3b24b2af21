// Stand-in for Unity's AudioSource and AudioClip (Unity is not on this machine): there is no audio
// output; a source only keeps its settings and whether it is playing.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized]
        private bool m_Playing;

        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get { return m_Playing; } }

        // Clips have no length here, so a source plays until Stop.
        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        // A one-shot does not change isPlaying, and nothing is heard.
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
