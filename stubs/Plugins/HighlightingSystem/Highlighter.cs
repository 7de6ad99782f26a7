// Stand-in for the HighlightingSystem plug-in's Highlighter (an outline drawn around a model; nothing
// is drawn here: it keeps its settings and flashing state).
using UnityEngine;

namespace HighlightingSystem
{
    public class Highlighter : MonoBehaviour
    {
        public bool overlay;
        public bool tween;

        public bool flashing { get; private set; }
        public Color flashingColorMin { get; private set; }
        public Color flashingColorMax { get; private set; }
        public float flashingFreq { get; private set; }

        public void FlashingOn(Color color1, Color color2, float freq)
        {
            flashingColorMin = color1;
            flashingColorMax = color2;
            flashingFreq = freq;
            flashing = true;
        }

        public void FlashingOff()
        {
            flashing = false;
        }
    }
}
