/*
 * Shows information for one stage in a panel. Initialize reads the stage record and fills the
 * name, icon and thumbnail. It picks reward column 0 or 1 depending on the stage's reward flag
 * check, then fills five info rows and packs up to three reward slots from the front. It also
 * counts map objects that have not been collected and shows a badge only when there are any. The
 * start and end animations only play when the current animation state allows it, and either can be
 * skipped to its end.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

public class UIStageInfo : MonoBehaviour
{
    // アニメーション
    [SerializeField] UIAnimation m_UIAnimation = null;
    eUIAnimation m_StartAnimation = eUIAnimation.MOVE_LEFT_IN;
    eUIAnimation m_EndAnimation = eUIAnimation.MOVE_LEFT_OUT;

    // ステージ名
    [SerializeField] TextMeshProUGUI m_TextStageName = null;

    // ステージアイコン
    [SerializeField] Image m_IconStage = null;

    // ステージ画像
    [SerializeField] Image m_ImageThumb = null;

    // 情報の左上のラベルテキスト
    [SerializeField] TextMeshProUGUI m_TextRewardLabel = null;

    // マップオブジェクトの表示決めるためのキャンバスグループ
    [SerializeField] CanvasGroup m_MapObject = null;

    // マップオブジェクトのアイコン
    [SerializeField] Image m_ImageMapObjectIcon = null;

    // マップオブジェクトの数
    [SerializeField] TextMeshProUGUI m_TextMapObjectNum = null;

    // 子１
    [SerializeField] UIStageInfo_Child01[] m_Child01 = null;

    // 子２
    [SerializeField] UIStageInfo_Child02[] m_Child02 = null;

    // 起動
    void Awake()
    {
        // 時間は常に等倍
        m_UIAnimation.SetTimeScaleEnable(false);
    }

    // 非表示にする
    public void SetDisable()
    {
        // アニメーション
        m_UIAnimation.SetDisable();
    }

    // 指定したステージの情報を表示する
    public void Initialize(StageLabel stage_label)
    {
        // Every other value in this method is read from this one stage record.
        Stage workdata = ExcelDBController.GetData(stage_label);

        WrappingText.SetLanguageText(m_TextStageName, workdata.StageName);

        WrappingImage.SetIcon(m_IconStage, workdata.IconName);

        // ステージ画像
        string name = workdata.StageThumb;
        string editor_path = GlobalParam.I.GetEditorPath_StageThumb(stage_label);
        m_ImageThumb.sprite = GameSystem.I.GetSpriteAtlas(editor_path,name);

        // Index into every Reward array: 0 while the flag check passes, 1 once it fails. Each of
        // those arrays needs at least two entries.
        int flag = 0;
        // リザルトフラグのチェック
        if (GlobalParam.I.CheckFlag(workdata.RewardFlag, workdata.RewardFlagOperation, workdata.RewardFlagOperationParam) == false)
        {
            flag = 1;
        }

        // 情報編集
        m_Child01[0].Initialize(SystemTextLabel.TXT_INFO_LABEL_NEEDLV, GlobalParam.I.GetIntString(workdata.Lv));

        // ボーナスアイテムドロップ数の残数
        m_Child01[1].Initialize(SystemTextLabel.TXT_INFO_LABEL_BONUS_LIMIT, GlobalParam.I.GetIntString(workdata.Num));

        // ボーナスのお金
        m_Child01[2].Initialize(SystemTextLabel.TXT_INFO_LABEL_BONUS_MONEY, workdata.RewardMoney[flag].ToString("N0") + DF.LIST_MONEY_G);

        // ボーナスの経験値
        m_Child01[3].Initialize(SystemTextLabel.TXT_INFO_LABEL_BONUS_EXP, GlobalParam.I.GetIntString(workdata.RewardExp[flag]));

        // ボーナスのjp
        m_Child01[4].Initialize(SystemTextLabel.TXT_INFO_LABEL_BONUS_JP, GlobalParam.I.GetIntString(workdata.RewardJp[flag]));

        // ラベルテキスト
        WrappingText.SetLanguageText(m_TextRewardLabel, SystemTextLabel.TXT_INFO_LABEL_BONUS_ITEM);

        // Every reward slot is reset first, so slots left unused below do not keep the previous
        // stage's rewards.
        for (int i = 0; i < m_Child02.Length; i++)
        {
            // 編集
            m_Child02[i].Initialize();
        }

        // Next free slot. Example: with no item but an equip and a rune, the equip goes in slot 0
        // and the rune in slot 1. m_Child02 needs as many entries as there are rewards present.
        int pos = 0;

        // アイテムの編集
        if (workdata.RewardItem[flag] != ItemLabel.NONE)
        {
            m_Child02[pos].Initialize(workdata.RewardItem[flag], workdata.RewardItemNum[flag]);
            pos++;
        }

        // 武器の編集
        if (workdata.RewardEquip[flag] != EquipLabel.NONE)
        {
            m_Child02[pos].Initialize(workdata.RewardEquip[flag], workdata.RewardEquipNum[flag]);
            pos++;
        }

        // ルーンの編集
        if (workdata.RewardRune[flag] != 0)
        {
            // The rune reward is a number, and 0 stands for no rune.
            m_Child02[pos].Initialize(workdata.RewardRune[flag], workdata.RewardRuneNum[flag]);
            pos++;
        }

        int missingMapObject = 0;

        // マップオブジェクト確認
        for (int i = 0; i < workdata.MapObject.Length; i++)
        {
            // MapObjectOpen is indexed by the label's value; any value other than 1 counts that
            // object as not collected.
            MapObjectLabel wLabel = workdata.MapObject[i];
            if (wLabel != MapObjectLabel.NONE)
            {
                // 回収していないマップオブジェクトがある
                if (GlobalParam.I.s.MapObjectOpen[(int)wLabel] != 1)
                {
                    // Only non-NONE labels count toward the total.
                    missingMapObject++;
                }
            }
        }
        // 表示決め
        m_MapObject.alpha = (missingMapObject > 0 ? 1 : 0);

        // 回収できていないマップオブジェクト数を表示
        if (missingMapObject > 0)
        {
            // The number is only written when the badge is visible, so a hidden badge keeps its
            // old text.
            WrappingText.SetNum(m_TextMapObjectNum, missingMapObject);
        }
    }

    // アニメーション表示開始
    public void StartAnimation(bool skip_animation)
    {
        // Stops the entry animation from restarting when it is already the current one.
        if (m_UIAnimation.GetAnimationType() != m_StartAnimation)
        {
            m_UIAnimation.StartAnimation(m_StartAnimation);
            if (skip_animation == true)
            {
                m_UIAnimation.Skip();
            }
        }
    }

    // アニメーション表示終了
    public void EndAnimation(bool skip_animation = false)
    {
        // The exit animation only plays after the entry animation and can also be skipped to its
        // end.
        if (m_UIAnimation.GetAnimationType() == m_StartAnimation)
        {
            m_UIAnimation.StartAnimation(m_EndAnimation);
            if (skip_animation == true)
            {
                m_UIAnimation.Skip();
            }
        }
    }
}
