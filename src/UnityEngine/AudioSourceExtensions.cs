/*
 * Fades an AudioSource to silence by running a coroutine on a MonoBehaviour of the same
 * GameObject, then stops the source and puts its volume back.
 */
using System.Collections;

namespace UnityEngine
{
    public static class AudioSourceExtensions
    {
        // Methode utiliser pour bien couper une musique sans l'a coup
        public static void FadeOut(this AudioSource a, float duration)
        {
            a.GetComponent<MonoBehaviour>().StartCoroutine(FadeOutCore(a, duration));
        }

        public static void StopFadeOut(this AudioSource a)
        {
            a.GetComponent<MonoBehaviour>().StopAllCoroutines();
        }


        private static IEnumerator FadeOutCore(AudioSource a, float duration)
        {
            float startVolume = a.volume;

            while (a.volume > 0)
            {
                // Removes startVolume/duration per second; for example, volume 1 over 2 s drops by
                // 0.5 each second.
                a.volume -= startVolume * Time.deltaTime / duration;

                yield return new WaitForEndOfFrame();
            }

            a.Stop();
            a.volume = startVolume;
        }
    }
}
