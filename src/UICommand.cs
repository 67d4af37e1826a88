/*
 * Drives a menu of main and sub command buttons: callers fill each button through
 * SetMainParam/SetSubParam and the color setters, then play a slide-in or slide-out over the first
 * num buttons of either list. Each play call first cancels that list's running coroutine,
 * finishing its buttons at once, then starts a new coroutine on GameSystem.I that launches the
 * button animations and waits until every one has stopped. The main and sub lists keep their own
 * coroutine handles and counts but share one busy flag, which IsBusy reports. SetDisable resets
 * every button, handle and count.
 */
using System.Collections;
using UnityEngine;
using lorriMex;

//-------------------------------------------------------------------------------------------------

public class UICommand : MonoBehaviour
{
#region Member

	[SerializeField]
	RectTransform m_SubCommandTramsform;
	[SerializeField]
	UICommand_Button[] m_MainComannd;
	[SerializeField]
	UICommand_Button[] m_SubCommand;

	//	

	int			m_CommandNum;
	/// <summary>
	/// With m_CommandNum, how many leading buttons the last sub or main play call covered; the
	/// cancel paths loop over these stored counts.
	/// </summary>
	int			m_SubCommandNum;

	/// <summary>
	/// Set by every play call and cleared when any coroutine, main or sub, reaches its end.
	/// </summary>
	bool		m_Busy = false;
	/// <summary>
	/// Handles kept so a running coroutine can be stopped; each coroutine nulls its own handle when
	/// it finishes, so a non-null handle means it is still running.
	/// </summary>
	IEnumerator	m_StartEnumerator = null;
	IEnumerator	m_EndEnumerator = null;

	IEnumerator	m_StartSubEnumerator = null;
	IEnumerator	m_EndSubEnumerator = null;

#endregion

#region 初期化

	///	再設定用;
	public void	SetDisable()
	{
		// Resets every button in both arrays, regardless of the stored counts.
		for (int i = 0;i < m_MainComannd.Length;i++)
		{
			m_MainComannd[i].SetDisable();
		}

		for (int i = 0;i < m_SubCommand.Length;i++)
		{
			m_SubCommand[i].SetDisable();
		}

		m_StartEnumerator = null;
		m_EndEnumerator = null;

		m_StartSubEnumerator = null;
		m_EndSubEnumerator = null;

		m_CommandNum = 0;
		m_SubCommandNum = 0;
	}

#endregion

#region 基本操作

	///	処理中かどうかを判断する;
	public bool	IsBusy()
	{
		return m_Busy;
	}

	///	位置再設定用;
	public void	SetSubCommandPos(int set_pos)
	{
		Vector2 pos = m_SubCommandTramsform.anchoredPosition;
		// Each step moves the sub panel 40 units down from -8 while x is kept; for example,
		// set_pos 2 gives y = -8 - 80 = -88.
		pos.y = -8 - (set_pos*40);
		m_SubCommandTramsform.anchoredPosition = pos;
	}

#endregion

#region スタート・エンド処理

	///	Mainウィンドウ：アニメーションのキャンセル処理;
	private void IMainAnimationStop()
	{
		//	停止中のスタートアニメーション;
		if (m_StartEnumerator != null)
		{
			// Stopping goes through GameSystem.I, the runner that started the coroutine. The
			// counted buttons are then played with skip, so any the coroutine had not reached yet
			// finish at once; a button whose type already matches is left alone by its own guard.
			GameSystem.I.StopCoroutine(m_StartEnumerator);
			for (int i = 0;i < m_CommandNum;i++)
			{
				m_MainComannd[i].StartAnimation(true);
			}
			m_StartEnumerator = null;
		}
		//	停止中のエンドアニメーション;
		if (m_EndEnumerator != null)
		{
			GameSystem.I.StopCoroutine(m_EndEnumerator);
			for (int i = 0;i < m_CommandNum;i++)
			{
				m_MainComannd[i].EndAnimation(true);
			}
			m_EndEnumerator = null;
		}
	}

	///	Mainウィンドウ：スタートアニメーション開始;
	public void StartMainAnimation(int num)
	{
		m_Busy = true;
		// Cancel runs before m_CommandNum is overwritten, so it finishes the previous call's
		// buttons, not the new count.
		IMainAnimationStop();

		m_CommandNum = num;
		m_StartEnumerator = IStartMainAnimation();
		GameSystem.I.StartCoroutine(m_StartEnumerator);
	}
	///	Mainウィンドウ：スタートアニメーション;
	private IEnumerator IStartMainAnimation()
	{
		// Starts one button per frame for a staggered slide; with num 3, the last button starts
		// two frames after the first.
		for (int i = 0;i < m_CommandNum;i++)
		{
			m_MainComannd[i].StartAnimation(false);

			yield return null;
		}

		// Waits on the buttons in order; because they all run together, this ends once the slowest
		// has stopped.
		for (int i = 0;i < m_CommandNum;i++)
		{
			while (m_MainComannd[i].IsAnimation())
			{
				yield return null;
			}
		}

		m_StartEnumerator = null;
		m_Busy = false;
	}

	///	Mainウィンドウ：エンドアニメーション開始;
	public void EndMainAnimation(int num)
	{
		m_Busy = true;
		IMainAnimationStop();

		m_CommandNum = num;
		m_EndEnumerator = IEndMainAnimation();
		GameSystem.I.StartCoroutine(m_EndEnumerator);
	}
	///	Mainウィンドウ：エンドアニメーション;
	private IEnumerator IEndMainAnimation()
	{
		for (int i = 0;i < m_CommandNum;i++)
		{
			m_MainComannd[i].EndAnimation(false);
		}

		for (int i = 0;i < m_CommandNum;i++)
		{
			while (m_MainComannd[i].IsAnimation())
			{
				yield return null;
			}
		}

		m_EndEnumerator = null;
		m_Busy = false;
	}

	///	subウィンドウ：アニメーションのキャンセル処理;
	private void ISubAnimationStop()
	{
		//	停止中のスタートアニメーション;
		if (m_StartSubEnumerator != null)
		{
			GameSystem.I.StopCoroutine(m_StartSubEnumerator);
			for (int i = 0;i < m_SubCommandNum;i++)
			{
				m_SubCommand[i].StartAnimation(true);
			}
			m_StartSubEnumerator = null;
		}
		//	停止中のエンドアニメーション;
		if (m_EndSubEnumerator != null)
		{
			GameSystem.I.StopCoroutine(m_EndSubEnumerator);
			for (int i = 0;i < m_SubCommandNum;i++)
			{
				m_SubCommand[i].EndAnimation(true);
			}
			m_EndSubEnumerator = null;
		}
	}

	///	subウィンドウ：スタートアニメーション開始;
	public void StartSubAnimation(int num)
	{
		m_Busy = true;
		// Same order rule as the main list: cancel with the old m_SubCommandNum before storing
		// num.
		ISubAnimationStop();

		m_SubCommandNum = num;
		m_StartSubEnumerator = IStartSubAnimation();
		GameSystem.I.StartCoroutine(m_StartSubEnumerator);
	}
	///	subウィンドウ：スタートアニメーション;
	private IEnumerator IStartSubAnimation()
	{
		for (int i = 0;i < m_SubCommandNum;i++)
		{
			m_SubCommand[i].StartAnimation(false);

			yield return null;
		}

		for (int i = 0;i < m_SubCommandNum;i++)
		{
			while (m_SubCommand[i].IsAnimation())
			{
				yield return null;
			}
		}

		m_StartSubEnumerator = null;
		m_Busy = false;
	}

	///	subウィンドウ：エンドアニメーション開始;
	public void EndSubAnimation(int num)
	{
		m_Busy = true;
		ISubAnimationStop();

		m_SubCommandNum = num;
		m_EndSubEnumerator = IEndSubAnimation();
		GameSystem.I.StartCoroutine(m_EndSubEnumerator);
	}
	///	subウィンドウ：エンドアニメーション;
	private IEnumerator IEndSubAnimation()
	{
		for (int i = 0;i < m_SubCommandNum;i++)
		{
			m_SubCommand[i].EndAnimation(false);
		}

		for (int i = 0;i < m_SubCommandNum;i++)
		{
			while (m_SubCommand[i].IsAnimation())
			{
				yield return null;
			}
		}

		m_EndSubEnumerator = null;
		m_Busy = false;
	}

#endregion

#region その他設定

	public void	SetMainParam(int select_id,int no,SystemTextLabel text,bool text_enable = true,bool menu_enable = true, bool keyicon_enable = false,bool new_pop_icon = false,int badge_num = 0)
	{
		// Only the button whose index equals select_id is marked selected; no must be a valid
		// index into the array.
		m_MainComannd[no].SetParam(text,(select_id == no),text_enable,menu_enable,keyicon_enable,new_pop_icon,badge_num);
	}
	public void	SetMainParam(int select_id,int no,rLanguageText text,bool text_enable,bool menu_enable, bool keyicon_enable = false,bool new_pop_icon = false)
	{
		m_MainComannd[no].SetParam(text,(select_id == no),text_enable,menu_enable,keyicon_enable,new_pop_icon, 0);
	}

	public void	SetSubParam(int select_id,int no,SystemTextLabel text,bool text_enable = true,bool menu_enable = true, bool keyicon_enable = false,bool new_pop_icon = false,int badge_num = 0)
	{
		m_SubCommand[no].SetParam(text,(select_id == no),text_enable,menu_enable,keyicon_enable,new_pop_icon,badge_num);
	}
	public void	SetSubParam(int select_id,int no,rLanguageText text,bool text_enable,bool menu_enable, bool keyicon_enable = false,bool new_pop_icon = false)
	{
		m_SubCommand[no].SetParam(text,(select_id == no),text_enable,menu_enable,keyicon_enable,new_pop_icon,0);
	}

	public void	SetMainColor(int no, Color set_color)
	{
		// SetParam resets the window color to white, so call this after the param setters.
		m_MainComannd[no].SetWindowColor(set_color);
	}
	public void	SetSubColor(int no, Color set_color)
	{
		m_SubCommand[no].SetWindowColor(set_color);
	}

#endregion
}
