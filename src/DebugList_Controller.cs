using UnityEngine;
using UnityEngine.UI;
using TMPro;

using lorriMex;

public class DebugList_Controller : MonoBehaviour
{
    private static DebugList_Controller instance;                            //@namespaceの階層を付けない(メンバ依存無く保持する)

    public static DebugList_Controller I
    {
        get
        {
            if (instance == null)
            {
                instance = (DebugList_Controller)FindObjectOfType(typeof(DebugList_Controller));
                if (instance == null)
                    Debug.LogWarning("" + typeof(DebugList_Controller) + " SingletonMonoBehaviour is not");
            }

            return instance;
        }
    }

    static public bool IsActive(bool not_find = false)
    {
        // Searches the scene only when not_find is true; otherwise it just reports whether an
        // instance is already cached.
        if ((instance == null) && not_find)
            instance = (DebugList_Controller)FindObjectOfType(typeof(DebugList_Controller));

        return (instance != null);
    }

    protected void OnDestroy()
    {
        instance = null;
    }

    protected void OnApplicationQuit()
    {
        instance = null;
    }

    public void Init()
    {
    }
}
