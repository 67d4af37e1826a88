/*
 * A popup list of sort options. A caller calls Initialize, adds each option with AddSortText, then
 * calls Setup, which sizes and places the window, hooks up row drawing, scrolls to the checked
 * option and plays the scale-in animation. UpdateFunc is polled to handle input: up and down move
 * the cursor, A makes the cursor row the checked option and closes the list, and B closes it
 * without changing the check. Each row is drawn through OnListUpdate, which passes the label and
 * the cursor and check flags to UIScrollSortList_Child.
 */
using lorriMex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ソートリスト用
/// </summary>
[System.Serializable]
public class UIScrollSortList : ScrollListBase_Behaviour
{
    //--------------------------------------------------------------------------------
    // SERIALIZE VARIABLES
    //--------------------------------------------------------------------------------

    [Header("▼ 追加情報")]
    [SerializeField] protected RectTransform m_RectTransform        = null;

    //--------------------------------------------------------------------------------
    // PRIVATE VARIABLES
    //--------------------------------------------------------------------------------

    private List<SystemTextLabel> m_List                = new List<SystemTextLabel>(8);
    /// <summary>
    /// Index of the chosen option, which is the row drawn with a check mark.
    /// </summary>
    private int m_CheckPos                              = 0;

    //--------------------------------------------------------------------------------
    // FUNCTIONS :  ソートリスト専用
    //--------------------------------------------------------------------------------

    public void Initialize()
    {
        // Sets the open and close animations to scale in and out, then empties the option list for
        // a fresh set of AddSortText calls.
        SetAnimation(eUIAnimation.SCALE_IN,eUIAnimation.SCALE_OUT);
        m_List.Clear();

    }

    public void AddSortText(SystemTextLabel text_label)
    {
        // Duplicate labels are ignored, and options appear in the order they were first added.
        if (!m_List.Contains(text_label))
        {
            m_List.AddEx(text_label);
        }
    }



    public void Setup(int check_pos,Vector2 set_pos)
    {
        m_CheckPos = check_pos;

        // Height is 32 plus 24 per option, capped at 200: 5 options give 152, and 8 options would
        // give 224, which is cut to 200.
        float height = 32 + m_List.Count * 24;
        if (height > 200)
        {
            height = 200;
        }

        // The window is placed 40 to the right of and 36 below the given point, always 200 wide.
        SetWindow(set_pos.x+40, set_pos.y-36, 200, height);
        // Hooks up the row renderer and sets the row count to the number of options.
        m_OnUpdate  = OnListUpdate;
        Initialize(m_List.Count);

        InitializePosition();
        //チェックポイントのところにスクロールを合わせる
        SetSelectPosToScroll(m_CheckPos);
        StartAnimation();
    }

    /// <summary>
    /// ウィンドウを調整する
    /// </summary>
    public void SetWindow(float px,float py,float width,float height)
    {
        Vector2 size = m_RectTransform.sizeDelta;
        size.x = width; size.y = height;
        m_RectTransform.sizeDelta = size;

        Vector2 pos = m_RectTransform.anchoredPosition;
        pos.x = px; pos.y = py;
        m_RectTransform.anchoredPosition = pos;
    }

    /// <summary>
    /// アニメーションを変えたい時
    /// </summary>
    public void SetAnimation(eUIAnimation start,eUIAnimation end)
    {
        m_StartAnimation = start;
        m_EndAnimation = end;
    }


    /// <summary>
    /// チェックするところを変える
    /// </summary>
    public void SetCheckPos(int check_pos)
    {
        m_CheckPos = check_pos;
        // Redraws so the check mark moves at once.
        Redraw();
    }

    /// <summary>
    /// リストの更新処理
    /// </summary>
    private void OnListUpdate(int _index, int _selectPos, Component _item)
    {
        UIScrollSortList_Child item = _item as UIScrollSortList_Child;
        // A row can be both the cursor row and the checked row.
        item.OnListUpdate(m_List[_index], _selectPos == _index, m_CheckPos == _index);
    }

    /// <summary>
    /// 入力処理
    /// </summary>
    public void UpdateFunc(System.Action OnKeyAnnounceUpdate, System.Action OnOK, System.Action OnBack)
    {
        // Does nothing while the base list reports that updates are disabled.
        if (!GetUpdateEnable())
        {
            return;
        }

        // While up or down is held, the method returns after this block, so A and B are not read
        // in the same call even when no repeat fires. If both directions repeat at once, down
        // wins.
        if (GameSystem.I.GetPad_Press(rPad.U) || GameSystem.I.GetPad_Press(rPad.D))
        {
            int move = 0;
            if (GameSystem.I.GetPad_Repeat(rPad.U))
            {
                move = -1;
            }
            if (GameSystem.I.GetPad_Repeat(rPad.D))
            {
                move = 1;
            }

            if (move != 0)
            {
                // The cursor sound and the announce callback run only when AddSelectPos reports
                // that the cursor moved.
                if (AddSelectPos(move))
                {
                    SoundManager.I.PlaySE((int)DF.SE_UI_CSL, false);
                    OnKeyAnnounceUpdate?.Invoke();
                }
            }
            return;
        }


        if (GameSystem.I.GetPad_Trigger(eKeyConfig.A))
        {
            SoundManager.I.PlaySE((int)DF.SE_OK, false);
            // The check is updated before OnOK runs, and OnKeyAnnounceUpdate always runs after
            // OnOK or OnBack.
            SetCheckPos(GetSelectPosition());
            EndAnimation();
            OnOK?.Invoke();
            OnKeyAnnounceUpdate?.Invoke();
            return;
        }

        //キャンセル
        if (GameSystem.I.GetPad_Trigger(eKeyConfig.B))
        {
            // Cancelling leaves m_CheckPos as it was.
            SoundManager.I.PlaySE((int)DF.SE_CANCEL, false);
            EndAnimation();
            OnBack?.Invoke();
            OnKeyAnnounceUpdate?.Invoke();
            return;
        }

    }
}
