// Stand-in for the Highlighting System package: keeps which highlight is on and its colours.
// Nothing is drawn.
using UnityEngine;

namespace HighlightingSystem
{
    public class Highlighter : MonoBehaviour
    {
        public bool constant;
        public Color constantColor;
        public bool flashing;
        public Color flashingColorA;
        public Color flashingColorB;
        public float flashingFrequency = 2;
        public bool seeThrough;

        public void ConstantOn(Color color) { constant = true; constantColor = color; }
        /// <summary>
        /// Same as ConstantOn here; in the Highlighting System package the Immediate form skips the
        /// fade-in that ConstantOn plays.
        /// </summary>
        public void ConstantOnImmediate(Color color) { ConstantOn(color); }
        public void ConstantOffImmediate() { constant = false; }

        public void FlashingOn(Color color1, Color color2) { FlashingOn(color1, color2, flashingFrequency); }
        public void FlashingOn(Color color1, Color color2, float freq)
        {
            flashing = true;
            flashingColorA = color1;
            flashingColorB = color2;
            flashingFrequency = freq;
        }
        public void FlashingOff() { flashing = false; }

        public void SeeThroughOn() { seeThrough = true; }
        public void SeeThroughOff() { seeThrough = false; }
    }
}
