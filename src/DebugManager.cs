using UnityEngine;
using UnityEngine.UI;

using lorriMex;

public class DebugManager : SingletonMonoBehaviour<DebugManager>
{
    public GameObject hideObject;

    // Start is called before the first frame update
    void Start()
    {
        // The debug UI starts hidden and is shown only through Init.
        lorriMex.RLib.SetSelfActive( hideObject, false);
    }

    public void Init()
    {
        lorriMex.RLib.SetSelfActive(hideObject, true);
        // DebugList_Controller.I may be null if the list is absent from the scene, and then this
        // throws.
        DebugList_Controller.I.Init();
    }

    public bool isActive()
    {
        // Reports activeSelf, so the menu can read as active while a parent object is inactive.
        return hideObject.activeSelf;
    }
}
