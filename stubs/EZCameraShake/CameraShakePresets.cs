// Stand-in for the EZ Camera Shake package's presets, with the project's own one-off shake.
namespace EZCameraShake
{
    public static class CameraShakePresets
    {
        // A kick in the wall: a short, strong jolt.
        public static CameraShakeInstance CoupDePiedDansLeMur
        {
            get { return new CameraShakeInstance(4, 10, 0.1f, 1); }
        }
    }
}
