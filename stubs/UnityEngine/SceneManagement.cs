// Stand-in for the Unity engine: the namespaces UnityEngine.SceneManagement, UnityEngine.Serialization and
// UnityEngine.EventSystems, which src/ names in using lines. The game switches scenes through its own
// SceneBehaviourManager, so nothing of them is called; each holds the type the engine is known by.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : System.Attribute { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : UnityEngine.MonoBehaviour { }
}
