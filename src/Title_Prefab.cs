/*
 * Runs the title screen: a 2D cut-in animator, a localised logo and texts, a version label, and a
 * 3D camera rendered into a RawImage through GlobalParam. Initialize fills the texts, picks the
 * logo for the current language, loads lightmaps, resets and stops the cut-in, and turns the 3D
 * view on. EndFunc turns the view off and StartView replays the cut-in. Buttons are set up by
 * index through SetButtonParam, and a parallel array of enable flags decides which animator
 * trigger each button gets in ButtonInitializeCut1 and ButtonUpdate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Title_Prefab : MonoBehaviour
{
    /// <summary>
    /// タイトルカットインアニメーター
    /// </summary>
    private static readonly int m_CUT1_TO_2 = Animator.StringToHash("Cut1To2");

    private static readonly int m_SKIP_CUT1 = Animator.StringToHash("SkipCut1");

    /// <summary>
    /// タイトルカットインアニメーター
    /// </summary>
    [SerializeField]
    private Animator m_2DAnimator = default;

    /// <summary>
    /// ロゴ画像
    /// </summary>
    [SerializeField]
    private Image m_ImageLogo = default;

    /// <summary>
    /// バージョン表示
    /// </summary>
    [SerializeField]
    private TMPro.TextMeshProUGUI m_TextVersion = default;

    /// <summary>
    /// スタートボタン
    /// </summary>
    [SerializeField]
    private TMPro.TextMeshProUGUI m_TextTouchScreen = default;

    /// <summary>
    /// コピーライト
    /// </summary>
    [SerializeField]
    private TMPro.TextMeshProUGUI m_TextCopyRight = default;

    /// <summary>
    /// ボタンリスト
    /// </summary>
    [SerializeField]
    private Title_PrefabButton[] m_Buttons = default;

    /// <summary>
    /// ボタン有効フラグ
    /// </summary>
    private bool[] m_ButtonEnable = new bool[4];

    /// <summary>
    /// 3Dカメラ
    /// </summary>
    [SerializeField]
    private Camera m_3DCamera = default;

    /// <summary>
    /// RawImage
    /// </summary>
    [SerializeField]
    public RawImage m_RawImage = default;

    /// <summary>
    /// マップデータ全般の動き
    /// </summary>
    [SerializeField]
    private MapController m_MapController = default;

    public void Initialize()
    {
        string version = Platform_GameData.Get().GetVersion(StaticParam.GetBuildLanguage());
        string testversion = "";

        WrappingText.SetTextEx(m_TextVersion, "Ver " + version + testversion, true);

        // ボタンの有効フラグ配列の作成
        m_ButtonEnable = new bool[m_Buttons.Length];

        // タイトルロゴの言語をロード
        TitleLogoLoad();

        // プレスボタンの文字
        WrappingText.SetLanguageText(m_TextTouchScreen, SystemTextLabel.TXT_TILTE_PRESSANYBUTTON, true);

        // コピーライトの表記
        WrappingText.SetLanguageText(m_TextCopyRight, SystemTextLabel.TXT_TITLE_COPYRIGHT, true);

        // マップデータ全般の動き
        m_MapController.LightmapLoad();

        // タイトルアニメーション
        m_2DAnimator.enabled = true;
        // The animator is briefly enabled while both flags are cleared, then disabled, so the
        // cut-in stays still until StartView enables it again.
        m_2DAnimator.SetBool(m_CUT1_TO_2, false);
        m_2DAnimator.SetBool(m_SKIP_CUT1, false);
        m_2DAnimator.enabled = false;

        // RenderTextureの設定
        lorriMex.SingletonMonoBehaviour<GlobalParam>.I.SetRenderTexture(m_3DCamera, m_RawImage);

        // AA
        StaticParam.SetCameraAntialiasing(m_3DCamera);

        // 3DカメラONOFF
        m_3DCamera.enabled = true;
        m_RawImage.enabled = true;
    }

    /// <summary>
    /// タイトルロゴのロード
    /// </summary>
    public void TitleLogoLoad()
    {
        string sprite_label = "UI_img_ttl_logo_jp";
        string sprite_key = "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_ttl_logo_jp.png";

        // Any language other than JP falls back to the English logo. The label and the asset key
        // are switched together.
        if (lorriMex.rLanguageSettings.language != lorriMex.rLanguageType.JP)
        {
            sprite_label = "UI_img_ttl_logo_en";
            sprite_key = "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_ttl_logo_en.png";
        }
        m_ImageLogo.sprite = lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetSpriteAtlas(sprite_key, sprite_label);
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public void EndFunc()
    {
        // ONOFF
        m_3DCamera.enabled = false;
        m_RawImage.enabled = false;
    }

    /// <summary>
    /// タイトルレイアウト始まり
    /// </summary>
    public void StartView()
    {
        // Turning the animator off and then on restarts it from its entry state. Calling StartView
        // while the cut-in is already playing replays it from the start.
        m_2DAnimator.enabled = false;
        m_2DAnimator.enabled = true;
    }

    /// <summary>
    /// ボタンの説定
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="label"></param>
    /// <param name="callback"></param>
    public void SetButtonParam(int pos, SystemTextLabel label, Action callback)
    {
        // SetButtonCallback adds a listener on each call. Calling this twice for the same pos
        // leaves both callbacks attached, and both run on a click.
        m_Buttons[pos].SetParam(label);
        m_Buttons[pos].SetButtonCallback(callback);
    }

    /// <summary>
    /// ボタンの有効フラグ設定
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="flag"></param>
    public void SetButtonEnable(int pos, bool flag)
    {
        // There is no bounds check. Before Initialize the array has four entries, and after it
        // there is one per button, so pos must be below that length.
        m_ButtonEnable[pos] = flag;
    }

    /// <summary>
    /// ボタンの有効フラグ取得
    /// </summary>
    public bool GetButtonEnable(int pos)
    {
        return m_ButtonEnable[pos];
    }

    /// <summary>
    /// ボタン初期化
    /// </summary>
    public void ButtonInitializeCut1()
    {
        for (int i = 0; i < m_Buttons.Length; ++i)
        {
            // Enabled buttons go to Normal and disabled ones to Disabled; no button starts
            // highlighted.
            m_Buttons[i].SetButtonTrigger(GetButtonEnable(i)
                ? Title_PrefabButton.m_BUTTON_ANIM_NORMAL
                : Title_PrefabButton.m_BUTTON_ANIM_DISABLED);
        }
    }

    /// <summary>
    /// ボタン更新
    /// </summary>
    public void ButtonUpdate(int select_pos)
    {
        // Each enabled button gets Highlighted if its index equals select_pos, or Normal
        // otherwise, and each disabled button gets Disabled. For example, select_pos 1 with flags
        // {true, true, false} gives Normal, Highlighted, Disabled. A select_pos that matches no
        // index leaves every enabled button at Normal.
        for (int i = 0; i < m_Buttons.Length; ++i)
        {
            if (GetButtonEnable(i))
            {
                if (select_pos == i)
                {
                    m_Buttons[i].SetButtonTrigger(Title_PrefabButton.m_BUTTON_ANIM_HIGHLIGHTED);
                }

                if (select_pos != i)
                {
                    m_Buttons[i].SetButtonTrigger(Title_PrefabButton.m_BUTTON_ANIM_NORMAL);
                }
            }

            if (!GetButtonEnable(i))
            {
                m_Buttons[i].SetButtonTrigger(Title_PrefabButton.m_BUTTON_ANIM_DISABLED);
            }
        }
    }

    /// <summary>
    /// ボタンを押した時の処理
    /// </summary>
    /// <param name="select_pos"></param>
    public void OnButton(int select_pos)
    {
        // This is not gated by m_ButtonEnable. Only the button's own null and interactable checks
        // in ButtonClick decide whether the callbacks run.
        m_Buttons[select_pos].ButtonClick();
    }

    /// <summary>
    /// カット1からカット2へ
    /// </summary>
    public void Cut1To2()
    {
        // Only Initialize clears this flag again, so the switch to cut 2 holds until the next
        // Initialize.
        m_2DAnimator.SetBool(m_CUT1_TO_2, true);
    }
}
