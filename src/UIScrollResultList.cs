/*
 * Setup stores the item update callback, sizes the list to list_max rows, resets item positions
 * and scrolls back to 0; SetAnimation only records the start and end animations.
 */
using lorriMex;
using UnityEngine;

//戦闘リザルト画面のレベルアップリストコンポーネント
public class UIScrollResultList : ScrollListBase_Behaviour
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
}
