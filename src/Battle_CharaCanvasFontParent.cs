/*
 * Stacks label slots for one character. Each SetReserve call fills the next free slot, SetPosition
 * spreads the filled slots vertically within a fixed 48-unit area, and SetDisable empties all
 * slots. Awake calls SetDisable, so every slot starts hidden with the count at zero.
 */
using UnityEngine;

/// <summary>
/// [ Battleのキャラ詳細情報のBufDebuf表示の文字Canvas ]
/// </summary>
public class Battle_CharaCanvasFontParent : MonoBehaviour
{
    [SerializeField]
    private Battle_CharaCanvasFont[] m_CanvasFront;

    // サイズ
    private float m_OneSize = 16f;
    /// <summary>
    /// One label line is m_OneSize (16) tall, and the whole area is 48; SetPosition lays the lines
    /// out within these.
    /// </summary>
    private float m_AllSize = 48f;

    // 予約数
    private int m_ReserveNum;

    //------------------------------------------------------------------------------------------------------------------------------
    private void Awake()
    {
        SetDisable();
    }

    //------------------------------------------------------------------------------------------------------------------------------
    /// <summary> 表示物停止関数 </summary>
    public void SetDisable()
    {
        for (int n = 0; n < m_CanvasFront.Length; n++)
        {
            m_CanvasFront[n].SetDisable();
        }

        // Resetting the count makes the next reservation start again at slot 0.
        m_ReserveNum = 0;
    }

    /// <summary> 表示予約関数 個々のパラメータをセットするタイプ 属性 </summary>
    public void SetReserveElement(SystemTextLabel text_label)
    {
        // Reservations beyond the number of slots are logged and dropped.
        if (m_ReserveNum >= m_CanvasFront.Length) { Debug.LogError("[Battle_CharaCanvasFontParent] 予約数オーバー"); return; }

        m_CanvasFront[m_ReserveNum].SetParamElement(text_label);
        m_ReserveNum++;
    }

    /// <summary> 表示予約関数 個々のパラメータをセットするタイプ ステータス </summary>
    public void SetReserveState(StateLabel state_label)
    {
        if (m_ReserveNum >= m_CanvasFront.Length) { Debug.LogError("[Battle_CharaCanvasFontParent] 予約数オーバー"); return; }

        m_CanvasFront[m_ReserveNum].SetParamState(state_label);
        m_ReserveNum++;
    }

    /// <summary> 予約されている数で配置移動 </summary>
    public void SetPosition()
    {
        // A single line is centered at (48 - 16) / 2 = 16.
        if (m_ReserveNum == 1)
        {
            m_CanvasFront[0].SetPositionY((m_AllSize - m_OneSize) * 0.5f);

        }
        if (m_ReserveNum == 2)
        {
            // Two lines split the leftover 16 units into three equal gaps of about 5.33, placing
            // the lines at 5.33 and 26.67.
            float n_size = (m_AllSize - (m_OneSize + m_OneSize)) / 3;

            m_CanvasFront[0].SetPositionY(n_size + 0);
            m_CanvasFront[1].SetPositionY(n_size + m_OneSize + n_size);
        }
        if (m_ReserveNum == 3)
        {
            // Three lines fill the area exactly, at 0, 16 and 32. Any other count leaves positions
            // unchanged.
            m_CanvasFront[0].SetPositionY(m_OneSize * 0);
            m_CanvasFront[1].SetPositionY(m_OneSize * 1);
            m_CanvasFront[2].SetPositionY(m_OneSize * 2);
        }
    }
}
