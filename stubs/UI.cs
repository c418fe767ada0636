/*
 * Stand-in for Unity's UI (UnityEngine.UI): the text, image, button and scroll view that the scenes
 * hold. Invoking a button's onClick is a click.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
    }

    public class ScrollRect : Component
    {
        public float verticalNormalizedPosition = 1;
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // Each clone gets its own click event.
        internal override Component CopyTo(GameObject owner)
        {
            Button copy = (Button)base.CopyTo(owner);
            copy.onClick = new ButtonClickedEvent();
            return copy;
        }
    }

    public class ButtonClickedEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(call => call());
    }
}
