/*
 * Shows, swaps and hides the bustup character art on a left and a right side of the screen. Each
 * side has a live slot and an outgoing slot, and each slot pairs a UI animation with a pooled
 * character object. When SetBustup gets a new character, it starts the _CharacterChange coroutine:
 * the current character moves into the outgoing slot and slides out, then returns to the pool when
 * that animation finishes. A new character is rented into the live slot and slides in.
 * m_IsCharacterChange is true while a change runs. Awake must run before any other call, because
 * it links each slot to its animation.
 */
using System.Collections;
using UnityEngine;

//ブストアップキャラのコントローラー
public class ScpBustupController : MonoBehaviour
{
    /// <summary>
    /// Per-slot state. A null bustupCon means the slot is empty, and bustupNo is reset to NONE
    /// whenever the slot is cleared.
    /// </summary>
    public class ScpBustupInfo
    {
        public lorriMex.UIAnimation uiAnimation;
        public BustupLabel bustupNo;
        public CharaBustupController bustupCon;
    }

    /// <summary>
    /// Index 0 drives the live slot and index 1 drives the outgoing slot, so each array needs two
    /// elements assigned in the inspector.
    /// </summary>
    [SerializeField]
    private lorriMex.UIAnimation[] bustupL = new lorriMex.UIAnimation[2];
    [SerializeField]
    private lorriMex.UIAnimation[] bustupR = new lorriMex.UIAnimation[2];

    /// <summary>
    /// Two live slots and two outgoing slots; each outgoing slot holds a character only while it
    /// plays its exit animation.
    /// </summary>
    private ScpBustupInfo m_BustupInfoL = new ScpBustupInfo();
    private ScpBustupInfo m_BustupInfoR = new ScpBustupInfo();
    private ScpBustupInfo m_DestroyBustupInfoL = new ScpBustupInfo();
    private ScpBustupInfo m_DestroyBustupInfoR = new ScpBustupInfo();
    /// <summary>
    /// Set at the start of _CharacterChange and cleared when either coroutine finishes; IsChange
    /// exposes it so callers can wait.
    /// </summary>
    private bool m_IsCharacterChange = false;

    /// <summary>
    /// These two values are passed as the time scale and move scale to every StartAnimation call in
    /// this class.
    /// </summary>
    private float m_AnimationTimeScale = 1.0f;
    private float m_AnimationMoveScale = 3.0f;

    //>>>>>>>>>>>>>>>>>>>>>>
    //初期化

    void Awake()
    {
        // Turns on SetTimeScaleEnable for all four animations, live and outgoing, on both sides.
        bustupL[0].SetTimeScaleEnable(true);
        bustupL[1].SetTimeScaleEnable(true);
        bustupR[0].SetTimeScaleEnable(true);
        bustupR[1].SetTimeScaleEnable(true);

        // Links each slot to its animation component once, so the later methods can rely on
        // uiAnimation being set.
        m_BustupInfoL.uiAnimation = bustupL[0];
        m_DestroyBustupInfoL.uiAnimation = bustupL[1];
        m_BustupInfoR.uiAnimation = bustupR[0];
        m_DestroyBustupInfoR.uiAnimation = bustupR[1];
    }

    //左右のキャラを全て削除
    public void DeleteObject()
    {
        // Clears both sides, including any character still sliding out.
        DeleteObject(eScpBustupDirect.L);
        DeleteObject(eScpBustupDirect.R);
    }

    //<<<<<<<<<<<<<<<<<<<<<<
    //キャラの削除

    public void DeleteObject(eScpBustupDirect direct)
    {
        // Clears the outgoing slot as well as the live one, so a character still in its exit
        // animation is returned at once instead of waiting for its callback.
        if (direct == eScpBustupDirect.L)
        {
            _DestroyBustupInfo(m_BustupInfoL);
            _DestroyBustupInfo(m_DestroyBustupInfoL);
        }
        if (direct == eScpBustupDirect.R)
        {
            _DestroyBustupInfo(m_BustupInfoR);
            _DestroyBustupInfo(m_DestroyBustupInfoR);
        }
    }

    /// <summary>
    /// Empties one slot; it does nothing when the slot has no character, so calling it twice is
    /// harmless. This is also the completion callback of the exit animation.
    /// </summary>
    private void _DestroyBustupInfo(ScpBustupInfo pInfo)
    {
        if (pInfo == null)
        {
            return;
        }
        if (pInfo.bustupCon == null)
        {
            return;
        }

        //オブジェクトを返却.
        if (lorriMex.SingletonMonoBehaviour<lorriMex.PrefabPoolManager>.IsActive())
        {
            lorriMex.SingletonMonoBehaviour<lorriMex.PrefabPoolManager>.I.Return_Bustup(pInfo.bustupCon.gameObject);
        }

        // Resetting these fields marks the slot empty, which SetBustup and SetColor test through
        // bustupCon.
        pInfo.uiAnimation.SetDisable();
        pInfo.bustupCon = null;
        pInfo.bustupNo = BustupLabel.NONE;
    }

    //<<<<<<<<<<<<<<<<<<<<<<
    //キャラ生成

    //ブストアップキャラを生成
    public void SetBustup(eScpBustupDirect direct,BustupLabel bustupLabel, int faceNo, bool animation_skip)
    {
        // Any direction other than R uses the left slot.
        ScpBustupInfo pInfo = m_BustupInfoL;

        if (direct == eScpBustupDirect.R)
        {
            pInfo = m_BustupInfoR;
        }

        //キャラが異なる場合は古いキャラをドアアウトして次を出す
        if (pInfo.bustupNo != bustupLabel || pInfo.bustupCon == null)
        {
            // Returns at once; the animation runs in the coroutine, and callers poll IsChange or
            // IsBustUpAnimation.
            StartCoroutine(_CharacterChange(direct, bustupLabel, faceNo, animation_skip));
        }
        //キャラが同じ場合は再利用でドアアウトは行わずにスタートする
        else if ((pInfo.bustupNo == bustupLabel) && (pInfo.bustupCon != null))
        {
            // The face is set before the in-animation restarts, so the reused character appears
            // with the new expression.
            SetFaceNo(direct, faceNo);
            StartCoroutine(_CharacterActive(direct, animation_skip));
        }
        else
        {
            StartCoroutine(_CharacterActive(direct, animation_skip));
        }
    }

    //キャラがドアアウトして次を出す
    IEnumerator _CharacterChange(eScpBustupDirect direct, BustupLabel bustupLabel, int faceNo, bool animation_skip)
    {
        ScpBustupInfo pInfo = m_BustupInfoL;
        ScpBustupInfo pDestroyInfo;
        if (direct == eScpBustupDirect.R)
        {
            pInfo = m_BustupInfoR;
        }

        // Raised before any yield, so IsChange reports true from the first frame of the change.
        m_IsCharacterChange = true;

        //キャラがいる場合は先にドアアウトアニメーションを行わせる
        if (pInfo.bustupCon != null)
        {
            pDestroyInfo = m_DestroyBustupInfoL;
            if (direct == eScpBustupDirect.R)
            {
                pDestroyInfo = m_DestroyBustupInfoR;
            }
            pDestroyInfo.bustupCon = pInfo.bustupCon;
            // worldPositionStays is false, so the character keeps its local placement under the
            // outgoing animation's transform.
            pDestroyInfo.bustupCon.transform.SetParent(pDestroyInfo.uiAnimation.transform, false);

            lorriMex.eUIAnimation leftEndNo = lorriMex.eUIAnimation.MOVE_LEFT_OUT;
            if (direct == eScpBustupDirect.R)
            {
                leftEndNo = lorriMex.eUIAnimation.MOVE_RIGHT_OUT;
            }
            // The lambda captures this side's outgoing slot; when the exit animation ends,
            // _DestroyBustupInfo returns the object to the pool and clears the slot.
            pDestroyInfo.uiAnimation.SetCallback(() => _DestroyBustupInfo(pDestroyInfo));
            pDestroyInfo.uiAnimation.StartAnimation(leftEndNo, m_AnimationTimeScale, m_AnimationMoveScale, 1f);
            // The live slot is cleared right away, so it is free for the new character below.
            pInfo.bustupCon = null;
            pInfo.uiAnimation.SetDisable();
            pInfo.bustupNo = BustupLabel.NONE;
        }

        // A character is rented only when its database entry has a file name. Otherwise the slot
        // stays empty, but bustupNo is still set at the end, and a later SetBustup with that label
        // sees bustupCon null and runs a change again.
        if (string.IsNullOrEmpty(ExcelDBController.GetData(bustupLabel).BustupFileName) == false)
        {
            //オブジェクトを生成
            GameObject obj = lorriMex.SingletonMonoBehaviour<lorriMex.PrefabPoolManager>.I.Rental_Bustup(bustupLabel, pInfo.uiAnimation.transform);
            // The pool parents the object under the live animation's transform; zeroing
            // localPosition places it at that animation's origin.
            obj.transform.localPosition = Vector3.zero;
            if (direct == eScpBustupDirect.L)
            {
                // The left side is mirrored by a negative x scale, so the same art faces the other
                // way.
                obj.GetComponent<RectTransform>().localScale = new Vector3(-1f, 1f, 1f);
            }
            if (direct == eScpBustupDirect.R)
            {
                obj.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            }

            pInfo.bustupCon = obj.GetComponent<CharaBustupController>();
            pInfo.bustupCon.SetFaceNo(faceNo);
            // Called only after bustupCon is assigned, because SetColor returns early for an empty
            // slot.
            SetColor(direct, Color.white);

            lorriMex.eUIAnimation inEndNo = lorriMex.eUIAnimation.MOVE_LEFT_IN;
            if (direct == eScpBustupDirect.R)
            {
                inEndNo = lorriMex.eUIAnimation.MOVE_RIGHT_IN;
            }
            pInfo.uiAnimation.StartAnimation(inEndNo, m_AnimationTimeScale, m_AnimationMoveScale, 1f);
            if (animation_skip == true)
            {
                // With animation_skip, Skip is called right after the in-animation starts.
                pInfo.uiAnimation.Skip();
            }
            // Yields one frame before the first IsAnimation check.
            yield return null;

            //アニメーション終了を待つ
            while (pInfo.uiAnimation.IsAnimation() == true)
            {
                yield return null;
            }
        }

        // The label is recorded only after the in-animation has finished.
        pInfo.bustupNo = bustupLabel;

        m_IsCharacterChange = false;
    }

    //キャラが出るだけ
    IEnumerator _CharacterActive(eScpBustupDirect direct, bool animation_skip)
    {
        ScpBustupInfo pInfo = m_BustupInfoL;
        if (direct == eScpBustupDirect.R)
        {
            pInfo = m_BustupInfoR;
        }

        SetColor(direct, Color.white);
        lorriMex.eUIAnimation inEndNo = lorriMex.eUIAnimation.MOVE_LEFT_IN;
        if (direct == eScpBustupDirect.R)
        {
            inEndNo = lorriMex.eUIAnimation.MOVE_RIGHT_IN;
        }

        // The animation is disabled before the in-animation starts again from the beginning.
        pInfo.uiAnimation.SetDisable();
        pInfo.uiAnimation.StartAnimation(inEndNo, m_AnimationTimeScale, m_AnimationMoveScale, 1f);
        if (animation_skip == true)
        {
            pInfo.uiAnimation.Skip();
        }
        yield return null;

        //アニメーション終了を待つ
        while (pInfo.uiAnimation.IsAnimation() == true)
        {
            yield return null;
        }

        // Clears the change flag, although this coroutine never sets it.
        m_IsCharacterChange = false;
    }

    //<<<<<<<<<<<<<<<<<<<<<<
    //終了アニメーション

    //ブストアップキャラの終了
    public void SetEndAnimation(eScpBustupDirect direct, bool animation_skip)
    {
        ScpBustupInfo pInfo = m_BustupInfoL;
        if (direct == eScpBustupDirect.R)
        {
            pInfo = m_BustupInfoR;
        }

        lorriMex.eUIAnimation outEndNo = lorriMex.eUIAnimation.MOVE_LEFT_OUT;
        if (direct == eScpBustupDirect.R)
        {
            outEndNo = lorriMex.eUIAnimation.MOVE_RIGHT_OUT;
        }

        pInfo.uiAnimation.StartAnimation(outEndNo, m_AnimationTimeScale, m_AnimationMoveScale, 1f);
        if (animation_skip == true)
        {
            pInfo.uiAnimation.Skip();
        }
    }

    //<<<<<<<<<<<<<<<<<<<<<<
    //キャラの情報取得関連

    //アニメーション中.
    public bool IsBustUpAnimation(eScpBustupDirect direct)
    {
        ScpBustupInfo pInfo = m_BustupInfoL;
        if (direct == eScpBustupDirect.R)
        {
            pInfo = m_BustupInfoR;
        }

        return pInfo.uiAnimation.IsAnimation();
    }

    //キャラクターチェンジ.
    public bool IsChange()
    {
        return m_IsCharacterChange;
    }

    //<<<<<<<<<<<<<<<<<<<<<<
    //キャラの設定

    //表情を変更.
    public void SetFaceNo(eScpBustupDirect direct, int faceNo)
    {
        ScpBustupInfo pInfo = m_BustupInfoL;
        if (direct == eScpBustupDirect.R)
        {
            pInfo = m_BustupInfoR;
        }

        pInfo.bustupCon.SetFaceNo(faceNo);
    }

    //色変更.
    public void SetColor(eScpBustupDirect direct, Color color)
    {
        ScpBustupInfo pInfo = m_BustupInfoL;
        if (direct == eScpBustupDirect.R)
        {
            pInfo = m_BustupInfoR;
        }

        if (pInfo.bustupCon == null)
        {
            return;
        }
        pInfo.bustupCon.SetColor(color);
    }

    //色取得.
    public Color GetColor(eScpBustupDirect direct)
    {
        ScpBustupInfo pInfo = m_BustupInfoL;
        if (direct == eScpBustupDirect.R)
        {
            pInfo = m_BustupInfoR;
        }

        if (pInfo.bustupCon == null)
        {
            return Color.white;
        }
        return pInfo.bustupCon.GetColor();
    }

}
