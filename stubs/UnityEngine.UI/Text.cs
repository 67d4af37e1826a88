// Stand-in for UnityEngine.UI.Text (the engine's UI package): keeps its string; draws nothing.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value; SetVerticesDirty(); }
        }
    }
}
