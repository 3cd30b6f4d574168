using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioEvent : MonoBehaviour
{
    public AudioSource m_Source;

    public AudioClip m_clip;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any Inspector assignment; RequireComponent guarantees an AudioSource here.
        m_Source = GetComponent<AudioSource>();
    }

    public void PlayClip()
    {
        m_Source.PlayOneShot(m_clip);
    }

}
