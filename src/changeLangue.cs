/*
 * Switches the game language through LeanLocalization and saves a matching keyboard layout in
 * PlayerPrefs. French selects the AZERTY keys and clears the menu's qwerty flag, while Turkish and
 * English select QWERTY and set it. Any other name leaves the keys and the flag alone but is still
 * passed to SetCurrentLanguage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Lean.Localization;
using UnityEngine.UI;

public class changeLangue : MonoBehaviour
{
    private LeanLocalization lean;
    private ButtonToggle azerty;
    private ButtonToggle qwerty;
    public MenuButton menuScript;
    [Header("Debug")]
    public bool ResetPlayerPref;
    // Start is called before the first frame update
    void Start()
    {
        lean = GetComponent<LeanLocalization>();
       
        // Debug option that wipes every saved PlayerPrefs entry at start, including the stored key
        // bindings.
        if (ResetPlayerPref)
        {
            PlayerPrefs.DeleteAll();
            print("Delete ALL PlayerPref");
        }
    }
    public void changeLangues(string newLanguage)
    {
        switch (newLanguage)
        {
            case "French":
                SetAZERTY();
                menuScript.qwerty = false;
                break;
            case "Turkish":
                SetQWERTY();
                menuScript.qwerty = true;
                break;
            case "English":
                SetQWERTY();
                menuScript.qwerty = true;
                break;
            default:
            break;
        }
       lean.SetCurrentLanguage(newLanguage);

    }
    //pour regler le clavyer en QWERTY et le sauvegarder

    public void SetQWERTY()
    {
        // Keys are stored as lowercase letter strings under forward, left, back and right.
        PlayerPrefs.SetString("forward", "w");
        PlayerPrefs.SetString("left", "a");
        PlayerPrefs.SetString("back", "s");
        PlayerPrefs.SetString("right", "d");
    }
    //pour regler le clavyer en AZERTY et le sauvegarder

    public void SetAZERTY()
    {
        PlayerPrefs.SetString("forward", "z");
        PlayerPrefs.SetString("left", "q");
        PlayerPrefs.SetString("back", "s");
        PlayerPrefs.SetString("right", "d");
    }
}
