/*
 * Shows a window's title text; it is hidden on Awake and shown by Initialize with a localized
 * label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;

using lorriMex;

public class UIWindowName : MonoBehaviour
{
    //─────────────────────────────────────────────────
    // 入力値

	[SerializeField]
	private GameObject m_HideObject;
	[SerializeField]
	private TextMeshProUGUI m_TextMessage;

	//─────────────────────────────────────────────────
    /// <summary>起動時に呼ばれる親関数</summary>
    void Awake()
    {
		// The title stays hidden until Initialize is called, so it does not appear before its text
		// is set.
		SetEnable( false );
    }

	public void SetEnable( bool flag ){
		RLib.SetSelfActive( m_HideObject, flag );
	}

	public void Initialize( SystemTextLabel label ){
		SetEnable( true );
		WrappingText.SetLanguageText( m_TextMessage, label, SetColorLabel.COLOR_TXT_LABEL, true );
	}
}
