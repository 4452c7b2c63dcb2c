// Stand-in for Unity's UI (UnityEngine.UI): the images, texts and buttons that the scripts set.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;

        /// <summary>Kept between 0 and 1, as in Unity.</summary>
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;

        /// <summary>The handler a scene wires to the button; the example calls it on a click.</summary>
        public Action onClick;
    }
}
