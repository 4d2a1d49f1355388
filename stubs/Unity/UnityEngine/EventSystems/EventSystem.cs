// Stand-in for UnityEngine.EventSystems (EventSystem, PointerEventData), written for this project.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public bool dragging { get; set; }
    }
}
