/*
 * Loads "1_Menu" and checks the starting state: the Options scene is loaded with its menu and
 * panel hidden, time runs at scale 1, the cursor is visible and free, and the saved defaults for
 * sensitivity, forward key and master volume are in place.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void TheMenuStartsWithTheOptionsLoadedAndClosed()
    {
        Load("1_Menu");

        Assert.Equal("1_Menu", Active);
        Assert.True(SceneManager.GetSceneByName("Options").isLoaded);
        Assert.False(OptionsMenu.isActive);
        Assert.False(Named("Panel", "Options").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(10f, PlayerPrefs.GetFloat("Sens"));
        Assert.Equal("w", PlayerPrefs.GetString("forward"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("MasterVolume", -1));
    }
}
