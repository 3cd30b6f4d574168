/*
 * Spins the object about Y by -speed degrees each frame, so the rate depends on frame rate, and
 * ping-pongs its first material's color between white and m_colorLeafs; Pause and Resume stop and
 * restart both.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public Color m_colorLeafs;
    public float speed;
    public float speedLeafs;
    private Renderer m_render;
    private float t;
    bool trigger1 = false;
    bool trigger0 = false;
    bool m_pause;

    void Start()
    {
        m_render = GetComponent<Renderer>();
    }

    void Update()
    {
        if(!m_pause)
        {
            transform.Rotate(0, -speed, 0);
            m_render.materials[0].color = Color.Lerp(Color.white, m_colorLeafs, t); 
            if (t <= 0.0f)
            {
                t = 0.0f;
                trigger0 = true;
                trigger1 = false;
            }
            if (t >= 1.0f)
            {
                t = 1.0f;
                trigger0 = false;
                trigger1 = true;
            }

            // t moves by deltaTime/speedLeafs, so each leg takes speedLeafs seconds: with
            // speedLeafs 2, one second moves t by 0.5.
            if (t < 1 && trigger0 == true)
            {
                t += Time.deltaTime/speedLeafs;
            }
            else if (t > 0 && trigger1 == true)
            {
                t -= Time.deltaTime/speedLeafs;
            }
        }
    }

    public void Pause()
    {
        m_pause = true;
    }

    public void Resume()
    {
        m_pause = false;
    }
}
