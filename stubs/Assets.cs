// Stand-ins for the three assets the scripts use: Kino's AnalogGlitch and DigitalGlitch image
// effects, Standard Assets' VignetteAndChromaticAberration, and the TimeOfDay of
// AC.TimeOfDaySystemFree. The effects hold their settings; nothing is rendered.
namespace Kino
{
    public class AnalogGlitch : UnityEngine.MonoBehaviour
    {
        public float scanLineJitter;
        public float verticalJump;
        public float horizontalShake;
        public float colorDrift;
    }

    public class DigitalGlitch : UnityEngine.MonoBehaviour
    {
        public float intensity;
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : UnityEngine.MonoBehaviour
    {
        public float intensity = 0.036f;
    }
}

namespace AC.TimeOfDaySystemFree
{
    public class TimeOfDay : UnityEngine.MonoBehaviour
    {
        public bool playTime = true;
        public float dayInSeconds = 300f;
        public float hour = 12f;

        // The sun's hour moves on each frame while time plays.
        void Update()
        {
            if (playTime)
                hour = (hour + UnityEngine.Time.deltaTime * 24f / dayInSeconds) % 24f;
        }
    }
}
