/*
 * Fills one row of the save/load list from a save slot header. Every element is hidden first; then
 * the frame, the selection highlight and the slot label are set, and only if the header records a
 * save are the chapter, route, crest, clear mark, save timestamp, difficulty, play time and, for
 * battle slots, the turn count shown. Section groups are revealed by setting their CanvasGroup
 * alpha to 1, and single texts and images come back on through the wrapping setters, which enable
 * what they write. Because OnListUpdate clears everything first, a reused row never keeps values
 * from the slot it showed before. Slot data comes from StaticParam.system.Data.slotHeader and
 * stage data from ExcelDBController.
 */
using lorriMex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// セーブ・ロードで使用するスクロールリストの項目用スクリプト
/// </summary>
public class UIScrollSaveLoadList_Child : ScrollListItemBase_Behaviour
{
    //--------------------------------------------------------------------------------
    // SERIALIZE VARIABLES
    //--------------------------------------------------------------------------------

    [SerializeField] Image[]       m_ImageWindow;
    /// <summary>
    /// Selection highlight, switched on or off to match the select flag passed to OnListUpdate.
    /// </summary>
    [SerializeField] UISelectAnimation m_ImageSelect;
    [SerializeField] TextMeshProUGUI m_TxtNoneData;

    [Header("▼ ChapterGroup")]
    [SerializeField] CanvasGroup      m_GroupChapter;
    [SerializeField] TextMeshProUGUI  m_TxtChapterName;
    /// <summary>
    /// Shows the chapter number, taken from the next stage for manual slots and from the current
    /// stage for the other slot kinds.
    /// </summary>
    [SerializeField] TextMeshProUGUI  m_TetChapterNum;
    [SerializeField] TextMeshProUGUI  m_TxtRouteName;

    [Header("▼ CrestGroup")]
    [SerializeField] CanvasGroup      m_GroupCrest;
    /// <summary>
    /// Index 0 is the crest for the DS story type and index 1 the crest for CS, so the array needs
    /// at least two entries.
    /// </summary>
    [SerializeField] Image[]          m_ImageStoryCrest;
    [SerializeField] Image            m_ImageClear;
    [SerializeField] TextMeshProUGUI  m_TxtStoryName;



    [Header("▼ DifficultyGroup")]
    [SerializeField] CanvasGroup      m_GroupDifficulty;
    [SerializeField] TextMeshProUGUI  m_TxtDifficultyName;

    [Header("▼ PlayTimeGroup")]
    [SerializeField] CanvasGroup      m_GroupPlayTime;
    [SerializeField] TextMeshProUGUI  m_TxtTimeMinutes;
    [SerializeField] TextMeshProUGUI  m_TxtTimeHour;
    [SerializeField] Image            m_IconTime;

    [Header("▼ TurnGroup")]
    [SerializeField] CanvasGroup      m_GroupTurn;
    [SerializeField] TextMeshProUGUI  m_TxtTurnNum;
    [SerializeField] Image            m_IconTurn;

    [Header("▼ SlotNameGroup")]
    [SerializeField] TextMeshProUGUI  m_TxtListWindowName;

    //--------------------------------------------------------------------------------
    // PRIVATE VARIABLES
    //--------------------------------------------------------------------------------

    rLanguageText m_LanguageText;

    //--------------------------------------------------------------------------------
    // FUNCTIONS : リストを更新する
    //--------------------------------------------------------------------------------

    /// <summary>
    /// すべてを無効化する
    /// </summary>
    public void AllDisable()
    {
        // Index 0 is the normal frame and index 1 the battle-slot frame; both are indexed
        // directly, so the array must hold at least two images.
        m_ImageWindow[0].enabled = false;
        m_ImageWindow[1].enabled = false;

        m_ImageSelect.SetActive(false);


        //Data
        m_TxtNoneData.enabled = false;

        // Each group is hidden by alpha, and its children are also disabled one by one, so that
        // setting the alpha back to 1 shows only the children OnListUpdate turns on again.
        m_GroupChapter.alpha = 0;
        m_TxtChapterName.enabled = false;
        m_TetChapterNum.enabled = false;
        m_TxtRouteName.enabled = false;


        m_GroupCrest.alpha = 0;
        m_ImageStoryCrest[0].enabled = false;
        m_ImageStoryCrest[1].enabled = false;
        m_ImageClear.enabled = false;
        m_TxtStoryName.enabled = false;


        m_GroupDifficulty.alpha = 0;
        m_TxtDifficultyName.enabled = false;

        m_GroupPlayTime.alpha = 0;
        m_TxtTimeMinutes.enabled = false;
        m_TxtTimeHour.enabled = false;
        m_IconTime.enabled = false;

        m_GroupTurn.alpha = 0;
        m_TxtTurnNum.enabled = false;
        m_IconTurn.enabled = false;

        m_TxtListWindowName.enabled = false;

    }

    /// <summary>
    /// リストの更新処理
    /// </summary>
    public void OnListUpdate(SAVE_SLOT slot_id, bool select, bool battle_slot)
    {
        // Anything not set below for this slot stays hidden, for example the turn group of a
        // non-battle slot or all the data groups of an empty slot.
        AllDisable();

        // The header is indexed by the raw enum value, so every id passed in, including SLOT_MAX
        // and the auto-save ids, must be within the bounds of slotHeader.
        SaveSlotHeader head = StaticParam.system.Data.slotHeader[(int)slot_id];

        m_ImageSelect.SetActive(select);
        // Battle slots use the second frame image and other slots the first.
        m_ImageWindow[battle_slot ? 1 : 0].enabled = true;

        // Holds the Japanese and English slot labels built just below for this row.
        m_LanguageText = new rLanguageText("");

        //スロット番号（データの上に表記される
        if ((int)slot_id >= 0 && (int)slot_id < 99)
        {
            // Manual slots 0 to 98 get the localized slot word plus a 1-based, two-digit number:
            // slot_id 4 gives "05" and slot_id 98 gives "99". The same number is appended to both
            // languages.
            m_LanguageText.ja = ExcelDBController.GetData(SystemTextLabel.TXT_CHILD_SLOT).text.ja + " " + ((int)slot_id + 1).ToString("00");
            m_LanguageText.en = ExcelDBController.GetData(SystemTextLabel.TXT_CHILD_SLOT).text.en + " " + ((int)slot_id + 1).ToString("00");
            m_TxtListWindowName.SetLanguageText(m_LanguageText, SetColorLabel.COLOR_TXT_WHITE);
        }

        // The SLOT_MAX row is labeled as the continue save, in yellow. An id of 99, or of 109 and
        // above, gets no label unless it equals SLOT_MAX.
        if(slot_id == SAVE_SLOT.SLOT_MAX)
        {
            m_TxtListWindowName.SetLanguageText(SystemTextLabel.TXT_CHILD_CONTINUE_SAVE, SetColorLabel.COLOR_TXT_YELLOW);
        }

        if ((int)slot_id >= 100 && (int)slot_id < 109)
        {
            // Ids 100 to 108 are labeled as auto saves, in red.
            m_TxtListWindowName.SetLanguageText(SystemTextLabel.TXT_CHILD_AUTO_SAVE, SetColorLabel.COLOR_TXT_RED);
        }



        //データがなければここまで
        if (!head.isSave)
        {
            // For an empty slot only the frame, the highlight, the slot label and this no-data
            // text stay visible.
            m_TxtNoneData.SetLanguageText(SystemTextLabel.TXT_CHILD_NODATA);
            return;
        }

        // Both stages are looked up from the header; which one supplies the chapter text depends
        // on the kind of slot.
        Stage now = ExcelDBController.GetData(head.StageNow);
        Stage next = ExcelDBController.GetData(head.StageNext);


        //情報２
        m_GroupChapter.alpha = 1;

        if ((int)slot_id >= 0 && (int)slot_id < 99)
        { 
            // When ClearNow is nonzero, the clear-data label replaces the stage name, but the
            // chapter number still comes from the next stage.
            if(head.ClearNow == 0)
            {
                m_TxtChapterName.SetLanguageText(next.StageName);
                m_TetChapterNum.SetLanguageText(next.ChapterNo);
            }
            else
            {
                //最終章ならクリアデータのロケーションを利用する
                m_TxtChapterName.SetLanguageText(SystemTextLabel.TXT_LABEL_CLEARDATA);
                m_TetChapterNum.SetLanguageText(next.ChapterNo);
            }
        }
        else if (slot_id == SAVE_SLOT.SLOT_MAX)
        {
            // Continue and auto-save slots show the current stage rather than the next one.
            m_TxtChapterName.SetLanguageText(now.StageName);
            m_TetChapterNum.SetLanguageText(now.ChapterNo);
        }
        else if ((int)slot_id >= 100 && (int)slot_id < 109)
        {
            m_TxtChapterName.SetLanguageText(now.StageName);
            m_TetChapterNum.SetLanguageText(now.ChapterNo);
        }

        //ルートを情報から引っ張る
        eStoryType type = GlobalParam.I.GetStoryType(head.StageNext);
        // The route comes from the story type of the next stage, not from head.StoryType, which
        // drives the crest below. Each DS and CS pair shares one label and color: common in white,
        // war in red, true in blue. Any other type leaves the route text hidden.
        if (type == eStoryType.DS)
        {
            m_TxtRouteName.SetLanguageText(SystemTextLabel.TXT_CHILD_ROUTE_COMMON, SetColorLabel.COLOR_TXT_WHITE);
        }
        if (type == eStoryType.CS)
        {
            m_TxtRouteName.SetLanguageText(SystemTextLabel.TXT_CHILD_ROUTE_COMMON, SetColorLabel.COLOR_TXT_WHITE);
        }
        if (type == eStoryType.DS_WAR)
        {
            m_TxtRouteName.SetLanguageText(SystemTextLabel.TXT_CHILD_ROUTE_WAR, SetColorLabel.COLOR_TXT_RED);
        }
        if (type == eStoryType.CS_WAR)
        {
            m_TxtRouteName.SetLanguageText(SystemTextLabel.TXT_CHILD_ROUTE_WAR, SetColorLabel.COLOR_TXT_RED);
        }
        if (type == eStoryType.DS_TRUE)
        {
            m_TxtRouteName.SetLanguageText(SystemTextLabel.TXT_CHILD_ROUTE_TRUE, SetColorLabel.COLOR_TXT_BLUE);
        }
        if (type == eStoryType.CS_TRUE)
        {
            m_TxtRouteName.SetLanguageText(SystemTextLabel.TXT_CHILD_ROUTE_TRUE, SetColorLabel.COLOR_TXT_BLUE);
        }



        //紋章表示
        m_GroupCrest.alpha = 1;
        // Only the plain DS and CS types show a crest; types such as DS_WAR leave both crest
        // images off while the group stays visible.
        if (head.StoryType == eStoryType.DS)
        {
            m_ImageStoryCrest[0].enabled = true;
        }
        if (head.StoryType == eStoryType.CS)
        {
            m_ImageStoryCrest[1].enabled = true;
        }

        //クリア済みの場合は表示
        if (head.ClearNum > 0)
        {
            // A ClearNum above zero means the slot's save has been cleared at least once, so the
            // clear mark is shown.
            m_ImageClear.enabled = true;
        }


        //セーブ日時
        m_TxtStoryName.enabled = true;
        // The date is written as a four-digit year, then month and day as two digits each, joined
        // by slashes, followed by a space and a zero-padded hour:minute; hour 9 and minute 5 give
        // "09:05". SetText does not enable the text, which is why it is enabled on the line above.
        string save_time = "";
        save_time += head.DT_Year.ToString("0000") + "/" + head.DT_Month.ToString("00") + "/" + head.DT_Day.ToString("00");
        save_time += " ";
        save_time += head.DT_Hour.ToString("00") + ":" + head.DT_Minute.ToString("00");
        m_TxtStoryName.SetText(save_time);


        //難易度
        m_GroupDifficulty.alpha = 1;
        // GameMode values 0 to 3 map to easy, normal, hard and maniac; any other value leaves the
        // difficulty text disabled while its group is visible.
        if (head.GameMode == 0)
        {
            m_TxtDifficultyName.SetLanguageText(SystemTextLabel.TXT_CHILD_DIFFICULTY_EASY);
        }
        if (head.GameMode == 1)
        {
            m_TxtDifficultyName.SetLanguageText(SystemTextLabel.TXT_CHILD_DIFFICULTY_NORMAL);
        }
        if (head.GameMode == 2)
        {
            m_TxtDifficultyName.SetLanguageText(SystemTextLabel.TXT_CHILD_DIFFICULTY_HARD);
        }
        if(head.GameMode == 3)
        {
            m_TxtDifficultyName.SetLanguageText(SystemTextLabel.TXT_CHILD_DIFFICULTY_MANIAC);
        }


        //プレイ時間
        m_GroupPlayTime.alpha = 1;
        // Minutes are padded with the "00" format, so 7 shows as "07", while hours pass through
        // GlobalParam.I.GetIntString without padding.
        m_TxtTimeMinutes.SetNum(head.TimeM, "00");
        m_TxtTimeHour.SetNum(head.TimeH);
        m_IconTime.SetIcon(BaseIconLabel.COMMON_TIME);

        //ターン数
        if(battle_slot)
        { 
            // The turn count is shown only for battle slots.
            m_GroupTurn.alpha = 1;
            m_TxtTurnNum.SetNum(head.Turn);
            m_IconTurn.SetIcon(BaseIconLabel.COMMON_TURN);
        }


    }
}
