/*
 * Draws one label/value row: the label comes from a system text key and the value is a raw string.
 */
using UnityEngine;
using TMPro;

public class UIStageInfo_Child01 : MonoBehaviour
{
	// ラベルテキスト
    [SerializeField] TextMeshProUGUI m_TextLabel = null;

	// 名称テキスト
    [SerializeField] TextMeshProUGUI m_TextName = null;

	// 初期化
    public void Initialize(SystemTextLabel label, string name_text)
    {
		WrappingText.SetLanguageText(m_TextLabel, label);
		WrappingText.SetTextEx(m_TextName, name_text);
    }
}
