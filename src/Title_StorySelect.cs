/*
 * Shows one story card with a name, a description, a character image and a symbol, and toggles its
 * look between selected and unselected. Awake hides the texts, stops the select window and gives
 * the character image its own material copy. SetSelect then drives that copy's greyscale property
 * along with colours, alphas and the name group's scale. OnDestroy destroys the copy. The name and
 * description setters take either a SystemTextLabel looked up through ExcelDBController or an
 * rLanguageText, and both paths show the text again.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;

public class Title_StorySelect : MonoBehaviour
{
    /// <summary>
    /// The shader property ID is resolved once per instance for the SetFloat calls in SetSelect.
    /// </summary>
    readonly private int m_GreyscaleBlend = Shader.PropertyToID("_GreyscaleBlend");

    /// <summary>
    /// 全体のアニメーション制御
    /// </summary>
    [SerializeField]
    private lorriMex.UIAnimation m_UIAnimation = default;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_TextName = default;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_TextInfo = default;

    [SerializeField]
    private Image m_ImageChara = default;

    [SerializeField]
    private Image m_ImageSymbol = default;

    [SerializeField]
    private UISelectAnimation m_SelectWindow = default;

    [SerializeField]
    private RectTransform m_StoryNameGroup = default;

    /// <summary>
    /// This scale is applied to the name group only while the card is selected; unselected cards
    /// return to Vector3.one.
    /// </summary>
    private Vector3 m_SelectScale = new Vector3(1.25f, 1.25f, 1.25f);

    private Material m_MaterialChara = default;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        m_UIAnimation.SetDisable();
        m_TextName.enabled = false;
        m_TextInfo.enabled = false;
        m_SelectWindow.Stop();

        // マテリアルの複製
        m_MaterialChara = new Material(m_ImageChara.material);
        // Each card edits its own material copy, so greying one card's character does not change
        // other Images that shared the original material.
        m_ImageChara.material = m_MaterialChara;
    }

    void OnDestroy()
    {
        if (m_MaterialChara != null)
        {
            // The copy was created in Awake and is owned by this component, so it is destroyed
            // here together with the component.
            DestroyImmediate(m_MaterialChara);
            m_MaterialChara = null;
        }
    }

    /// <summary>
    /// 開始アニメーション
    /// </summary>
    public void StartAnimation(lorriMex.eUIAnimation start_animation)
    {
        // The animation restarts only when the requested type differs from the current one.
        if (m_UIAnimation.GetAnimationType() != start_animation)
        {
            m_UIAnimation.StartAnimation(start_animation, 1.0f, 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// ストーリー選択
    /// </summary>
    /// <param name="select"></param>
    public void SetSelect(bool select)
    {
        // Selected cards show a full-colour character (greyscale 0), an opaque white symbol,
        // base-colour texts at alpha 1 and a 1.25 scale. Unselected cards get greyscale 1, a black
        // symbol at alpha 0.125, grey texts at alpha 0.5 and scale 1.
        m_SelectWindow.SetActive(select);
        if (select)
        {
            m_MaterialChara.SetFloat(m_GreyscaleBlend, 0.0f);

            m_ImageSymbol.color = Color.white;
            lorriMex.RLib.SetAlpha(m_ImageSymbol, 1.0f);

            WrappingText.SetColor(m_TextName, SetColorLabel.COLOR_TXT_BASE);
            lorriMex.RLib.SetAlpha(m_TextName, 1.0f);

            WrappingText.SetColor(m_TextInfo, SetColorLabel.COLOR_TXT_BASE);
            lorriMex.RLib.SetAlpha(m_TextInfo, 1.0f);

            m_StoryNameGroup.localScale = m_SelectScale;
        }
        else
        {
            m_MaterialChara.SetFloat(m_GreyscaleBlend, 1.0f);

            // Color.black has alpha 1, so the alpha is lowered to 0.125 afterwards; the order
            // matters because the colour assignment would replace an earlier alpha.
            m_ImageSymbol.color = Color.black;
            lorriMex.RLib.SetAlpha(m_ImageSymbol, 0.125f);

            WrappingText.SetColor(m_TextName, SetColorLabel.COLOR_TXT_GRAY);
            lorriMex.RLib.SetAlpha(m_TextName, 0.5f);

            WrappingText.SetColor(m_TextInfo, SetColorLabel.COLOR_TXT_GRAY);
            lorriMex.RLib.SetAlpha(m_TextInfo, 0.5f);

            m_StoryNameGroup.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// 名前の説定
    /// </summary>
    /// <param name="text"></param>
    public void SetNameText(SystemTextLabel text)
    {
        // The label is resolved to its language text row and passed to the rLanguageText overload,
        // which makes the text visible again after Awake hid it.
        SetNameText(ExcelDBController.GetData(text).text);
    }

    /// <summary>
    /// 名前の説定
    /// </summary>
    /// <param name="r_text"></param>
    public void SetNameText(rLanguageText r_text)
    {
        m_TextName.enabled = true;
        WrappingText.SetLanguageText(m_TextName, r_text, true);
    }

    /// <summary>
    /// 説明文の説定
    /// </summary>
    /// <param name="text"></param>
    public void SetInfoText(SystemTextLabel text)
    {
        SetInfoText(ExcelDBController.GetData(text).text);
    }

    /// <summary>
    /// 説明文の説定
    /// </summary>
    /// <param name="r_text"></param>
    public void SetInfoText(rLanguageText r_text)
    {
        m_TextInfo.enabled = true;
        WrappingText.SetLanguageText(m_TextInfo, r_text, true);
    }
}
