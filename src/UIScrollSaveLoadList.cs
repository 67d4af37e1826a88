/*
 * Setup stores the item update callback, then resizes the list, resets positions and scrolls to 0.
 * SetListMaxToInitPos repeats that reset with a new row count but keeps the stored callback.
 */
using lorriMex;
using UnityEngine;

//ロード画面のリスト更新
public class UIScrollSaveLoadList : ScrollListBase_Behaviour
{
    public void Setup(int list_max, UpdateItemDelegate on_update, bool redraw)
    {
        m_OnUpdate = on_update;

        Initialize(list_max, false);
        InitializePosition();

        SetScrollPosition(0f, redraw);
    }

    public void SetAnimation(eUIAnimation start, eUIAnimation end)
    {

        m_StartAnimation = start;
        m_EndAnimation = end;
    }

    public void SetListMaxToInitPos(int list_max, bool redraw)
    {
        Initialize(list_max, false);
        InitializePosition();

        SetScrollPosition(0f, redraw);
    }
}
