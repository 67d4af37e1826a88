// Stand-in for UnityEngine.UI.Selectable (the engine's UI package): the interactable flag and the
// animator of a button, slider or scrollbar.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        public Animator animator
        {
            get { return GetComponent<Animator>(); }
        }
    }
}
