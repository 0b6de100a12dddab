// Stand-in for the Unity engine: UnityEngine.UI.Text (holds its text, colour and size; nothing is drawn). Serialized as m_Text, m_Color, m_FontSize.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Color m_Color = new Color(50f / 255f, 50f / 255f, 50f / 255f);
        [SerializeField] int m_FontSize = 14;

        public string text { get { return m_Text; } set { m_Text = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
    }
}
