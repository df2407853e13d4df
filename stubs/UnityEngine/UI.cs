// Stand-in for Unity's UI and events (UnityEngine.UI, UnityEngine.Events): plain holders of what the scripts set.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class ScrollRect : Behaviour
    {
        public Vector2 normalizedPosition;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();

        // A copy gets its own empty onClick.
        internal override Component CloneFor(GameObject go)
        {
            Button b = (Button)base.CloneFor(go);
            b.onClick = new UnityEvent();
            return b;
        }
    }
}
