// A stand-in for the Unity engine's UI and event system, not the engine: the members that the
// game's scripts call.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
    }

    // typed keys go to the one that the event system has selected (Application.RunFrame)
    public class InputField : Behaviour
    {
        public string text = "";

        public void Select() => EventSystem.current.SetSelectedGameObject(gameObject, null);

        // the caret is not modelled: typing always goes on at the end
        public void MoveTextEnd(bool shift)
        {
        }

        public void OnPointerClick(PointerEventData eventData) => Select();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// Unity makes an event system current when it is enabled; here it happens when one is
        /// constructed.
        /// </summary>
        public EventSystem() => current = this;

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) => currentSelectedGameObject = selected;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }
}
