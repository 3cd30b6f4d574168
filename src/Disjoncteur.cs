/*
 * Models a breaker that trips itself after spending the cooldown time switched on, and that the
 * player switches back on. Update adds time only while the breaker is on and not paused. Past the
 * cooldown it calls DisjoncteurOFF with the message shown, resets the timer and unlocks a text.
 * Switching off or on swaps the two post-process objects, toggles the house lights, sets the
 * player and exterior lights to the opposite of the breaker state, drives the animator flag and
 * plays a random clip.
 */
using UnityEngine;
using HighlightingSystem;

public class Disjoncteur : MonoBehaviour
{
    public float cooldown = 30.0f;

    public bool isON = true;

    public GameObject m_postProcessON;

    public GameObject m_postProcessOFF;

    public AudioClip[] m_disjoncteurClip;

    public Message_Tuto m_message;

    public Light lightPlayer;
    public Light lightExterior;
    public Light[] houseLight;

    /// <summary>
    /// Stays true until the first DisjoncteurON call, so the flashing and see-through highlight are
    /// only applied by shutdowns that come before it.
    /// </summary>
    private bool firstShutDown = true;

    private AudioSource m_source;

    private Animator m_anims;

    [HideInInspector]
    public float timer;

    private bool m_pause;

    public Hole_Text lightText;

    // Start is called before the first frame update
    void Start()
    {
        m_postProcessON.SetActive(true);
        m_postProcessOFF.SetActive(false);
        m_source = GetComponent<AudioSource>();
        m_anims = GetComponent<Animator>();
        // The player and exterior lights are on only while the breaker is off.
        lightPlayer.enabled = !isON;
        lightExterior.enabled = !isON;
    }

    // Active le disjoncteur
    public void DisjoncteurON()
    {
        if (!isON)
        {
            isON = true;
            m_postProcessON.SetActive(true);
            m_postProcessOFF.SetActive(false);
            foreach (var light in houseLight)
            {
                light.enabled = true;
            }
            m_message.HideText();
            lightPlayer.enabled = !isON;
            lightExterior.enabled = !isON;
            m_anims.SetBool("DisjoncteurOn", true);
            // Random.Range with int arguments excludes the upper bound, so any index from 0 to
            // Length-1 can be picked. With an empty array, no clip plays.
            if (m_disjoncteurClip.Length >= 1) { m_source.PlayOneShot(m_disjoncteurClip[Random.Range(0, m_disjoncteurClip.Length)], 1); }

        }

        if(firstShutDown)
        {
            gameObject.GetComponent<Highlighter>().FlashingOff();

            firstShutDown = false;
        }


    }

    // Desactive le disjoncteur
    public void DisjoncteurOFF(bool showUI)
    {
        if(isON)
        {
            isON = false;
            m_postProcessON.SetActive(false);
            m_postProcessOFF.SetActive(true);
            foreach (var light in houseLight)
            {
                light.enabled = false;
            }
            if (showUI)
            {
                m_message.ShowText();
            }
            lightPlayer.enabled = !isON;
            lightExterior.enabled = !isON;
            m_anims.SetBool("DisjoncteurOn", false);
            if (m_disjoncteurClip.Length >= 1) { m_source.PlayOneShot(m_disjoncteurClip[Random.Range(0, m_disjoncteurClip.Length)], 2); }

            if (firstShutDown)
            {
                gameObject.GetComponent<Highlighter>().FlashingOn(Color.white, Color.red);
                gameObject.GetComponent<Highlighter>().SeeThroughOn();
            }
         }
    }

    // Chronometre le temps avant que le disjoncteur s'enclenche (dans le game)
    private void Update()
    {
        if (!m_pause)
        {
            if (isON)
            {
                timer += Time.deltaTime;
            }

            if (isON && timer > cooldown)
            {
                DisjoncteurOFF(true);
                timer = 0;
                lightText.UnLockText();
            }
        }
    }

    // Met le chronometre en pause avec le menu
    public void Pause()
    {
        m_pause = true;
    }

    // Reprend le chronometre avec le menu
    public void Resume()
    {
        m_pause = false;
    }
}
