// Stand-in for Unity's UI package (namespace UnityEngine.UI): not the package. The members that
// src/ and host/ call, with no drawing.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    /// <summary>Its value is kept within 0..maxValue.</summary>
    public class Slider : Behaviour
    {
        float valeur;
        public float maxValue = 1;

        public float value
        {
            get => valeur;
            set => valeur = Mathf.Clamp(value, 0, maxValue);
        }
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
