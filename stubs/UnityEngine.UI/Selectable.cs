// Stand-in for UnityEngine.UI.Selectable (the engine's UI package): the interactable flag and the
// animator of a button, slider or scrollbar.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Animator animator
        {
            get { return GetComponent<Animator>(); }
        }
    }
}
