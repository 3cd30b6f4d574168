// Stand-in for the Unity engine's UnityEngine.UI: graphics with a colour and a canvas renderer
// alpha that CrossFadeAlpha moves over time, images and sliders.
namespace UnityEngine
{
    public class CanvasRenderer
    {
        float m_alpha = 1;

        public void SetAlpha(float alpha) { m_alpha = alpha; }
        public float GetAlpha() { return m_alpha; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        CanvasRenderer m_canvasRenderer;
        float m_fadeFrom;
        float m_fadeTo;
        float m_fadeDuration;
        float m_fadeElapsed = -1;
        bool m_fadeIgnoreTimeScale;
        public Color color = Color.white;
        public bool raycastTarget = true;

        public CanvasRenderer canvasRenderer
        {
            get { return m_canvasRenderer ?? (m_canvasRenderer = new CanvasRenderer()); }
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            m_fadeFrom = canvasRenderer.GetAlpha();
            m_fadeTo = alpha;
            m_fadeDuration = duration;
            m_fadeIgnoreTimeScale = ignoreTimeScale;
            m_fadeElapsed = 0;
            if (duration <= 0)
            {
                canvasRenderer.SetAlpha(alpha);
                m_fadeElapsed = -1;
            }
        }

        internal override void Tick()
        {
            if (m_fadeElapsed < 0)
            {
                return;
            }
            m_fadeElapsed += m_fadeIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            float t = Mathf.Clamp01(m_fadeElapsed / m_fadeDuration);
            canvasRenderer.SetAlpha(m_fadeFrom + (m_fadeTo - m_fadeFrom) * t);
            if (t >= 1)
            {
                m_fadeElapsed = -1;
            }
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            m_canvasRenderer = null;
        }
    }

    public class Image : Graphic
    {
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }
}
