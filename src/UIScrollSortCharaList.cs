/*
 * Builds the row of party characters used on a sort screen. InitializeList first filters
 * GlobalParam.I.PlayerList into m_CharaList, then destroys the old rows, creates one prefab row
 * per character, shows the L1/R1 hints when there is more than one row, applies the selection and
 * plays the fade-in. SetSelect redraws every row by index with its select and lock flags. Callers
 * read characters back through GetChara and GetNum. Indexes into m_CharaList and m_CreateList must
 * match, which holds because InitializeList builds both together.
 */
using lorriMex;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UIScrollSortCharaList : MonoBehaviour
{
    //--------------------------------------------------------------------------------
    // SERIALIZE VARIABLES
    //--------------------------------------------------------------------------------

    [Header("▼ 基本情報")]
    [SerializeField] UIAnimation m_UIAnimation                      = null;
    /// <summary>
    /// The prefab's ScrollListItemBase_Behaviour must be a UIScrollCharaList_Child, since
    /// OnListUpdate casts each row to that type and calls SetParam on it.
    /// </summary>
    [SerializeField] GameObject m_ChildPrefab                       = null;
    [SerializeField] Transform m_PrefabParent                       = null;
    [SerializeField] UnityEngine.UI.Image m_ImageL                  = null;
    [SerializeField] UnityEngine.UI.Image m_ImageR                  = null;

    //--------------------------------------------------------------------------------
    // PROTECTED VARIABLES
    //--------------------------------------------------------------------------------

    protected eUIAnimation m_StartAnimation                         = eUIAnimation.ALPHA_IN;
    protected eUIAnimation m_EndAnimation                           = eUIAnimation.ALPHA_OUT;

    //--------------------------------------------------------------------------------
    // PRIVATE VARIABLES
    //--------------------------------------------------------------------------------

    private List<ScrollListItemBase_Behaviour> m_CreateList         = new List<ScrollListItemBase_Behaviour>(32);
    private List<CharaInfo> m_CharaList                             = new List<CharaInfo>(32);

    /// <summary>
    /// A value of -1 matches no row index, so no row is selected or locked.
    /// </summary>
    private int m_SelectID                                          = -1;
    private int m_LockID                                            = -1;

    //--------------------------------------------------------------------------------
    // FUNCTIONS : UTIL
    //--------------------------------------------------------------------------------

    private void Awake()
    {
        m_UIAnimation.SetTimeScaleEnable(false);
    }

    public void SetDisable()
    {
        m_UIAnimation.SetDisable();
    }

    public void StartAnimation()
    {
        // Because of these guards, repeated calls do nothing: the start animation runs only when
        // it is not already the current one, and the end animation runs only while the start
        // animation is current.
        if (m_UIAnimation.GetAnimationType() != m_StartAnimation)
        {
            m_UIAnimation.StartAnimation(m_StartAnimation, 1, 1, 1f);
        }
    }

    public void EndAnimation()
    {
        if (m_UIAnimation.GetAnimationType() == m_StartAnimation)
        {
            m_UIAnimation.StartAnimation(m_EndAnimation, 1, 1, 1f);
        }
    }



    public void InitializeList(int select_id,int lock_id,bool unique_ng)
    {
 
        // Destroy removes the rows from any earlier call, so after the loop the number of rows
        // equals m_CharaList.Count.
        CreateList(unique_ng);

        Destroy();

        for (int i = 0; i < m_CharaList.Count; i++)
        {
            ScrollListItemBase_Behaviour child = RLib.Instantiate(m_ChildPrefab).GetComponent<ScrollListItemBase_Behaviour>();
            child.transform.SetParent(m_PrefabParent,false);
            m_CreateList.AddEx(child);
        }

        // Moves the R key image to the end of its parent's children, which places it after the new
        // rows when it shares their parent.
        m_ImageR.transform.SetAsLastSibling();
        m_ImageL.SetIcon(DF.GetKeyIcon(eKeyConfig.L1));
        m_ImageR.SetIcon(DF.GetKeyIcon(eKeyConfig.R1));

        // With zero or one character there is nothing to switch between, so both key hints are
        // hidden.
        m_ImageL.enabled = m_CreateList.Count > 1;
        m_ImageR.enabled = m_CreateList.Count > 1;

        SetSelect(select_id, lock_id);

        StartAnimation();
    }

    /// <summary>
    /// リストを作る
    /// </summary>
    private void CreateList(bool unique_ng)
    {
        m_CharaList.Clear();

        for (int i = 0; i < GlobalParam.I.PlayerList.Count; i++)
        {
            CharaInfo cinfo = GlobalParam.I.PlayerList[i];
            // Null, NPC and guest entries are left out.
            if (cinfo != null && !cinfo.s.NpcFlag && !cinfo.s.GuestFlag)
            {
                m_CharaList.AddEx(cinfo);
            }
        }

        for (int i = 0; i < m_CharaList.Count; i++)
        {
            //オーダーIDたち
            m_CharaList[i].s.OrderID[0] = i + 1;
        }


        //固有ユニットがNGならリストから削除
        for (int i = 0; i < m_CharaList.Count; i++)
        {
            if(unique_ng && m_CharaList[i].IsUniqueUnit())
            {
                // Stepping i back means the element that moved into position i is checked next
                // instead of being skipped.
                m_CharaList.RemoveAt(i);
                i--;
            }
        }


    }

    private void UpdateList()
    {
        for (int i = 0; i < m_CharaList.Count; i++)
        {
            // Relies on m_CreateList holding at least as many rows as m_CharaList.
            OnListUpdate(i, m_CreateList[i]);
        }
    }

    /// <summary>
    /// リストの更新処理
    /// </summary>
    private void OnListUpdate(int _index, Component _item)
    {
        UIScrollCharaList_Child item = _item as UIScrollCharaList_Child;

        CharaInfo chara = m_CharaList[_index];

        // Selection and lock are matched by index, so a single row can be both selected and
        // locked.
        bool isSel = m_SelectID == _index;
        bool isLock = m_LockID == _index;

        item.SetParam(chara, 0, false, isSel, isLock, true);
    }



    public void SetSelect(int select_id,int lock_id)
    {
        m_SelectID = select_id;
        m_LockID = lock_id;
        UpdateList();
    }


    public CharaInfo GetChara(int no)
    {
        // Out-of-range numbers, such as -1, return null instead of throwing.
        if (no < 0 || no >= m_CharaList.Count) { return null; }
        return m_CharaList[no];
    }

    public int GetNum() { return m_CharaList.Count; }

    private void OnDestroy()
    {
        // Rows created by this list are destroyed along with it.
        Destroy();
    }
    private void Destroy()
    {
        //今あるスクロールは削除
        for (int i = 0; i < m_CreateList.Count; i++)
        {
            // Qualified as Object.Destroy to reach UnityEngine.Object's static method, since this
            // class has its own parameterless Destroy.
            Object.Destroy(m_CreateList[i].gameObject);
        }
        m_CreateList.Clear();
    }
}
