/*
 * Builds the back log screen. Each label in GlobalParam.I.s.ScpBackLogList is resolved to name and
 * message texts from ScpText1 or ScpText2. Entries are laid out top to bottom with heights
 * measured through m_CheckText and shown as pooled child objects placed under the first list item.
 * Destroy returns those objects to PrefabPoolManager and clears both lists; Setup calls it first,
 * so a repeated setup starts empty.
 */
using lorriMex;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// BackLog用要素
/// </summary>
public class BackLogInfo
{
	/// <summary>
	/// May be null or empty when the line has no speaker; layout and display then leave out the
	/// name area.
	/// </summary>
	public rLanguageText nameText;
	public rLanguageText messageText;
	/// <summary>
	/// Offset of the entry's top edge, zero or negative, counted downward from the top of the list.
	/// </summary>
	public float viewPos;
}

/// <summary>
/// 初期化(キャッシュリストを削除)を行う > Destroy関数
/// </summary>
public class UIScrollBackLogList : ScrollListBase_Behaviour
{
	[Header("▼ 追加情報")]
	[SerializeField] private UISceneName_Short m_SceneName = default;
	[SerializeField] private TMPro.TextMeshProUGUI m_CheckText = default;
	private List<BackLogInfo> m_List = new List<BackLogInfo>();
	private List<GameObject> m_CreateList = new List<GameObject>();

	public void Setup()
	{
		Destroy();

		// << シーンネームを表示する
		m_SceneName.Initialize(SystemTextLabel.TXT_SCENE_BACKLOG);

		// << 要素を足していく
		float all_height = 0f;

		// Measured once; every message is fitted to this width and height.
		Vector2 preferredSize = m_CheckText.GetComponent<RectTransform>().sizeDelta;
		for (int i = 0; i < GlobalParam.I.s.ScpBackLogList.Count; i++)
		{
			string v = GlobalParam.I.s.ScpBackLogList[i];
			rLanguageText name = SetMessageLabelTorLanguageName(v);

			rLanguageText val = SetMessageLabelTorLanguageText(v);

			// Labels that resolve to no text are skipped and add no height.
			if (val != null)
			{
				if (i > 0)
				{
					// Example: a first entry with a 40-unit message and no name gets viewPos 0 and
					// raises all_height to 44; the next entry first adds 8, so its viewPos is -52.
					all_height += +8;
				}

				BackLogInfo pInfo = new BackLogInfo();
				pInfo.nameText = name;
				name.Get();	// 関数を呼んで名前を計算しておく
				pInfo.messageText = val;
				pInfo.viewPos = -all_height;

				Vector2 preferred = m_CheckText.GetPreferredValues(val.Get(), preferredSize.x, preferredSize.y);
				all_height += 4 + preferred.y;

				// A non-empty name adds 26 units for the name area.
				if (pInfo.nameText != null && string.IsNullOrEmpty(pInfo.nameText.Get()) == false)
				{
					// 名前があったら足す
					all_height += 26;
				}
				m_List.Add(pInfo);

			}
		}
		// The total height becomes the size of the single item, matching the count of 1 passed to
		// Initialize.
		m_ItemSize = all_height;
		m_OnUpdate = OnListUpdate;
		Initialize(1, false);

		for (int i = 0; i < m_List.Count; i++)
		{
			GameObject create = PrefabPoolManager.I.Rental_BackLog(m_ItemList[0].transform);
			BackLogInfo v = m_List[i];

			UIScrollBackLogList_Child pChild = create.GetComponent<UIScrollBackLogList_Child>();
			pChild.SetPositionY(v.viewPos);
			pChild.SetMessageText(v.nameText, v.messageText);

			m_CreateList.Add(create);
		}

		InitializePosition();
		// Scrolls to the maximum position, which with this top-down layout is the end of the log.
		SetScrollPosition(GetMaxScrollSize(), true);
	}

	private void OnListUpdate(int _index, int _selectPos, Component _item)
	{
	}

	public void OnDestroy()
	{
		Destroy();
	}

	public override void Destroy()
	{
		base.Destroy();

		if (SingletonMonoBehaviour<PrefabPoolManager>.IsActive())
		{
			// If the pool manager is gone, the objects are not returned, but both lists are still
			// cleared.
			for (int i = 0; i < m_CreateList.Count; i++)
			{
				PrefabPoolManager.I.Return_BackLog(m_CreateList[i]);
			}
		}
		m_CreateList.Clear();
		m_List.Clear();
	}

	/// <summary>
	/// ScpText1 takes precedence over ScpText2 for the same label; the name lookup below uses the
	/// same order, so a missing label logs two warnings.
	/// </summary>
	private rLanguageText SetMessageLabelTorLanguageText(string label_string)
	{
		ScpText1 text = ExcelDBController.GetDataScpText1(label_string);
		if(text != null)
        {
			return text.text;
        }

		ScpText2 text2 = ExcelDBController.GetDataScpText2(label_string);
		if (text2 != null)
		{
			return text2.text;
		}

		Debug.LogWarning("存在しないラベルです : " + label_string);	// EXCELのsysとラベルの整合性が合っていない可能性が高い
		return null;
	}
	private rLanguageText SetMessageLabelTorLanguageName(string label_string)
	{
		ScpText1 text = ExcelDBController.GetDataScpText1(label_string);
		if (text != null)
        {
			return text.nametext;
        }

		ScpText2 text2 = ExcelDBController.GetDataScpText2(label_string);
		if (text2 != null)
		{
			return text2.nametext;
		}

		Debug.LogWarning("存在しないラベルです : " + label_string);	// EXCELのsysとラベルの整合性が合っていない可能性が高い
		return null;
	}
}
