/*
 * Displays one back log row. SetMessageText first hides everything, then shows the
 * name-and-message window when a non-empty name exists, otherwise the message-only window.
 * Visibility is switched through CanvasGroup alpha rather than by deactivating objects, and
 * SetPositionY places the row vertically inside the list.
 */
using lorriMex;
using UnityEngine;

public class UIScrollBackLogList_Child : MonoBehaviour
{
	[SerializeField] private RectTransform m_RectTransform = default;
	[SerializeField] private CanvasGroup m_HideObject = default;

	[SerializeField] private CanvasGroup m_MessageWindow = default;
	[SerializeField] private TMPro.TextMeshProUGUI m_Message_MessageText = default;

	[SerializeField] private CanvasGroup m_NameMessageWindow = default;
	[SerializeField] private TMPro.TextMeshProUGUI m_NameMessage_NameText = default;
	[SerializeField] private TMPro.TextMeshProUGUI m_NameMessage_MessageText = default;

	public void SetPositionY(float pos_y)
	{
		Vector2 pos = m_RectTransform.anchoredPosition;
		// x is always reset to 0, so only pos_y varies between rows.
		pos.x = 0;
		pos.y = pos_y;
		m_RectTransform.anchoredPosition = pos;
	}
	public void AllDisable()
	{
		SetActive(false);
	}

	public void SetActive(bool flag)
	{
		m_HideObject.alpha = (flag) ? 1 : 0;
		m_MessageWindow.alpha = (flag) ? 1 : 0;
		m_NameMessageWindow.alpha = (flag) ? 1 : 0;
		// The text components are disabled for either flag; only the alpha values follow it.
		m_NameMessage_MessageText.enabled = false;
		m_NameMessage_NameText.enabled = false;
		m_Message_MessageText.enabled = false;
	}

	public void SetMessageText(rLanguageText nameText, rLanguageText messageText)
	{
		// 名前情報があるかで表示するオブジェクトを変える
		SetActive(false);
		// The root group is made visible again after SetActive(false), so the chosen window can
		// show.
		m_HideObject.alpha = 1;

		if(nameText != null && string.IsNullOrEmpty(nameText.Get()) == false)
		{
			m_NameMessageWindow.alpha = 1;

			if(messageText != null)
            {
				WrappingText.SetLanguageText(m_NameMessage_MessageText, messageText, true);
			}

			if(nameText != null)
            {
				WrappingText.SetLanguageText(m_NameMessage_NameText, nameText, true);
			}
		}
		else
		{
			m_MessageWindow.alpha = 1;

			if(messageText != null)
            {
				WrappingText.SetLanguageText(m_Message_MessageText, messageText, true);
			}
		}
	}
}
