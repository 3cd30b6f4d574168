/*
 * Drives the main menu. On enable it reads the saved layout, loads the Options scene additively
 * and closes that menu once it has loaded. On start it frees the cursor and removes objects tagged
 * music. Hover handlers tint a button's Image and text, and Options pauses the objects under the
 * parent and opens the options menu. PLAY fades the screen and music before loading the intro
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuButton : MonoBehaviour
{
    public Color m_colorHiglight;
    public Fade m_fade;
    public float m_fadeDuration;
    public AudioSource m_MusicSource;
    [HideInInspector] public bool qwerty = true;

    private void OnEnable()
    {
        // The layout flag follows the saved keys, as Options.ForceInputValue reads them.
        qwerty = PlayerPrefs.GetString("forward", "null") != "z";
        // Loading options scene
        if (!SceneManager.GetSceneByName("Options").isLoaded)
        {
            SceneManager.LoadScene("Options", LoadSceneMode.Additive);

            // Subscribed after the call because an additive LoadScene finishes in a later frame;
            // OnSceneLoaded then closes the menu, and OnDisable removes the handler.
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        // If scene is already loaded, close options, in case
        else
        {
            // The Options component is read from the scene's first root object, as in
            // gamecontrolleur.
            SceneManager.GetSceneByName("Options").GetRootGameObjects()[0].GetComponent<Options>().QuitOption();
        }
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene == SceneManager.GetSceneByName("Options"))
        {
            SceneManager.GetSceneByName("Options").GetRootGameObjects()[0].GetComponent<Options>().QuitOption();
        }
    }

    private void Start()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        m_fade.SetImageTransparent();

        // Destroy all music
        GameObject[] objs = GameObject.FindGameObjectsWithTag("music");
        foreach (GameObject obj in objs)
        {
            Destroy(obj);
        }
    }

    // Change color button when mouse is hover
    public void ChangeColor(GameObject go)
    {
        if (go.GetComponent<Image>() != null)
        {
            go.GetComponent<Image>().color = m_colorHiglight;
        }
        if (go.GetComponent<TMPro.TextMeshProUGUI>() != null)
        {
            go.GetComponent<TMPro.TextMeshProUGUI>().color = m_colorHiglight;
        }
    }

    public void KeyboardAZERTY(bool azerty)
    {
        if (azerty)
        {
            qwerty = false;
        }
        else
        {
            qwerty = true;
        }
    }

    //Reset color button when mouse leave hover
    public void ResetColor(GameObject go)
    {
        if (go.GetComponent<Image>() != null)
        {
            go.GetComponent<Image>().color = Color.white;
        }
        if (go.GetComponent<TMPro.TextMeshProUGUI>() != null)
        {
            go.GetComponent<TMPro.TextMeshProUGUI>().color = Color.white;
        }
    }

    /// <summary>
    /// Show the options menu
    /// </summary>
    public void Options()
    {
        // show options menu
        if (SceneManager.GetSceneByName("Options").isLoaded)
        {
            // DontRequireReceiver lets the message pass without error when nothing under the
            // parent has a Pause method.
            transform.parent.BroadcastMessage("Pause", SendMessageOptions.DontRequireReceiver);
            SceneManager.GetSceneByName("Options").GetRootGameObjects()[0].GetComponent<Options>().ShowOptions();
        }
    }

    public void PLAY()
    {
        StartCoroutine("FadeToPlay");
    }

    IEnumerator FadeToPlay()
    {
        m_fade.FadeOut(m_fadeDuration);
        float startVolume = m_MusicSource.volume;

        // Each frame removes the same share of the starting volume, so it reaches zero after about
        // m_fadeDuration seconds: a start of 0.8 with a duration of 2 drops 0.4 per second.
        while (m_MusicSource.volume > 0)
        {
            m_MusicSource.volume -= startVolume * Time.deltaTime / m_fadeDuration;

            yield return null;
        }

        m_MusicSource.Stop();
        // The volume is restored after stopping, so the source is back at its starting level.
        m_MusicSource.volume = startVolume;
        SceneManager.LoadScene("2_Intro_1");
    }

    /// <summary>
    /// quit the game button
    /// </summary>
    public void QUIT()
    {
        Application.Quit();
    }
}
