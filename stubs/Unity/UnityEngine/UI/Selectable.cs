// Stand-in for UnityEngine.UI's Selectable, Button and InputField (what the user presses or types
// into), written for this project. The player sends the pointer events.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
        }

        /// <summary>The Image on the same object.</summary>
        public Image image => GetComponent<Image>();

        public virtual void OnPointerDown(PointerEventData eventData) { }

        public virtual void OnPointerUp(PointerEventData eventData) { }

        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
        }

        /// <summary>A click invokes onClick when the button is active in the hierarchy and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (gameObject.activeInHierarchy && interactable) m_OnClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
