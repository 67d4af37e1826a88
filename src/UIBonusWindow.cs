/*
 * Shows the hit, avoid, attack and defense bonuses of an attacker and a defender side by side in a
 * window that slides in and out. SetParam either closes the window or opens it and fills the four
 * localized labels. For each side it turns the character to face the other, calls
 * MBattle.SetUnionSet, and writes that character's Set values as signed, colored numbers. The
 * facings changed for the calculation are restored at the end.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using TMPro;

// ﾎﾞｰﾅｽｳｨﾝﾄﾞｳ
public class UIBonusWindow : MonoBehaviour
{
    [SerializeField]
    private UIAnimation m_UIAnimation;

    /// <summary>
    /// Each group holds the attacker's value, a localized label and the defender's value for one
    /// stat.
    /// </summary>
    [SerializeField, Header("▼ HitGroup")]
    private TextMeshProUGUI m_TextHitAtk;
    [SerializeField]
    private TextMeshProUGUI m_TextHitLabel;
    [SerializeField]
    private TextMeshProUGUI m_TextHitDef;

    [SerializeField, Header("▼ AvdGroup")]
    private TextMeshProUGUI m_TextAvdAtk;
    [SerializeField]
    private TextMeshProUGUI m_TextAvdLabel;
    [SerializeField]
    private TextMeshProUGUI m_TextAvdDef;

    [SerializeField, Header("▼ AtkGroup")]
    private TextMeshProUGUI m_TextAtkAtk;
    [SerializeField]
    private TextMeshProUGUI m_TextAtkLabel;
    [SerializeField]
    private TextMeshProUGUI m_TextAtkDef;

    [SerializeField, Header("▼ DefGroup")]
    private TextMeshProUGUI m_TextDefAtk;
    [SerializeField]
    private TextMeshProUGUI m_TextDefLabel;
    [SerializeField]
    private TextMeshProUGUI m_TextDefDef;

    /// <summary>
    /// StartAnimation and EndAnimation compare the current animation type with m_StartAnimation, so
    /// each one plays only when it changes the window's state.
    /// </summary>
    private eUIAnimation m_StartAnimation = eUIAnimation.MOVE_DOWN_IN;
    private eUIAnimation m_EndAnimation = eUIAnimation.MOVE_DOWN_OUT;

    private void Awake()
    {
        m_UIAnimation.SetTimeScaleEnable(false);

    }

    // ボーナスウィンドウの除去
    public void SetDisable()
    {
        // Hides the window immediately, unlike EndAnimation, which plays the slide-out.
        m_UIAnimation.SetDisable();
    }

    // 開き
    public void StartAnimation()
    {
        if (m_UIAnimation.GetAnimationType() != m_StartAnimation)
        {
            m_UIAnimation.StartAnimation(m_StartAnimation, 1.0f, 1.0f, 1.0f);
        }
    }

    // 閉じ
    public void EndAnimation()
    {
        if (m_UIAnimation.GetAnimationType() == m_StartAnimation)
        {
            m_UIAnimation.StartAnimation(m_EndAnimation, 1.0f, 1.0f, 1.0f);
        }
    }

    // パラメーターセット
    public void SetParam(CharaInfo pAtk, CharaInfo pDef, SkillLabel skill_label, ItemLabel item_label = ItemLabel.NONE)
    {
        // Hidden when the bonus view setting is 1, when a character targets itself, or when there
        // is no defender. pAtk is read after this check, so it must not be null.
        if (GlobalParam.I.s.DamageBonusView == 1 || pAtk == pDef || pDef == null)
        {
            // OFF
            EndAnimation();
            return;
        }

        // ON
        StartAnimation();

        WrappingText.SetLanguageText(m_TextHitLabel, SystemTextLabel.TXT_BONUS_WINDOW_HIT);
        WrappingText.SetLanguageText(m_TextAvdLabel, SystemTextLabel.TXT_BONUS_WINDOW_AVD);
        WrappingText.SetLanguageText(m_TextAtkLabel, SystemTextLabel.TXT_BONUS_WINDOW_ATK);
        WrappingText.SetLanguageText(m_TextDefLabel, SystemTextLabel.TXT_BONUS_WINDOW_DEF);
        // Both facings are saved because SetUnionSet needs each character turned toward the other,
        // and the originals are put back at the end.
        eDirect sav_direct1 = pAtk.s.Direct;
        eDirect sav_direct2 = eDirect.NONE;
        if (pDef != null) sav_direct2 = pDef.s.Direct;
        pAtk.s.Direct = pAtk.GetLookDirect(pDef);
        // dir必要
        MBattle.SetUnionSet(pAtk, pDef, skill_label, item_label);
        // 攻撃力実数値
        if (pAtk.SetAtk > 0)
        {
            // Positive values get a plus sign and red text. Zero and negative values go through
            // WrappingText.SetNum, white for zero and blue below zero: 12 shows as a red +12, and
            // -3 is shown in blue.
            m_TextAtkAtk.SetText("+{0}", pAtk.SetAtk);
        }
        else
        {
            WrappingText.SetNum(m_TextAtkAtk, pAtk.SetAtk);
        }
        // 攻撃力文字色
        if (pAtk.SetAtk > 0)
        {
            WrappingText.SetColor(m_TextAtkAtk, SetColorLabel.COLOR_TXT_RED);
        }
        if (pAtk.SetAtk < 0)
        {
            WrappingText.SetColor(m_TextAtkAtk, SetColorLabel.COLOR_TXT_BLUE);
        }
        if (pAtk.SetAtk == 0)
        {
            WrappingText.SetColor(m_TextAtkAtk, SetColorLabel.COLOR_TXT_WHITE);
        }
        // 命中実数値
        if (pAtk.SetHit > 0)
        {
            m_TextHitAtk.SetText("+{0}", pAtk.SetHit);
        }
        else
        {
            WrappingText.SetNum(m_TextHitAtk, pAtk.SetHit);
        }
        // 命中文字色
        if (pAtk.SetHit > 0)
        {
            WrappingText.SetColor(m_TextHitAtk, SetColorLabel.COLOR_TXT_RED);
        }
        if (pAtk.SetHit < 0)
        {
            WrappingText.SetColor(m_TextHitAtk, SetColorLabel.COLOR_TXT_BLUE);
        }
        if (pAtk.SetHit == 0)
        {
            WrappingText.SetColor(m_TextHitAtk, SetColorLabel.COLOR_TXT_WHITE);
        }
        if (pDef != null)
        {
            // 防御力実数値
            if (pDef.SetDef > 0)
            {
                // The defender's defense and avoid are read before its own SetUnionSet call below,
                // so they come from the call in which pAtk is the attacker.
                m_TextDefDef.SetText("+{0}", pDef.SetDef);
            }
            else
            {
                WrappingText.SetNum(m_TextDefDef, pDef.SetDef);
            }
            // 防御力文字色
            if (pDef.SetDef > 0)
            {
                WrappingText.SetColor(m_TextDefDef, SetColorLabel.COLOR_TXT_RED);
            }
            if (pDef.SetDef < 0)
            {
                WrappingText.SetColor(m_TextDefDef, SetColorLabel.COLOR_TXT_BLUE);
            }
            if (pDef.SetDef == 0)
            {
                WrappingText.SetColor(m_TextDefDef, SetColorLabel.COLOR_TXT_WHITE);
            }
            // 回避実数値
            if (pDef.SetAvd > 0)
            {
                m_TextAvdDef.SetText("+{0}", pDef.SetAvd);
            }
            else
            {
                WrappingText.SetNum(m_TextAvdDef, pDef.SetAvd);
            }
            // 回避文字色            
            if (pDef.SetAvd > 0)
            {
                WrappingText.SetColor(m_TextAvdDef, SetColorLabel.COLOR_TXT_RED);
            }
            if (pDef.SetAvd < 0)
            {
                WrappingText.SetColor(m_TextAvdDef, SetColorLabel.COLOR_TXT_BLUE);
            }
            if (pDef.SetAvd == 0)
            {
                WrappingText.SetColor(m_TextAvdDef, SetColorLabel.COLOR_TXT_WHITE);
            }

            // The defender side is computed with no skill or item, with pAtk as its opponent.
            pDef.s.Direct = pDef.GetLookDirect(pAtk);
            // dir必要
            MBattle.SetUnionSet(pDef, pAtk, SkillLabel.NONE, ItemLabel.NONE);
            // 攻撃力実数値
            if (pDef.SetAtk > 0)
            {
                m_TextAtkDef.SetText("+{0}", pDef.SetAtk);
            }
            else
            {
                WrappingText.SetNum(m_TextAtkDef, pDef.SetAtk);
            }
            // 攻撃力文字色
            if (pDef.SetAtk > 0)
            {
                WrappingText.SetColor(m_TextAtkDef, SetColorLabel.COLOR_TXT_RED);
            }
            if (pDef.SetAtk < 0)
            {
                WrappingText.SetColor(m_TextAtkDef, SetColorLabel.COLOR_TXT_BLUE);
            }
            if (pDef.SetAtk == 0)
            {
                WrappingText.SetColor(m_TextAtkDef, SetColorLabel.COLOR_TXT_WHITE);
            }
            // 命中実数値
            if (pDef.SetHit > 0)
            {
                m_TextHitDef.SetText("+{0}", pDef.SetHit);
            }
            else
            {
                WrappingText.SetNum(m_TextHitDef, pDef.SetHit);
            }
            // 命中文字色
            if (pDef.SetHit > 0)
            {
                WrappingText.SetColor(m_TextHitDef, SetColorLabel.COLOR_TXT_RED);
            }
            if (pDef.SetHit < 0)
            {
                WrappingText.SetColor(m_TextHitDef, SetColorLabel.COLOR_TXT_BLUE);
            }
            if (pDef.SetHit == 0)
            {
                WrappingText.SetColor(m_TextHitDef, SetColorLabel.COLOR_TXT_WHITE);
            }
        }

        // 防御力実数値
        if (pAtk.SetDef > 0)
        {
            // The attacker's defense and avoid are read after the second SetUnionSet call, in
            // which pAtk is the second argument.
            m_TextDefAtk.SetText("+{0}", pAtk.SetDef);
        }
        else
        {
            WrappingText.SetNum(m_TextDefAtk, pAtk.SetDef);
        }
        // 防御力文字色
        if (pAtk.SetDef > 0)
        {
            WrappingText.SetColor(m_TextDefAtk, SetColorLabel.COLOR_TXT_RED);
        }
        if (pAtk.SetDef < 0)
        {
            WrappingText.SetColor(m_TextDefAtk, SetColorLabel.COLOR_TXT_BLUE);
        }
        if (pAtk.SetDef == 0)
        {
            WrappingText.SetColor(m_TextDefAtk, SetColorLabel.COLOR_TXT_WHITE);
        }
        // 回避実数値
        if (pAtk.SetAvd > 0)
        {
            m_TextAvdAtk.SetText("+{0}", pAtk.SetAvd);
        }
        else
        {
            WrappingText.SetNum(m_TextAvdAtk, pAtk.SetAvd);
        }
        // 回避文字色
        if (pAtk.SetAvd > 0)
        {
            WrappingText.SetColor(m_TextAvdAtk, SetColorLabel.COLOR_TXT_RED);
        }
        if (pAtk.SetAvd < 0)
        {
            WrappingText.SetColor(m_TextAvdAtk, SetColorLabel.COLOR_TXT_BLUE);
        }
        if (pAtk.SetAvd == 0)
        {
            WrappingText.SetColor(m_TextAvdAtk, SetColorLabel.COLOR_TXT_WHITE);
        }

        // 方向リセット
        pAtk.s.Direct = sav_direct1;
        // Restores the saved facings so a preview leaves neither character turned toward the
        // other.
        if (pDef != null)
        {
            pDef.s.Direct = sav_direct2;
        }
    }
}
