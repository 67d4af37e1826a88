// Stand-in for UnityEngine.UI.Button (the engine's UI package): its click event, which callers
// invoke; nothing is clicked by a pointer.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
}
