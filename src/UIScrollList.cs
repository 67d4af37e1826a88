/*
 * A general scrolling window list with an optional title, three column labels, a label icon, a
 * sort-key hint and a category bar. Each optional reference is null-checked, so a prefab may leave
 * any of them out. Setup turns all of these parts off, sets the empty-list message and returns the
 * list to the top. Callers then fill the parts they need through SetWindowText, SetLabelText,
 * SetLabelIcon, SetSortKey and the category methods. SetListMax resizes the list while keeping the
 * scroll offset and clamping the selection.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;
using UnityEngine.Rendering;

public class UIScrollList : ScrollListBase_Behaviour
{
	// ▼ 追加情報
	[Header("▼ 追加情報")]
	//　Window時の名前
	[SerializeField]
	private TextMeshProUGUI m_WindowNameText;
	[SerializeField]
	private TextMeshProUGUI m_WindowLabel1;
	[SerializeField]
	private TextMeshProUGUI m_WindowLabel2;
	[SerializeField]
	private TextMeshProUGUI m_WindowLabel3;
	[SerializeField]
	private Image m_IconLabel3;

	//　Labelのキーアイコン
	[SerializeField]
	private Image m_IconSortKey;
	[SerializeField]
	private TextMeshProUGUI m_TextSort;

	// カテゴリー
	[SerializeField]
	private UIScrollList_WindowCategory m_Category;

	public void Setup
	(
		int list_max,
		UpdateItemDelegate on_update,
		bool redraw = true
	)
	{
		m_OnUpdate = on_update;

		if(this.m_WindowNameText != null)
		{
			this.m_WindowNameText.enabled = false;
		}

		if(this.m_WindowLabel1 != null)
		{
			this.m_WindowLabel1.enabled = false;
		}

		if(this.m_WindowLabel2 != null)
		{
			this.m_WindowLabel2.enabled = false;
		}

		if(this.m_WindowLabel3 != null)
		{
			this.m_WindowLabel3.enabled = false;
		}

		if(this.m_IconLabel3 != null)
		{
			this.m_IconLabel3.enabled = false;
		}

		if(this.m_IconSortKey != null)
		{
			this.m_IconSortKey.enabled = false;
		}

		if(this.m_TextSort != null)
		{
			this.m_TextSort.enabled = false;
		}

		if(this.m_Category != null)
		{
			this.m_Category.SetActive(false);
		}

		if(this.m_NoneMessage != null)
		{
			// m_NoneMessage belongs to the base list and gets the common empty-list text.
			WrappingText.SetLanguageText(this.m_NoneMessage,SystemTextLabel.TXT_COMMON_NONE_LIST,true);
		}

		// Resets the list to offset 0 and passes the redraw flag through.
		SetListMaxToInitPos(list_max,redraw);
	}

	public void SetWindowHeight
	(
		float height
	)
	{
		// Only the height part of sizeDelta is replaced and the width is kept; sizeDelta matches
		// the real height only when the anchors do not stretch vertically.
		RectTransform rt = this.GetComponent<RectTransform>();
		Vector2 sizeDelta = rt.sizeDelta;
		sizeDelta.y = height;
		rt.sizeDelta = sizeDelta;
	}

	/// <summary>
	/// Unlike SetListMax, this drops the previous scroll offset and returns to the top.
	/// </summary>
	public void SetListMaxToInitPos
	(
		int list_max,
		bool redraw = true
	)
	{
		Initialize(list_max,false);
		InitializePosition();
		SetScrollPosition(0.0f,redraw);
	}

	public void SetListMax
	(
		int list_max,
		bool redraw = true
	)
	{
		// The count and offset are read before Initialize replaces them.
		int old_itemAll		= m_ItemAll;
		float old_scrollPos	= GetScrollPosition();

		Initialize(list_max,false);

		if(old_scrollPos != 0.0f)
		{
			SetScrollPosition(old_scrollPos,false);
			redraw = true;
		}

		if(old_itemAll != m_ItemAll)
		{
			// The selection is clamped to the new range, so selection 9 with a count shrinking
			// from 10 to 6 becomes 5 and is scrolled to.
			int select_pos = m_SelectPos;
			if(select_pos < 0)
			{
				select_pos = 0;
			}
			if(select_pos >= m_ItemAll)
			{
				select_pos = m_ItemAll - 1;
			}

			if(select_pos != m_SelectPos)
			{
				SetSelectPosToScroll(select_pos,false);
			}
			else
			{
				redraw = true;
			}
		}

		if(redraw == true)
		{
			Redraw();
		}
	}

	public void SetWindowText(SystemTextLabel window)
	{
		if(m_WindowNameText != null)
		{
			WrappingText.SetLanguageText(m_WindowNameText,window,true);
		}
	}

	public void SetWindowText(rLanguageText r_text)
	{
		if(m_WindowNameText != null)
		{
			WrappingText.SetLanguageText(m_WindowNameText,r_text,true);
		}
	}

	/// <summary>
	/// A label given NONE is disabled and any other value is written. The label-3 icon is disabled
	/// on every call, so SetLabelIcon has to follow this call.
	/// </summary>
	public void SetLabelText
	(
		SystemTextLabel label1 = SystemTextLabel.NONE,
		SystemTextLabel label2 = SystemTextLabel.NONE,
		SystemTextLabel label3 = SystemTextLabel.NONE
	)
	{
		if(this.m_WindowLabel1 != null)
		{
			if(label1 != SystemTextLabel.NONE)
			{
				WrappingText.SetLanguageText(this.m_WindowLabel1,label1,true);
			}
			if(label1 == SystemTextLabel.NONE)
			{
				this.m_WindowLabel1.enabled = false;
			}
		}

		if(this.m_WindowLabel2 != null)
		{
			if(label2 != SystemTextLabel.NONE)
			{
				WrappingText.SetLanguageText(this.m_WindowLabel2,label2,true);
			}
			if(label2 == SystemTextLabel.NONE)
			{
				this.m_WindowLabel2.enabled = false;
			}
		}

		if(this.m_WindowLabel3 != null)
		{
			if(label3 != SystemTextLabel.NONE)
			{
				WrappingText.SetLanguageText(this.m_WindowLabel3,label3,true);
			}
			if(label3 == SystemTextLabel.NONE)
			{
				this.m_WindowLabel3.enabled = false;
			}
		}

		if(this.m_IconLabel3 != null)
		{
			this.m_IconLabel3.enabled = false;
		}
	}

	public void SetLabelIcon
	(
		BaseIconLabel icon_label
	)
	{
		if(this.m_IconLabel3 != null)
		{
			WrappingImage.SetIcon(this.m_IconLabel3,icon_label,true);
		}
	}

	public void SetAnimation
	(
		eUIAnimation start,
		eUIAnimation end
	)
	{
		m_StartAnimation	= start;
		m_EndAnimation		= end;
	}

	/// <summary>
	/// Resolves the key config to its icon label through DF.GetKeyIcon, then uses the overload
	/// below.
	/// </summary>
	public void SetSortKey
	(
		eKeyConfig key_config,
		SystemTextLabel sort_text
	)
	{
		KeyIconLabel		icon_label;
		icon_label = DF.GetKeyIcon(key_config);

		SetSortKey(icon_label,sort_text);
	}

	public void SetSortKey
	(
		KeyIconLabel icon_label,
		SystemTextLabel sort_text
	)
	{
		if(this.m_IconSortKey != null)
		{
			WrappingImage.SetIcon(this.m_IconSortKey,icon_label,true);
		}

		if(this.m_TextSort != null)
		{
			WrappingText.SetLanguageText(this.m_TextSort,sort_text,true);
		}
	}

	public void DisableSortKey()
	{
		if(this.m_IconSortKey != null)
		{
			this.m_IconSortKey.enabled = false;
		}

		if(this.m_TextSort != null)
		{
			this.m_TextSort.enabled = false;
		}
	}

	// カテゴリー
	public void SetCategoryActive(bool flag)
	{
		if(m_Category != null)
		{
			m_Category.SetActive(flag);
		}
	}

	/// <summary>
	/// Empties the category slots and makes the bar visible; AddCategory then fills the slots in
	/// call order.
	/// </summary>
	public void InitCategory()
	{
		if(m_Category != null)
		{
			m_Category.Initialize();
		}
	}

	public void AddCategory(BaseIconLabel icon_label)
	{
		if(m_Category != null)
		{
			m_Category.AddCategory(icon_label);
		}
	}

	public void AddCategory(JobLabel job_label)
	{
		if(m_Category != null)
		{
			// The job's data row supplies the icon name for the slot.
			Job data = ExcelDBController.GetData(job_label);
			m_Category.AddCategory(data.IconName);
		}
	}

	/// <summary>
	/// Only makes the bar visible, which is the same as SetCategoryActive(true).
	/// </summary>
	public void SetCategory()
	{
		if(m_Category != null)
		{
			m_Category.SetActive(true);
		}
	}

	public void SetCategorySelect(int pos)
	{
		if(m_Category != null)
		{
			m_Category.SetSelect(pos);
		}
	}
}
