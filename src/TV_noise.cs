/*
 * Shows or hides the neige object and starts or stops this object's AudioSource together; Start
 * turns both off, so the noise begins silent.
 */
using UnityEngine;

public class TV_noise : MonoBehaviour
{
    public GameObject neige;
    AudioSource whitenoise;

    // Start is called before the first frame update
    void Start()
    {
        whitenoise = GetComponent<AudioSource>();
        DesactivateWhiteNoise();
    }

    public void ActivateWhiteNoise()
    {
        neige.SetActive(true);
        whitenoise.Play();
    }

    public void DesactivateWhiteNoise()
    {
        neige.SetActive(false);
        whitenoise.Stop();
    }
}
