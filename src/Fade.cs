using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{
    private Image m_blackScreen;

    void Start()
    {
        m_blackScreen = GetComponent<Image>();
        // Visibility is driven by canvas renderer alpha; the Image itself stays enabled.
        m_blackScreen.enabled = true;
    }

    // fondu virer d'un noir au debut de la cinematique
    public void FadeIn(float duration)
    {
        // The alpha is set first so the fade always starts from fully black.
        m_blackScreen.canvasRenderer.SetAlpha(1f);
        // Time scale is not ignored, so the fade halts while Time.timeScale is 0.
        m_blackScreen.CrossFadeAlpha(0f, duration, false);
    }

    // fondu vers le noir a la fin de la cinematique
    public void FadeOut(float duration)
    {
        m_blackScreen.canvasRenderer.SetAlpha(0f);
        m_blackScreen.CrossFadeAlpha(1f, duration, false);
    }

    // image noir
    public void SetImageBlack()
    {
        // May be called before Start; then it fetches the Image itself and activates its object.
        if(m_blackScreen)
        {
            m_blackScreen.canvasRenderer.SetAlpha(1f);
        }
        else
        {
            m_blackScreen = GetComponent<Image>();
            m_blackScreen.gameObject.SetActive(true);
            m_blackScreen.canvasRenderer.SetAlpha(1f);
        }
    }

    // image transparente (juste pour etre sur que quand on commence c'est bien une image transparante)
    public void SetImageTransparent()
    {
        m_blackScreen.canvasRenderer.SetAlpha(0f);
    }

}
