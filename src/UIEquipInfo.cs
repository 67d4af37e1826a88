/*
 * Equipment info panel with two pages, shown and hidden by its UIAnimation. SetParam makes only
 * the requested page visible and fills it: page 0 with stats and runes, page 1 with job limits and
 * help text. Any other page value hides both pages and fills neither. The character and item
 * overloads differ only in where the equipment and its two added runes come from.
 */
using UnityEngine;
using TMPro;
using lorriMex;

// 装備情報画面
public class UIEquipInfo : MonoBehaviour
{
    [SerializeField]
    private UIAnimation m_UIAnimation;
    [SerializeField]
    private UIEquipInfo_Page1 m_Page1;
    [SerializeField]
    private UIEquipInfo_Page2 m_Page2;

    private eUIAnimation m_StartAnimation = eUIAnimation.MOVE_RIGHT_IN;
    private eUIAnimation m_EndAnimation = eUIAnimation.MOVE_RIGHT_OUT;

    
    // ---------------------------

    void Awake()
    {
        m_UIAnimation.SetTimeScaleEnable(false);
    }

    // 機能無効
    public void SetDisable()
    {
        m_UIAnimation.SetDisable();
        m_Page1.SetActive(false);
        m_Page2.SetActive(false);
    }

    // 開始終了の演出指定
    public void SetAnimationType(eUIAnimation start, eUIAnimation end)
    {
        // Changes the animations used by later StartAnimation and EndAnimation calls.
        m_StartAnimation = start;
        m_EndAnimation = end;
    }

    public void StartAnimation()
    {
        // Does not restart when the start animation is already current.
        if (m_UIAnimation.GetAnimationType() != m_StartAnimation)
        {
            m_UIAnimation.StartAnimation(m_StartAnimation);
        }
    }

    public void EndAnimation()
    {
        // The end animation plays only after the start animation, so ending a panel that was never
        // shown does nothing.
        if (m_UIAnimation.GetAnimationType() == m_StartAnimation)
        {
            m_UIAnimation.StartAnimation(m_EndAnimation);
        }
    }


    // 情報設定（キャラ）
    public void SetParam(CharaEquipInfo pCharaEquipInfo, int page)
    {
        m_Page1.SetActive(page==0);
        m_Page2.SetActive(page==1);
        if (page==0)
        {
            m_Page1.SetParam(pCharaEquipInfo.Label4,
                pCharaEquipInfo.Rune4[0], pCharaEquipInfo.Rune4[1]);
        }
        if (page==1)
        {
            m_Page2.SetParam(pCharaEquipInfo.Label4);
        }
    }

    // 情報設定（アイテム）
    public void SetParam(ItemInfo pItemInfo, int page)
    {
        m_Page1.SetActive(page==0);
        m_Page2.SetActive(page==1);
        if (page==0)
        {
                m_Page1.SetParam(pItemInfo.equip,
                    pItemInfo.e_rune1, pItemInfo.e_rune2);
        }
        if (page==1)
        {
            m_Page2.SetParam(pItemInfo.equip);
        }
    }
}
