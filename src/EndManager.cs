/*
 * When the end scene starts, frees the cursor and destroys every object tagged music. Its two
 * public methods load the game scene or the menu scene by name.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class EndManager : MonoBehaviour
{
    private void Start()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        GameObject[] music = GameObject.FindGameObjectsWithTag("music");

        foreach (GameObject go in music)
        {
            Destroy(go);
        }
    }

    public void Restart()
    {
        SceneManager.LoadScene("3_Game");
    }

    public void returnMenu()
    {
        SceneManager.LoadScene("1_Menu");
    }
}
