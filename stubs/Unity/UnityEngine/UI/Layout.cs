// Stand-in for UnityEngine.UI's ScrollRect and LayoutElement (layout values only; nothing is laid
// out), written for this project.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        float m_HorizontalNormalizedPosition;

        public float horizontalNormalizedPosition
        {
            get { return m_HorizontalNormalizedPosition; }
            set { m_HorizontalNormalizedPosition = value; }
        }
    }

    public class LayoutElement : MonoBehaviour
    {
        [SerializeField] float m_PreferredHeight = -1;

        public float preferredHeight
        {
            get { return m_PreferredHeight; }
            set { m_PreferredHeight = value; }
        }
    }
}
