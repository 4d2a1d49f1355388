// Stand-in for UnityEngine.UI's Graphic, Text and Image (what a UI element shows), written for
// this project. Nothing is drawn; the values are kept for the player to print.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>Sizes the element to its sprite's rect.</summary>
        public void SetNativeSize()
        {
            if (m_Sprite != null) rectTransform.sizeDelta = m_Sprite.rect.size;
        }
    }
}
