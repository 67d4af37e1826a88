/*
 * A minimal option list. Setup stores the update callback and resets the list to the top, and
 * SetListMaxToInitPos repeats the same reset without changing the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

public class UIScrollOptionList : ScrollListBase_Behaviour
{
	public void Setup
	(
		int list_max,
		UpdateItemDelegate on_update,
		bool redraw
	)
	{
		m_OnUpdate = on_update;

		Initialize(list_max,false);
		InitializePosition();
		SetScrollPosition(0.0f,redraw);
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

	public void SetListMaxToInitPos
	(
		int list_max,
		bool redraw
	)
	{
		Initialize(list_max,false);
		InitializePosition();
		SetScrollPosition(0.0f,redraw);
	}
}
