/*
 * Runs the opening tutorial with player control locked: a fade from black, the hole sound and a
 * camera intro. It then shows a movement hint until the forward and left keys have been held, and
 * next an object hint. Filling the hole raises an event that hides that hint and makes the phone
 * flash with a localized call prompt. It also keeps the additively loaded Options scene closed at
 * start, toggles it on Escape or Tab, and shows ZQSD or WASD key images to match the saved forward
 * key.
 */
using System.Collections;
using HighlightingSystem;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutoManager : MonoBehaviour
{
    public GameObject m_phone;
    public float m_freq;
    public GameObject m_table;
    public Hole_In_The_Wall m_hole;
    public sc_playermovement m_Player;
    public Fade m_fade;
    public Color m_colorHiglight;
    public Message_Tuto m_message;
    public TextMeshProUGUI m_message_2;
    public TextMeshProUGUI helper;
    public AnimationClip m_cameraAnim;
    public Image[] m_inputZQSDImage;
    public Image[] m_inputWASDImage;

    [Header("Camera")]
    public Camera m_camGame;

   

    [Header("Helper Localisation")]
    public GameObject movementFR;
    public GameObject objectFR;
    public GameObject movementTS;
    public GameObject objectTS;

   
    [Header("Helper Movement")]
    public  GameObject helperMovement;
    public GameObject helperObject;

    /// <summary>
    /// Current CanvasGroup alpha of each helper; both start at 0, so the panels are switched on
    /// invisible and then faded at one alpha unit per second.
    /// </summary>
    float alphaMovement;
    float alphaObject;
    bool forwardPressed;
    bool leftPressed;
    bool rightPressed;

    void Start()
    {
        SelectHelper();
        StartCoroutine("StartTuto");

        m_message_2.enabled = false;
    }




    /// <summary>
    /// Options is loaded additively if absent and closed by OnSceneLoaded once it arrives; if it is
    /// already loaded it is closed at once. The cursor is locked and hidden for first-person
    /// control.
    /// </summary>
    private void OnEnable()
    {
        if(!SceneManager.GetSceneByName("Options").isLoaded)
        {
            SceneManager.LoadScene("Options", LoadSceneMode.Additive);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        else
        {
            SceneManager.GetSceneByName("Options").GetRootGameObjects()[0].GetComponent<Options>().QuitOption();
        }

        m_hole.OnHoleFilled += CallPolice;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    private void OnDisable()
    {
        m_hole.OnHoleFilled -= CallPolice;
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene == SceneManager.GetSceneByName("Options"))
        {
            SceneManager.GetSceneByName("Options").GetRootGameObjects()[0].GetComponent<Options>().QuitOption();
        }
    }

    /// <summary>
    /// Picks the localized helper panels; English, or any language not listed, keeps the panels
    /// assigned in the inspector.
    /// </summary>
    void SelectHelper()
    {
        switch (LeanLocalization.CurrentLanguage)
        {
            case "French":
                helperMovement = movementFR;
                helperObject = objectFR;

                break;

            case "Turkish":
                helperMovement = movementTS;
                helperObject = objectTS;

                break;

            case "English":



                break;

        }
    }


    // Update is called once per frame
    void Update()
    {
        // Escape or Tab broadcasts Pause to the parent and all its children, then opens or closes
        // the Options menu; if the Options scene is not loaded yet, it is loaded instead.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Tab))
        {
            if(SceneManager.GetSceneByName("Options").isLoaded)
            {
                transform.parent.BroadcastMessage("Pause", SendMessageOptions.DontRequireReceiver);
                Options option = SceneManager.GetSceneByName("Options").GetRootGameObjects()[0].GetComponent<Options>();

                if (!option.isActive)
                    option.ShowOptions();
                else
                    option.QuitOption();
            }
            else
                SceneManager.LoadScene("Options", LoadSceneMode.Additive);
        }

        // Shows the key images that match the saved forward binding; testing the first image's
        // enabled flag makes the swap happen once rather than every frame. A missing key yields
        // "null", which matches neither branch.
        if(PlayerPrefs.GetString("forward", "null") == "z" && !m_inputZQSDImage[0].enabled)
        {
            ActivateImageComponent(m_inputWASDImage, false);
            ActivateImageComponent(m_inputZQSDImage, true);
           

        }
        else if(PlayerPrefs.GetString("forward", "null") == "w" && !m_inputWASDImage[0].enabled)
        {
            ActivateImageComponent(m_inputWASDImage, true);
            ActivateImageComponent(m_inputZQSDImage, false);
           
           
        }
    }

    void ActivateImageComponent(Image[] images, bool b)
    {
        foreach (Image im in images)
        {
            im.enabled = b;
        }
    }

    IEnumerator StartTuto()
    {
        helper.enabled = false;

        helperMovement.SetActive(true);
        helperMovement.GetComponent<CanvasGroup>().alpha = alphaMovement;

        helperObject.SetActive(true);
        helperObject.GetComponent<CanvasGroup>().alpha = alphaObject;

        m_Player.enabled = false;
        m_Player.GetComponent<Sc_MouseLook>().enabled = false;
        m_camGame.GetComponent<Sc_MouseLook>().enabled = false;
        
        
       
        m_fade.SetImageBlack();
        yield return new WaitForSeconds(2f);
        m_hole.PlayHoleSound();
        m_camGame.GetComponent<Animator>().SetTrigger("mvtCam");
        yield return new WaitForSeconds(0.1f);
        m_fade.FadeIn(0.1f);
        // Waits half the intro clip, then disables the Animator so it stops driving the camera,
        // and hands movement and mouse look back to the player.
        yield return new WaitForSeconds(m_cameraAnim.length / 2);

        m_camGame.GetComponent<Animator>().enabled = false;
        m_Player.enabled = true;
        m_camGame.GetComponent<Sc_MouseLook>().enabled = true;
        m_Player.GetComponent<Sc_MouseLook>().enabled = true;

        helper.enabled = true;




        // Alpha rises by deltaTime each frame, so the fade takes about one second; it is then
        // pinned to exactly 1 because the last step may overshoot.
        while (alphaMovement < 1)
        {
            helperMovement.GetComponent<CanvasGroup>().alpha = alphaMovement;
            alphaMovement += Time.deltaTime;
            yield return null;
        }
        alphaMovement = 1;
        helperMovement.GetComponent<CanvasGroup>().alpha = alphaMovement;

        while(!KnowMovement())
        {
            yield return null;
        }

        while (alphaMovement > 0)
        {
            helperMovement.GetComponent<CanvasGroup>().alpha = alphaMovement;
            alphaMovement -= Time.deltaTime;
            yield return null;
        }
        alphaMovement = 0;
        helperMovement.GetComponent<CanvasGroup>().alpha = alphaMovement;

     

        while (alphaObject < 1)
        {
            helperObject.GetComponent<CanvasGroup>().alpha = alphaObject;
            alphaObject += Time.deltaTime;
            yield return null;
        }

        alphaObject = 1;
        helperObject.GetComponent<CanvasGroup>().alpha = alphaObject;


    }

  

    IEnumerator fadeOutHelper()
    {
        while (alphaObject > 0)
        {
            helperObject.GetComponent<CanvasGroup>().alpha = alphaObject;
            alphaObject -= Time.deltaTime;
            yield return null;
        }
        alphaObject = 0;
        helperObject.GetComponent<CanvasGroup>().alpha = alphaObject;
    }

    /// <summary>
    /// Runs when the hole reports it is filled: fades out the object hint, flashes the phone
    /// between the highlight colour and white at m_freq, and replaces the tutorial text with the
    /// localized Tuto_Call string.
    /// </summary>
    void CallPolice(object Sender)
    {
        StartCoroutine(fadeOutHelper());
        m_phone.layer = 12;
        m_phone.GetComponent<Highlighter>().FlashingOn(m_colorHiglight, Color.white, m_freq);
        helper.enabled = false;
        m_message_2.enabled = true;
        m_message.HideText();
        m_message_2.text = LeanLocalization.GetTranslationText("Tuto_Call");
    }

    /// <summary>
    /// Flags latch across frames, so this returns true once forward and left have each been held on
    /// some frame, in any order; for example, forward on frame 3 and left on frame 7 gives true
    /// from frame 7 onward.
    /// </summary>
    bool KnowMovement()
    {
        if (Input.GetKey(PlayerPrefs.GetString("forward")))
        {
            forwardPressed = true;
        }

        if (Input.GetKey(PlayerPrefs.GetString("right")))
        {
            rightPressed = true;
        }

        if (Input.GetKey(PlayerPrefs.GetString("left")))
        {
            leftPressed = true;
        }

        if (forwardPressed && leftPressed)
            return true;


        return false;
    }
}
