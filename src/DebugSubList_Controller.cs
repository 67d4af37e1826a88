/*
 * Gives scene-wide access to one DebugSubList_Controller through the same find-and-cache pattern
 * as the main debug list, and Init records which sub-list type is shown and writes its label.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using lorriMex;

public class DebugSubList_Controller : MonoBehaviour
{
    private static DebugSubList_Controller instance;//@namespaceの階層を付けない(メンバ依存無く保持する)

    public TextMeshProUGUI lableText;

    private eDebugSubType m_eDebugSubType;

    public static DebugSubList_Controller I
    {
        get
        {
            if (instance == null)
            {
                // Cached after the first successful search; if nothing is found, a warning is
                // logged and null is returned, so the next access searches again.
                instance = (DebugSubList_Controller)FindObjectOfType(typeof(DebugSubList_Controller));
                if (instance == null)
                    Debug.LogWarning("" + typeof(DebugSubList_Controller) + " SingletonMonoBehaviour is not");
            }

            return instance;
        }
    }

    static public bool IsActive(bool not_find = false)
    {
        if ((instance == null) && not_find)
            instance = (DebugSubList_Controller)FindObjectOfType(typeof(DebugSubList_Controller));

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

    public void Init( eDebugSubType type, string label_text )
    {
        m_eDebugSubType = type;
        lableText.text = label_text;

        switch (m_eDebugSubType)
        {
            case eDebugSubType.Lv:
            {
                var max = GlobalParam.I.PlayerList.Count;
                break;
            }
            case eDebugSubType.Sp:
            {
                var max = GlobalParam.I.PlayerList.Count;
                break;
            }
        }
    }
}
