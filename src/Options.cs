/*
 * Keeps player settings in PlayerPrefs and shows or hides the settings panel. The slider and
 * button callbacks save volumes, sensitivity and movement key names, and push volumes into the
 * AudioMixer at once. ForceInputValue seeds missing keys and copies the stored values back into
 * the widgets and the mixer; it runs on Start and on each ShowOptions. ShowOptions and QuitOption
 * pause and resume play through the child objects, the cursor, Time.timeScale and a Pause or
 * Resume broadcast.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class Options : MonoBehaviour {
public Slider m_GeneralSlider;
public Slider m_MusicSlider;
public Slider m_VoiceSlider;
public Slider m_EffectsSlider;
public Slider m_SensitivitySlider;
public ButtonToggle m_buttonZ;
public ButtonToggle m_buttonW;
public GameObject m_skipButton;
public TextMeshProUGUI m_sensText;

public AudioMixer m_mixer;
private Scene m_sceneTemp;
public bool isActive;

void Start()
{
    ForceInputValue();
}

/// <summary>
/// Each volume is stored under the same name as its exposed mixer parameter, which is what lets
/// ForceInputValue reapply it later.
/// </summary>
public void OnSliderChangeAll()
{
	PlayerPrefs.SetFloat("MasterVolume", m_GeneralSlider.value);
	m_mixer.SetFloat("MasterVolume", m_GeneralSlider.value);
}

public void OnSliderChangeMusic()
{
	PlayerPrefs.SetFloat("MusicsVolume", m_MusicSlider.value);
	m_mixer.SetFloat("MusicsVolume", m_MusicSlider.value);
}

public void OnSliderChangeVoices()
{
	PlayerPrefs.SetFloat("VoiceVolume", m_VoiceSlider.value);
	m_mixer.SetFloat("VoiceVolume", m_VoiceSlider.value);
}

public void OnSliderChangeEffects()
{
	PlayerPrefs.SetFloat("EffectsVolume", m_EffectsSlider.value);
	m_mixer.SetFloat("EffectsVolume", m_EffectsSlider.value);
}

/// <summary>
/// These are Unity key names that sc_playermovement passes to Input.GetKey on each unpaused frame,
/// so a layout switch applies at once.
/// </summary>
public void SetQWERTY()
{
	PlayerPrefs.SetString("forward", "w");
	PlayerPrefs.SetString("left", "a");
	PlayerPrefs.SetString("back", "s");
	PlayerPrefs.SetString("right", "d");
}

public void SetAZERTY()
{
	PlayerPrefs.SetString("forward", "z");
	PlayerPrefs.SetString("left", "q");
	PlayerPrefs.SetString("back", "s");
	PlayerPrefs.SetString("right", "d");
}

public void SetSensitivity()
{
	PlayerPrefs.SetFloat("Sens", m_SensitivitySlider.value);
	m_sensText.text = m_SensitivitySlider.value.ToString();
}

public void ForceInputValue()
{
	// A missing Sens key counts as a first run: every stored preference is wiped, then Sens is
	// seeded with 10.
	if (!PlayerPrefs.HasKey("Sens"))
		{
			PlayerPrefs.DeleteAll();
			print("first setup");
			PlayerPrefs.SetFloat("Sens", 10f);    
		}
	m_sensText.text = PlayerPrefs.GetFloat("Sens", 1000).ToString();

	m_SensitivitySlider.value = PlayerPrefs.GetFloat("Sens", 1000);

	// Seeding QWERTY first means a fresh install selects the W button; any forward value other
	// than "z" does the same.
	if(!PlayerPrefs.HasKey("forward"))
		SetQWERTY();

	if (PlayerPrefs.GetString("forward", "null") == "z")
	{
		m_buttonZ.m_startSelected = true;
		m_buttonW.m_startSelected = false;
	}
	else
	{
		m_buttonZ.m_startSelected = false;
		m_buttonW.m_startSelected = true;
	}
	if (!PlayerPrefs.HasKey("MasterVolume"))
		PlayerPrefs.SetFloat("MasterVolume", 0f);
	if (!PlayerPrefs.HasKey("MusicsVolume"))
		PlayerPrefs.SetFloat("MusicsVolume", 0f);
	if (!PlayerPrefs.HasKey("VoiceVolume"))
		PlayerPrefs.SetFloat("VoiceVolume", 0f);
	if (!PlayerPrefs.HasKey("EffectsVolume"))
		PlayerPrefs.SetFloat("EffectsVolume", 0f);
    
    m_GeneralSlider.value = PlayerPrefs.GetFloat("MasterVolume", -34f);
    m_mixer.SetFloat("MasterVolume", PlayerPrefs.GetFloat("MasterVolume", -34f));

    m_MusicSlider.value = PlayerPrefs.GetFloat("MusicsVolume", -34f);
    m_mixer.SetFloat("MusicsVolume", PlayerPrefs.GetFloat("MusicsVolume", -34f));

	m_VoiceSlider.value = PlayerPrefs.GetFloat("VoiceVolume", -34f);
    m_mixer.SetFloat("VoiceVolume", PlayerPrefs.GetFloat("VoiceVolume", -34f));

    m_EffectsSlider.value = PlayerPrefs.GetFloat("EffectsVolume", -34f);
    m_mixer.SetFloat("EffectsVolume", PlayerPrefs.GetFloat("EffectsVolume", -34f));
}

public void ShowOptions()
{
	foreach (Transform child in transform)
    {
        child.gameObject.SetActive(true);
    }

	if(SceneManager.GetActiveScene().name == "2_1_Tuto")
		m_skipButton.SetActive(true);
	else
		m_skipButton.SetActive(false);


	Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
	Time.timeScale = 0;
	gameObject.BroadcastMessage("ResetButton", true, SendMessageOptions.DontRequireReceiver);
	// BroadcastMessage reaches that root and its children only; a Pause receiver elsewhere in the
	// scene keeps running.
	SceneManager.GetActiveScene().GetRootGameObjects()[0].BroadcastMessage("Pause", SendMessageOptions.DontRequireReceiver);
	ForceInputValue();
	isActive = true;
}

public void QuitOption()
{
	foreach (Transform child in transform)
    {
        child.gameObject.SetActive(false);
    }

	if(SceneManager.GetActiveScene().name != "1_Menu")
	{
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
	}
	Time.timeScale = 1f;
	SceneManager.GetActiveScene().GetRootGameObjects()[0].BroadcastMessage("Resume", SendMessageOptions.DontRequireReceiver);
	isActive = false;
}

public void QuitGame()
{
	Application.Quit();
}

public void SkipTuto()
{
	if(SceneManager.GetActiveScene().name == "2_1_Tuto")
	{
		// QuitOption runs first because timeScale and cursor state are global and would otherwise
		// stay paused into the loaded scene.
		QuitOption();
		SceneManager.LoadScene("2_Intro_2");
	}
}

public void ReturnMenu()
{
	// Loads the menu only if it is neither active nor loaded, resetting timeScale first so a
	// paused value of 0 does not carry into it; otherwise the panel just closes.
	if (SceneManager.GetActiveScene() !=  SceneManager.GetSceneByName("1_Menu") && !SceneManager.GetSceneByName("1_Menu").isLoaded)
	{
		Time.timeScale = 1f;
		SceneManager.LoadScene("1_Menu");
	}
		
	else
		QuitOption();
}

}
