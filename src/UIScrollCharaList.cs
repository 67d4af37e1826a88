/*
 * A scrolling character list that puts the L1 and R1 key icons on its two side images and builds
 * its rows through the base list. It also creates one highlight-line object under the scroll
 * content, which the rows move onto the selected entry. Setup has to run before GetChildLine
 * returns anything but null. Destroy releases the line so that a later Setup builds a new one.
 * SetListMax resizes the list while keeping the scroll offset and clamping the selection.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

public class UIScrollCharaList : ScrollListBase_Behaviour
{
	// ▼ 追加情報
	[Header("▼ 追加情報")]
	[SerializeField] private Image m_ImageL = null;
	[SerializeField] private Image m_ImageR = null;

	[SerializeField] private GameObject m_SelectLinePrefab;
	private UIScrollCharaList_ChildLine m_ChildLine = null;
	private GameObject m_CreateSelectLine = null;

	public void Setup
	(
		int list_max,
		UpdateItemDelegate on_update,
		bool redraw
	)
	{
		m_OnUpdate = on_update;

		if(m_ImageL != null)
		{
			WrappingImage.SetIcon(m_ImageL,DF.GetKeyIcon(eKeyConfig.L1),true);
		}

		if(m_ImageR != null)
		{
			WrappingImage.SetIcon(m_ImageR,DF.GetKeyIcon(eKeyConfig.R1),true);
		}

		Initialize(list_max,false);
		InitializePosition();
		SetScrollPosition(0.0f,redraw);

		// The line is created only while m_ChildLine is null, so repeated Setup calls reuse it.
		// Passing false to SetParent keeps the prefab's local layout relative to the content.
		if(m_SelectLinePrefab != null && m_ChildLine == null)
		{
			m_CreateSelectLine = Instantiate(m_SelectLinePrefab);
			m_ChildLine = m_CreateSelectLine.GetComponent<UIScrollCharaList_ChildLine>();
			m_CreateSelectLine.transform.SetParent(m_ScrollRect.content, false);
		}
	}

	public override void Destroy()
	{
		base.Destroy();

		if(m_CreateSelectLine != null)
		{
			Destroy(m_CreateSelectLine);
		}

		// Clearing both references lets the next Setup instantiate a fresh line.
		m_CreateSelectLine = null;
		m_ChildLine = null;
	}

	public void SetListMax
	(
		int list_max,
		bool redraw = true
	)
	{
		// The count and offset are taken before Initialize so they can be compared afterwards.
		int old_itemAll		= m_ItemAll;
		float old_scrollPos	= GetScrollPosition();

		Initialize(list_max,false);

		// A non-zero previous offset is restored and forces a redraw; a list that sat at offset 0
		// is left where Initialize puts it.
		if(old_scrollPos != 0.0f)
		{
			SetScrollPosition(old_scrollPos,false);
			redraw = true;
		}

		if(old_itemAll != m_ItemAll)
		{
			// The selection is clamped into 0..m_ItemAll-1, so selection 7 with a new count of 5
			// becomes 4. With a count of 0 the upper clamp gives -1.
			int select_pos = m_SelectPos;
			if(select_pos < 0)
			{
				select_pos = 0;
			}
			if(select_pos >= m_ItemAll)
			{
				select_pos = m_ItemAll - 1;
			}

			// Only a selection that actually changed is moved through SetSelectPosToScroll;
			// otherwise a redraw refreshes the resized rows.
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

	public void SetAnimation
	(
		eUIAnimation	start,
		eUIAnimation	end
	)
	{
		m_StartAnimation	= start;
		m_EndAnimation		= end;
	}

	public void SetLRActive(bool flag)
	{
		if(m_ImageL != null){ m_ImageL.enabled = flag; }
		if(m_ImageR != null){ m_ImageR.enabled = flag; }
	}

	public UIScrollCharaList_ChildLine GetChildLine()
	{
		return m_ChildLine;
	}
}
