// Stand-in for the EZ Camera Shake package: the shaker keeps the shakes it was handed, and a shake
// fades out when told. Nothing moves the camera.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public readonly List<CameraShakeInstance> Shakes = new List<CameraShakeInstance>();

        public CameraShakeInstance Shake(CameraShakeInstance shake)
        {
            Shakes.Add(shake);
            return shake;
        }

        public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime)
        {
            return Shake(new CameraShakeInstance(magnitude, roughness, fadeInTime, 0));
        }
    }

    public class CameraShakeInstance
    {
        public float Magnitude;
        public float Roughness;
        public float FadeInTime;
        public float FadeOutTime;
        public bool FadingOut;

        public CameraShakeInstance(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            Magnitude = magnitude;
            Roughness = roughness;
            FadeInTime = fadeInTime;
            FadeOutTime = fadeOutTime;
        }

        public void StartFadeOut(float fadeOutTime)
        {
            FadeOutTime = fadeOutTime;
            FadingOut = true;
        }
    }
}
