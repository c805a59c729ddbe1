// Stand-in for the Unity UI package (UnityEngine.UI Text, Image and Button) and UnityEngine.Events:
// they keep what the scripts set; a host's touch on a button invokes its onClick.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        float fill = 1f;
        /// <summary>Clamped to 0..1, as the engine keeps it.</summary>
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        public float alpha { get; private set; } = 1f;

        /// <summary>Keeps the alpha that the fade ends at.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { this.alpha = alpha; }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
