using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class EndEffect : MonoBehaviour
{
    public string m_NextScene;

    public Color m_colorStart;
    private Image m_bg;

    public bool HideMouseOnStart;

    public bool skip;

    private bool isEnding;

    private AudioSource m_source;

    public bool playEndSound=true;

    // Start is called before the first frame update
    void Start()
    {
        m_bg = GetComponent<Image>();
        m_source = GetComponent<AudioSource>();
        m_bg.color = m_colorStart;
        if (HideMouseOnStart)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else
        {
            // Unlocked so menu and skip screens can be clicked.
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !isEnding && skip)
        {
            EndScene();
        }
    }

    public void EndScene()
    {
        // isEnding stops Escape from starting a second ending.
        isEnding = true;
        m_bg.color = Color.black;
        StartCoroutine("PlayEndSound");
    }

    private IEnumerator PlayEndSound()
    {
        // Loading starts at once and activation is not held back, so the scene can switch before
        // the sound ends.
        AsyncOperation asyncLoad=SceneManager.LoadSceneAsync(m_NextScene);
       
        if (playEndSound)
        {
            // m_source must exist when playEndSound is set.
            m_source.Play();
        }
        else // si pas de son on attend deux seconde
        {
            // With no end sound, a fixed 2 s wait is used instead.
            yield return new WaitForSeconds(2);

        }
        // Waits the full clip length, not the time left.
        if (m_source != null && m_source.isPlaying)
        {
            yield return new WaitForSeconds(m_source.clip.length); // attend la fin du son a utilser pour la sortie de la maison 
        }
        // Wait until the asynchronous scene fully loads
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }
}
