/*
 * Plays the story scenes through simulated clicks, keys and frames: the typed dialogue blocks of
 * the intros, the tutorial with its hints, table and phone, and the end screens that restart or
 * return to the menu. Blocks reads the Autotype of each child of the object named Panel in child
 * order, so index 0 is the first line shown. The tutorial checks depend on when its fade, camera
 * move and hints finish, and the language and saved forward key are set before or during the scene
 * that reads them.
 */
using System.Linq;
using HighlightingSystem;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 6 to 9, 19 and the pause in the tutorial: the intros, the tutorial, the phone and the end screens.
public class StoryTests : Play
{
    static Autotype[] Blocks()
    {
        return Named("Panel").transform.Cast<Transform>().Select(t => t.GetComponent<Autotype>()).ToArray();
    }

    static string Text(Component c)
    {
        return c.GetComponent<TextMeshProUGUI>().text;
    }

    [Fact]
    public void DialogueTypesChainsSkipsAndWaitsForClicks()
    {
        Load("2_Intro_1");
        Autotype[] blocks = Blocks();
        Assert.Equal("", Text(blocks[0]));

        // "It is late.": ten letters at 0.05 s from 0.5 s, then the '.' holds the block for 1 s.
        Engine.Run(0.6f);
        // At 0.05 s a letter from 0.5 s, 0.6 s shows between one and ten letters and 1.1 s shows
        // the whole line.
        Assert.InRange(Text(blocks[0]).Length, 1, 10);
        Engine.Run(0.5f);
        Assert.Equal("It is late.", Text(blocks[0]));
        Assert.False(blocks[1].hasStarted);
        Engine.Run(0.9f);
        // The full stop holds the block for 1 s, so by 2 s the second block has started on its
        // own.
        Assert.True(blocks[1].hasStarted);

        Engine.Run(0.2f);
        Tap(KeyCode.Mouse0);
        // A click while typing completes the block at once and shows its click prompt; the block
        // then waits for another click instead of moving on after 0.5 s.
        Assert.Equal("The house is quiet, too quiet", Text(blocks[1]));
        Assert.True(blocks[1].ClickText.activeSelf);
        Engine.Run(0.5f);
        Assert.False(blocks[2].hasStarted);
        // The click that moves on starts the next block without skipping it.
        Tap(KeyCode.Mouse0);
        Assert.True(blocks[2].hasStarted);
        // Only one to five letters are shown after the click frames, which confirms the third
        // block started from its beginning.
        Assert.InRange(Text(blocks[2]).Length, 1, 5);

        Until(() => blocks[2].endWriting, 4);
        Assert.True(blocks[2].ClickText.activeSelf);
        Engine.Run(1);
        Assert.False(blocks[3].hasStarted);
        Tap(KeyCode.Mouse0);
        // The click that moves on also hides the third block's prompt.
        Assert.False(blocks[2].ClickText.activeSelf);

        Engine.Run(0.1f);
        Assert.Equal("Listen", Text(blocks[3]));
        blocks[3].ChangeColor();
        // ChangeColor sets yellow and ResetColor sets white; PointerClick plays the block's sound,
        // and the next block starts between 0.3 and 0.6 s later.
        Assert.Equal(Color.yellow, blocks[3].GetComponent<TextMeshProUGUI>().color);
        blocks[3].ResetColor();
        Assert.Equal(Color.white, blocks[3].GetComponent<TextMeshProUGUI>().color);
        blocks[3].PointerClick();
        Assert.True(blocks[3].GetComponent<AudioSource>().isPlaying);
        Engine.Run(0.3f);
        Assert.False(blocks[4].hasStarted);
        Engine.Run(0.3f);
        Assert.True(blocks[4].hasStarted);
    }

    [Fact]
    public void TheLastBlockOrEscapeEndsTheScene()
    {
        Load("2_Intro_1");
        // Starting the last block directly fades the background to black with a sound and hides
        // the canvas, and the next frame loads the tutorial.
        Blocks()[4].StartText();
        var background = Named("Background");
        Until(() => background.GetComponent<Image>().color.Equals(Color.black), 3);
        Assert.True(background.GetComponent<AudioSource>().isPlaying);
        Assert.False(Named("Canvas").activeSelf);
        Engine.Frame(1f / 60);
        Assert.Equal("2_1_Tuto", Active);

        Load("2_Intro_2");
        // In the second intro, Escape blacks out the background in one frame and the game scene
        // follows on the frame after.
        Input.Press(KeyCode.Escape);
        Engine.Frame(1f / 60);
        Assert.Equal(Color.black, Named("Background").GetComponent<Image>().color);
        Engine.Frame(1f / 60);
        Assert.Equal("3_Game", Active);
    }

    [Fact]
    public void TutorialShowsHintsAndCallsThePoliceOnceTheHoleIsFilled()
    {
        // A LeanLocalization set to French makes the tutorial use its French hints and, later, the
        // French police message.
        new GameObject("Language").AddComponent<LeanLocalization>().SetCurrentLanguage("French");
        Load("2_1_Tuto");
        var tuto = Find<TutoManager>();
        Assert.Equal(1f, tuto.m_fade.GetComponent<Image>().canvasRenderer.GetAlpha());
        Assert.Same(tuto.movementFR, tuto.helperMovement);

        Engine.Run(2);
        Assert.True(tuto.m_hole.GetComponent<AudioSource>().isPlaying);
        // By 2 s the hole sound plays and the camera animation runs, while the player stays
        // disabled until the movement hint has fully faded in.
        Assert.True(tuto.m_camGame.GetComponent<Animator>().GetBool("mvtCam"));
        Assert.False(tuto.m_Player.enabled);

        var movement = tuto.helperMovement.GetComponent<CanvasGroup>();
        Until(() => movement.alpha == 1, 3);
        Assert.True(tuto.m_Player.enabled);
        // The WASD key images are shown for the default forward key w.
        Assert.True(tuto.m_inputWASDImage.All(i => i.enabled));
        Assert.DoesNotContain(tuto.m_inputZQSDImage, i => i.enabled);

        // The hint stays until forward and left were both pressed.
        Tap(KeyCode.W);
        Engine.Run(0.5f);
        Assert.Equal(1f, movement.alpha);
        Tap(KeyCode.A);
        Engine.Run(2.5f);
        Assert.Equal(0f, movement.alpha);
        Assert.Equal(1f, tuto.helperObject.GetComponent<CanvasGroup>().alpha);

        // Switching the saved forward key to z shows the ZQSD images from the next frame.
        PlayerPrefs.SetString("forward", "z");
        Engine.Frame(1f / 60);
        Assert.True(tuto.m_inputZQSDImage.All(i => i.enabled));
        Assert.DoesNotContain(tuto.m_inputWASDImage, i => i.enabled);

        // Push the table onto the hole, then let it rest there.
        Input.Press(KeyCode.Mouse0);
        Input.Press(KeyCode.Z);
        // Z is now forward, so holding it with Fire1 pushes the table past z 5.2.
        Until(() => tuto.m_table.transform.position.z > 5.2f, 4);
        Input.Release(KeyCode.Z);
        Input.Release(KeyCode.Mouse0);
        Assert.False(tuto.m_message_2.enabled);
        // After 2.2 s at rest the phone flashes on layer 12, the helper turns off and the message
        // appears.
        Engine.Run(2.2f);
        Assert.True(tuto.m_phone.GetComponent<Highlighter>().flashing);
        Assert.Equal(12, tuto.m_phone.layer);
        Assert.False(tuto.helper.enabled);
        Assert.True(tuto.m_message_2.enabled);
        Assert.Equal("Appelle la police.", tuto.m_message_2.text);
    }

    [Fact]
    public void ThePhoneAnswersOnlyOnceTheHoleIsFilled()
    {
        Load("2_1_Tuto");
        var tuto = Find<TutoManager>();
        Engine.Run(3.5f);
        // Clicking the phone before the hole is filled does nothing, and the scene stays the
        // tutorial.
        tuto.m_Player.transform.rotation = Quaternion.Euler(0, -90, 0);
        Engine.Run(0.1f);
        Tap(KeyCode.Mouse0);
        Engine.Run(0.1f);
        Assert.Equal("2_1_Tuto", Active);

        // Placing the table on the hole fills it just as pushing does; holding Fire1 then moves
        // the phone to layer 0 and clears the fade in one frame, and the frame after loads
        // "2_Intro_2".
        tuto.m_table.transform.position = tuto.m_hole.transform.position;
        Engine.Run(2.2f);
        Engine.Run(0.1f);
        Input.Press(KeyCode.Mouse0);
        Engine.Frame(1f / 60);
        Assert.Equal(0, tuto.m_phone.layer);
        Assert.Equal(0f, tuto.m_fade.GetComponent<Image>().canvasRenderer.GetAlpha(), 1);
        Engine.Frame(1f / 60);
        Assert.Equal("2_Intro_2", Active);
    }

    [Fact]
    public void EscapePausesTheTutorial()
    {
        Load("2_1_Tuto", 0.2f);
        Tap(KeyCode.Escape);
        Assert.True(OptionsMenu.isActive);
        Assert.Equal(0f, Time.timeScale);
        // A second Escape closes the menu and restores time scale 1.
        Tap(KeyCode.Escape);
        Assert.False(OptionsMenu.isActive);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EndScreensFreeTheCursorAndRestartOrReturn()
    {
        Load("4_End_Death");
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // The death screen leaves no music-tagged object; Restart here and returnMenu on the win
        // screen each change the scene on the next frame.
        Assert.Empty(GameObject.FindGameObjectsWithTag("music"));
        Find<EndManager>().Restart();
        Engine.Frame(1f / 60);
        Assert.Equal("3_Game", Active);

        Load("5_End_Alive");
        Find<EndManager>().returnMenu();
        Engine.Frame(1f / 60);
        Assert.Equal("1_Menu", Active);
    }
}
