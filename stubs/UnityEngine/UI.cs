// Stand-in for Unity's UI (UnityEngine.UI), not Unity itself: only what src/ calls.
using System;

namespace UnityEngine.UI
{
    public class Toggle : Behaviour
    {
        public bool isOn = true;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        float fill = 1;

        // Stays within 0..1.
        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }
    }
}
