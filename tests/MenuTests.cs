using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

// Jobs 2 to 5: the main menu, the language, the options and the layout buttons.
public class MenuTests : Play
{
    [Fact]
    public void MenuButtonsHoverPlayOpenOptionsAndQuit()
    {
        Load("1_Menu");
        var menu = Find<MenuButton>();
        GameObject play = Named("Play");

        menu.ChangeColor(play);
        Assert.Equal(Color.yellow, play.GetComponent<Image>().color);
        Assert.Equal(Color.yellow, play.GetComponent<TextMeshProUGUI>().color);
        menu.ResetColor(play);
        Assert.Equal(Color.white, play.GetComponent<Image>().color);
        Assert.Equal(Color.white, play.GetComponent<TextMeshProUGUI>().color);

        menu.Options();
        Assert.True(Named("Panel", "Options").activeSelf);
        Assert.True(OptionsMenu.isActive);
        OptionsMenu.QuitOption();

        menu.m_MusicSource.Play();
        menu.PLAY();
        // PLAY fades the screen and the music together. Both are near a half at 0.5 s, so the fade
        // lasts about a second before 2_Intro_1 loads.
        Engine.Run(0.5f);
        float alpha = menu.m_fade.GetComponent<Image>().canvasRenderer.GetAlpha();
        Assert.InRange(alpha, 0.4f, 0.6f);
        Assert.InRange(menu.m_MusicSource.volume, 0.4f, 0.6f);
        Engine.Run(0.6f);
        Assert.False(menu.m_MusicSource.isPlaying);
        // Once the load runs, the music is stopped and its volume is back at 1.
        Assert.Equal(1f, menu.m_MusicSource.volume);
        Assert.Equal("2_Intro_1", Active);

        // PLAY left the menu, so the scene is loaded again before QUIT.
        Load("1_Menu");
        Find<MenuButton>().QUIT();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void LanguageSetsTheKeyboardLayout()
    {
        Load("1_Menu");
        var language = Find<changeLangue>();

        language.changeLangues("French");
        // Keys() reads forward, left, back, right. French gives ZQSD and English gives WASD.
        Assert.Equal(new[] { "z", "q", "s", "d" }, Keys());
        Assert.False(language.menuScript.qwerty);
        Assert.Equal("French", LeanLocalization.CurrentLanguage);

        language.changeLangues("English");
        Assert.Equal(new[] { "w", "a", "s", "d" }, Keys());
        Assert.True(language.menuScript.qwerty);

        language.changeLangues("Turkish");
        // Only the forward key is checked for Turkish. It stays "w", as the English step before
        // set it.
        Assert.Equal("w", PlayerPrefs.GetString("forward"));
        Assert.Equal("Turkish", LeanLocalization.CurrentLanguage);

        var debug = new GameObject("Debug");
        debug.AddComponent<LeanLocalization>();
        debug.AddComponent<changeLangue>().ResetPlayerPref = true;
        // Within its first frame, a changeLangue with ResetPlayerPref set deletes the saved keys
        // and the sensitivity.
        Engine.Frame(1f / 60);
        Assert.False(PlayerPrefs.HasKey("forward"));
        Assert.False(PlayerPrefs.HasKey("Sens"));
    }

    static string[] Keys()
    {
        return new[] { PlayerPrefs.GetString("forward"), PlayerPrefs.GetString("left"), PlayerPrefs.GetString("back"), PlayerPrefs.GetString("right") };
    }

    [Fact]
    public void OptionsStoreSettingsAndPause()
    {
        Load("1_Menu");
        Options options = OptionsMenu;
        AudioMixer mixer = options.m_mixer;
        foreach (string volume in new[] { "MasterVolume", "MusicsVolume", "VoiceVolume", "EffectsVolume" })
        {
            // The default -1 makes a missing key fail. On a fresh run every volume is saved as 0
            // and also set on the mixer.
            Assert.Equal(0f, PlayerPrefs.GetFloat(volume, -1));
            Assert.True(mixer.GetFloat(volume, out float value));
            Assert.Equal(0f, value);
        }

        options.m_MusicSlider.value = -20;
        options.OnSliderChangeMusic();
        Assert.Equal(-20f, PlayerPrefs.GetFloat("MusicsVolume"));
        mixer.GetFloat("MusicsVolume", out float music);
        Assert.Equal(-20f, music);

        options.m_SensitivitySlider.value = 7;
        options.SetSensitivity();
        Assert.Equal(7f, PlayerPrefs.GetFloat("Sens"));
        // The label shows the sensitivity as a whole number: 7 gives "7".
        Assert.Equal("7", options.m_sensText.text);

        options.SetAZERTY();
        Assert.Equal("z", PlayerPrefs.GetString("forward"));
        options.SetQWERTY();
        Assert.Equal("w", PlayerPrefs.GetString("forward"));

        // In the menu, ReturnMenu only closes the panel and the cursor stays free.
        options.ShowOptions();
        Assert.Equal(0f, Time.timeScale);
        Assert.False(options.m_skipButton.activeSelf);
        options.ReturnMenu();
        Assert.False(options.isActive);
        Assert.True(Cursor.visible);
        Assert.Equal("1_Menu", Active);

        // In the round, Show pauses the scripts under root 0 and Quit resumes them.
        Load("3_Game");
        options = OptionsMenu;
        Transform body = GameObject.FindGameObjectWithTag("Player").transform;
        options.ShowOptions();
        Assert.True(Named("Panel", "Options").activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Input.SetAxis("Mouse X", 5);
        Engine.Run(0.1f);
        // While the panel is open, mouse input must not turn the body. After QuitOption the same
        // input does.
        Assert.Equal(0f, body.eulerAngles.y, 3);
        // SkipTuto in the round leaves the scene at 3_Game, as checked below.
        options.SkipTuto();
        options.QuitOption();
        Assert.False(Named("Panel", "Options").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Engine.Run(0.1f);
        Assert.NotEqual(0f, body.eulerAngles.y, 3);
        Assert.Equal("3_Game", Active);

        // Back to the menu from the open panel, time runs again.
        options.ShowOptions();
        options.ReturnMenu();
        // The load from ReturnMenu takes effect on the next frame, so one frame runs before the
        // scene is checked.
        Engine.Frame(1f / 60);
        Assert.Equal("1_Menu", Active);
        Assert.Equal(1f, Time.timeScale);

        Load("2_1_Tuto");
        options = OptionsMenu;
        options.ShowOptions();
        // The skip button shows only in the tutorial. It was hidden in the menu above.
        Assert.True(options.m_skipButton.activeSelf);
        options.SkipTuto();
        Engine.Run(0.1f);
        Assert.Equal("2_Intro_2", Active);

        options.QuitGame();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void SavedOptionsAreKeptAfterTheFirstRun()
    {
        // These saved values stand for a later run. Loading the menu must show them and not
        // overwrite them with defaults.
        PlayerPrefs.SetFloat("Sens", 4);
        PlayerPrefs.SetString("forward", "z");
        PlayerPrefs.SetFloat("EffectsVolume", -12);
        Load("1_Menu");
        Assert.Equal(4f, OptionsMenu.m_SensitivitySlider.value);
        Assert.Equal("4", OptionsMenu.m_sensText.text);
        Assert.Equal("z", PlayerPrefs.GetString("forward"));
        Assert.Equal(-12f, OptionsMenu.m_EffectsSlider.value);
        // A saved forward key of "z" starts the AZERTY button as the selected one.
        Assert.True(OptionsMenu.m_buttonZ.m_startSelected);
        Assert.False(OptionsMenu.m_buttonW.m_startSelected);
    }

    [Fact]
    public void LayoutButtonsShowTheCurrentLayout()
    {
        Load("1_Menu");
        Find<MenuButton>().Options();
        // A short run lets the buttons apply their colours after the panel opens.
        Engine.Run(0.1f);
        var qwerty = Named("QWERTY", "Options").GetComponent<ButtonToggle>();
        var azerty = Named("AZERTY", "Options").GetComponent<ButtonToggle>();
        Assert.Equal(qwerty.m_colorSelected, qwerty.GetComponent<TextMeshProUGUI>().color);
        Assert.Equal(azerty.m_colorBase, azerty.GetComponent<TextMeshProUGUI>().color);

        OptionsMenu.QuitOption();
        Find<changeLangue>().changeLangues("French");
        Find<MenuButton>().Options();
        Engine.Run(0.1f);
        Assert.Equal(azerty.m_colorSelected, azerty.GetComponent<TextMeshProUGUI>().color);
        Assert.Equal(qwerty.m_colorBase, qwerty.GetComponent<TextMeshProUGUI>().color);

        var text = azerty.GetComponent<TextMeshProUGUI>();
        azerty.HighlightButton();
        Assert.Equal(azerty.m_colorHiglight, text.color);
        azerty.ResetButton();
        // Leaving the hover returns AZERTY to the selected colour, not the base one, since it is
        // the current layout.
        Assert.Equal(azerty.m_colorSelected, text.color);

        // Back to the menu from an end screen: both openings still show the saved AZERTY layout.
        Load("4_End_Death");
        Find<EndManager>().returnMenu();
        Engine.Run(0.1f);
        // The panel is opened twice, so the second pass checks the colours after a close as well.
        for (int opening = 0; opening < 2; opening++)
        {
            Find<MenuButton>().Options();
            Engine.Run(0.1f);
            qwerty = Named("QWERTY", "Options").GetComponent<ButtonToggle>();
            azerty = Named("AZERTY", "Options").GetComponent<ButtonToggle>();
            Assert.Equal(azerty.m_colorSelected, azerty.GetComponent<TextMeshProUGUI>().color);
            Assert.Equal(qwerty.m_colorBase, qwerty.GetComponent<TextMeshProUGUI>().color);
            OptionsMenu.QuitOption();
        }
    }
}
