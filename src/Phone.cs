/*
 * Starts loading m_NextScene in the background, moves the phone to layer 0 and fades out over one
 * second, then waits that second and until the load completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class Phone : MonoBehaviour
{
    public string m_NextScene;
    public Fade m_fade;

    public IEnumerator InteractPhone()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(m_NextScene);
        this.gameObject.layer = 0;
        m_fade.FadeOut(1f);

        yield return new WaitForSeconds(1);

        while(!asyncLoad.isDone)
        {
            yield return null;
        }
    }
}
