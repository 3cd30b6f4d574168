/*
 * Plays random clips from m_clips at random intervals on the attached AudioSource, restarting its
 * coroutine until the parent's gamecontrolleur reports CantWin or CantLoose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayRandomSound : MonoBehaviour
{
    public float m_minDelay;
    public float m_maxDelay;
    public AudioClip[] m_clips;
    private AudioSource m_source;

    void Start()
    {
        m_source = GetComponent<AudioSource>();
        if(m_clips.Length > 0)
            StartCoroutine("RandomSound");
    }

    IEnumerator RandomSound()
    {
        if(m_source.isPlaying)
        {
            // If a clip is already playing, this pass waits a full clip length, not just the rest
            // of it, before checking again.
            yield return new WaitForSeconds(m_source.clip.length);
        }
        else
        {
            yield return new WaitForSeconds(Random.Range(m_minDelay, m_maxDelay));
            m_source.clip = m_clips[Random.Range(0,m_clips.Length)];
            m_source.Play();   
        }
        
        if(!this.transform.parent.GetComponent<gamecontrolleur>().CantWin && !this.transform.parent.GetComponent<gamecontrolleur>().CantLoose)
            StartCoroutine("RandomSound");
    }
}
