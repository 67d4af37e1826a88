/*
 * Shows a result dialog panel by setting its canvas-group alpha, swaps its background between a
 * blue and a red sprite taken from the game's sprite atlas, and fills a label plus an array of
 * message lines through WrappingText.
 */
using lorriMex;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIWinLoseWindow : MonoBehaviour
{
	[SerializeField]
	private CanvasGroup     m_CanvasGroup       = null;
	[SerializeField]
	private Image           m_ImageWindow       = null;
	[SerializeField]
	private TextMeshProUGUI m_TextLabel         = null;
	[SerializeField]
	private TextMeshProUGUI[] m_TextMessage     = new TextMeshProUGUI[3];

	private readonly string DIALOG_BLUE        = "UI_img_9window_dialog_blue";
	private readonly string DIALOG_RED         = "UI_img_9window_dialog_red";
	/// <summary>
	/// Each colour keeps an atlas sprite name and a matching asset path, and SetWindowType passes
	/// the pair together.
	/// </summary>
	private readonly string DIALOG_BLUE_EDITOR = "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_9window_dialog_blue.png";
	private readonly string DIALOG_RED_EDITOR  = "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_9window_dialog_red.png";

	public void SetDisable()
	{
		SetActive(false);
	}
	public void SetActive(bool flag)
	{
		// Only alpha changes, so the GameObject stays active and the group's interactable and
		// raycast settings are left as they are.
		m_CanvasGroup.alpha = flag ? 1 : 0;
	}

	//! ウインドウタイプ
	public void SetWindowType(bool window_blue)
	{
		string DIALOG_NAME, DIALOG_NAME_EDITOR;

		if(window_blue)
		{
			DIALOG_NAME 		= DIALOG_BLUE;
			DIALOG_NAME_EDITOR 	= DIALOG_BLUE_EDITOR;
		}
		else
		{
			DIALOG_NAME 		= DIALOG_RED;
			DIALOG_NAME_EDITOR 	= DIALOG_RED_EDITOR;
		}

		m_ImageWindow.sprite = GameSystem.I.GetSpriteAtlas(DIALOG_NAME_EDITOR, DIALOG_NAME);
	}

	//! ラベル設定
	public void SetLabel(SystemTextLabel label)
	{
		WrappingText.SetLanguageText(m_TextLabel, label, true);
	}

	//! 文章設定
	public void SetParam(int no, rLanguageText r_text)
	{
		// A null text hides that message line. A later non-null call on the same slot shows it
		// again.
		if(r_text == null)
		{
			m_TextMessage[no].enabled = false;
			return;
		}

		// no indexes m_TextMessage directly, so it must lie within the array or an
		// IndexOutOfRangeException is thrown.
		WrappingText.SetLanguageText(m_TextMessage[no], r_text, true);
	}
}
