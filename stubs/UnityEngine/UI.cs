// Stand-in for the game engine's UI (UnityEngine.UI), which can't be had here: texts and buttons,
// with only what the scripts and the start program (host/) use.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(0, 0, 0, 1);
    }

    public class Button : Component
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action listeners;
            public void AddListener(Action call) => listeners += call;
            public void Invoke() => listeners?.Invoke();
        }
    }
}
