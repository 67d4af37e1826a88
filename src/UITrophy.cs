/*
 * Runs a paged trophy screen where the player browses trophy tables five per page and claims rank
 * rewards one at a time or all at once. Initialize builds m_List and the completion percentage.
 * The owner then calls UpdateFunc every frame, and it branches on m_Phase: MAIN reads input, the
 * ITEM_GET phases wait for the reward popup m_PresentList and add m_AlltemList to the player's
 * holdings on A, and the dialog phases wait for UIDialogCommon to close. A claim advances the
 * trophyGet counter right away and fills m_AlltemList. The amounts are only added when the popup
 * is confirmed. The cursor is a page plus a row, and page*5+row indexes m_List.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITrophy : MonoBehaviour
{
	[SerializeField]
	private lorriMex.UIAnimation m_UIAnimation;

	[SerializeField]
	private Image m_ImageBG;

	[SerializeField]
	private UISceneName_Short m_UISceneName;

	//___________________________

	[SerializeField]
	private TMPro.TextMeshProUGUI m_TextTitle;

	[SerializeField]
	private Image m_ImageComplete;

	[SerializeField]
	private CanvasGroup m_CanvasPerGroup;

	[SerializeField]
	private TMPro.TextMeshProUGUI m_TextPerNum10;

	[SerializeField]
	private TMPro.TextMeshProUGUI m_TextPerNum01;

	[SerializeField]
	private TMPro.TextMeshProUGUI m_TextPageNum1;

	[SerializeField]
	private TMPro.TextMeshProUGUI m_TextPageNum2;

	/// <summary>
	/// Row widgets for the visible page. Row i shows m_List[m_SelectPage*5 + i]. Rows past the end
	/// of m_List are hidden by UpdatePage, and cursor rows 0 to 4 index this array directly.
	/// </summary>
	[SerializeField]
	private UITrophyList_Param[] m_ListParam;

	[SerializeField]
	private UITrophyInfo m_UITrophyInfo;
	
	/// <summary>
	/// Cursor row within the current page, 0 to 4. Callers set it to -1 before ItemSelect to force
	/// a refresh, because ItemSelect does nothing when the row is unchanged.
	/// </summary>
	private int m_SelectPos = -1;
	/// <summary>
	/// Entry count of m_List, used as the exclusive upper bound for page*5+row.
	/// </summary>
	private int m_SelectPosMax = -1;
	private int m_SelectPage = -1;

	//_________________

	[SerializeField]
	private Image m_ImageListBG;
	[SerializeField]
	private UIScrollList m_PresentList;
	/// <summary>
	/// Page count, rounded up from m_SelectPosMax / 5. With no entries it stays 0.
	/// </summary>
	private int m_SelectPageMax;
	private float m_PresentListScrollPos;       //現在のスクロールバーの値
	private float m_PresentListScrollMax;       //スクロール最大値

	/// <summary>
	/// Sum of current levels over the listed tables. Together with m_MaxNum, the sum of their max
	/// ranks, it gives the percentage shown by _UpdatePar.
	/// </summary>
	private int m_GetNum;
	private int m_MaxNum;

	/// <summary>
	/// Trophy tables that pass Trophy_IsTableEnable, in enum order, rebuilt by _CreateList.
	/// </summary>
	private List<TrophyTableLabel> m_List = new List<TrophyTableLabel>(32);
	/// <summary>
	/// Rewards of the current claim. ItemGet or OnItemAllGet fill it, OnPresentListUpdate draws it,
	/// and the ITEM_GET phases add it when confirmed. It keeps its contents until the next claim
	/// clears it.
	/// </summary>
	private List<ItemInfo> m_AlltemList = new List<ItemInfo>(32);

	/// <summary>
	/// Set by OnItemAllGet when a reward was held back because it would pass a limit. After
	/// confirmation, ITEM_GET_ALL then shows a notice dialog instead of returning straight to MAIN.
	/// </summary>
	private bool m_OrverCheck;

	/// <summary>フェーズ</summary>
	public enum ePhase
	{
		INIT = 0,
		MAIN,
		ITEM_GET_DIALOG,
		ITEM_GET,
		ITEM_GET_ALL,
		ITEM_GET_ALL_DIALOG,

		MAX
	}
	/// <summary>
	/// Selects which branch of UpdateFunc and SetKeyAnnounce runs. Initialize sets MAIN.
	/// </summary>
	private ePhase m_Phase;

	/// <summary>
	/// 報酬受け取り前の演出処理
	/// </summary>
	private void InitializePresentList()
	{
		//サウンド
		lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE(3, false);

		//bkの設定
		int entryNum = m_AlltemList.Count;
		// Each reward row adds 32 to a base of 72. For example, 3 entries give 168. Twelve entries
		// reach exactly 456, and anything larger is clamped to that, so long lists scroll instead.
		float windowHeight = 72.0f + entryNum * 32.0f;		//大きさ算出
		if (windowHeight > 456.0f)	windowHeight = 456.0f;		//クランプ
		m_PresentList.SetWindowHeight(windowHeight);//大きさ設定

		//リストの設定
		m_PresentList.Setup(entryNum, OnPresentListUpdate, true);
        m_PresentList.SetWindowText(SystemTextLabel.TXT_INFO_LABEL_REWARD);
        m_PresentList.SetAnimation(lorriMex.eUIAnimation.SCALE_IN, lorriMex.eUIAnimation.SCALE_OUT);
		m_ImageListBG.enabled = true;
		m_PresentList.StartAnimation(false);


		// The scroll maximum is read after the list is set up. ITEM_GET_ALL clamps manual
		// scrolling to it, and a value of 0 or less disables scrolling there.
		m_PresentListScrollPos = 0.0f;
        m_PresentListScrollMax = m_PresentList.GetMaxScrollSize();
	}

	// リストの内容を更新
	private void OnPresentListUpdate(int _index, int _selectPos, Component _item)
	{
		// _index indexes m_AlltemList, which holds the same number of entries passed to Setup.
		UIScrollList_ChildBase itemParam = _item as UIScrollList_ChildBase;
        itemParam.AllDisable();
        
        ItemInfo itemInfo = m_AlltemList[_index];

		// A positive money amount takes the money row. Otherwise the name and icon come from
		// whichever of item, equip or rune is set. Entries built here have only one of them set.
		if(itemInfo.money > 0)
        {
            WrappingText.SetTextEx(itemParam.txtName, itemInfo.money.ToString("N0") + DF.LIST_MONEY_G, true);
            WrappingText.SetColor(itemParam.txtName, SetColorLabel.COLOR_TXT_BASE);

            WrappingImage.SetIcon(itemParam.iconImage, BaseIconLabel.COMMON_MONEY, true);
        }
        else
        {
        	int have_max;
            //名前
            if(itemInfo.item != ItemLabel.NONE)
            {
                Item ex = ExcelDBController.GetData(itemInfo.item);
                WrappingText.SetLanguageText(itemParam.txtName, ex.ItemName, lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(itemInfo, SetColorLabel.COLOR_TXT_BASE), true);
                WrappingImage.SetIcon(itemParam.iconImage, ex.IconName, true); //icon
            }
            if(itemInfo.equip != EquipLabel.NONE)
            {
                Equip ex = ExcelDBController.GetData(itemInfo.equip);
                WrappingText.SetLanguageText(itemParam.txtName, ex.EquipName, lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(itemInfo, SetColorLabel.COLOR_TXT_BASE), true);
                WrappingImage.SetIcon(itemParam.iconImage, ex.IconName[0], true); //icon
            }
            if(itemInfo.rune != RuneLabel.NONE)
            {
                Rune ex = ExcelDBController.GetData(itemInfo.rune);
                WrappingText.SetLanguageText(itemParam.txtName, ex.RuneName, lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(itemInfo, SetColorLabel.COLOR_TXT_BASE), true);
                WrappingImage.SetIcon(itemParam.iconImage, ex.IconName, true); //icon
            }
            //数
            int have = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetHaveNum(itemInfo);
            have_max = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetHaveMax(itemInfo);
            SetColorLabel col = SetColorLabel.COLOR_TXT_BASE;

            // The count turns red when holding plus reward reaches the cap. For example, have 95
            // plus 5 against a max of 99 gives 100 >= 99, so it is red.
            if( (have+itemInfo.num6) >= have_max)
            {
                col = SetColorLabel.COLOR_TXT_RED;
            }
            WrappingText.SetNum(itemParam.object01TxtNum, itemInfo.num6, col, true);
        }
	}

    private void Awake()
    {
        m_UIAnimation.SetTimeScaleEnable(false);
    }

	/// <summary>
	/// Hides every part of the screen. EndAnimation registers it as the callback that runs after
	/// the fade-out.
	/// </summary>
	public void SetDisable()
	{
		m_UIAnimation.SetDisable();
		m_UISceneName.SetDisable();
		m_PresentList.SetDisable();
		m_ImageListBG.enabled = false;
		m_ImageBG.enabled = false;
	}
	private lorriMex.eUIAnimation m_StartAnimation = lorriMex.eUIAnimation.ALPHA_IN;
	private lorriMex.eUIAnimation m_EndAnimation = lorriMex.eUIAnimation.ALPHA_OUT;
	public void StartAnimation()
	{
		// Restarts the fade-in only if it isn't already the current animation, so repeated calls
		// don't restart it.
		if (m_UIAnimation.GetAnimationType() != m_StartAnimation)
		{
			m_UIAnimation.StartAnimation(m_StartAnimation, 1);
		}
	}
	public void EndAnimation()
	{
		// Fades out only while the fade-in is current, so a second call during the fade-out is
		// ignored.
		if (m_UIAnimation.GetAnimationType() == m_StartAnimation)
		{
			m_UIAnimation.StartAnimation(m_EndAnimation, 1);
			m_UIAnimation.SetCallback(SetDisable);

            m_UISceneName.EndAnimation();
		}
	}

	public bool IsAnimation()
	{
		return m_UIAnimation.IsAnimation();
	}

	/// <summary>
	/// キーアナウンスの設定関数
	/// </summary>
	public void SetKeyAnnounce()
	{	
		if (m_Phase == ePhase.MAIN)
		{
			// A is shown as enabled only when the selected row can claim a reward, and X only when
			// CheckGetItem finds at least one claimable rank.
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_ACCEPT, CheckGetItemOne());
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_ACCEPT_ALL, CheckGetItem());
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.SetMessage(SystemTextLabel.TXT_ANNOUNCE_TROPHY);
            lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		// ディアログ
		if (m_Phase == ePhase.ITEM_GET_DIALOG)
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK, true);
            lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}

		//報酬受取
		if (m_Phase == ePhase.ITEM_GET
		|| m_Phase == ePhase.ITEM_GET_ALL
		|| m_Phase == ePhase.ITEM_GET_ALL_DIALOG)
		{
			lorriMex.SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, true);
            lorriMex.SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
	}

	/// <summary>
	/// 外部から初期化
	/// </summary>
	/// <param name="use_bg">背景フラグ(true on/false off)</param>
	public void Initialize(bool use_bg)
	{
		// Starts in MAIN so the first UpdateFunc reads input.
		m_Phase = ePhase.MAIN;

		_CreateList();
		WrappingText.SetLanguageText(m_TextTitle, SystemTextLabel.TXT_LIST_LABEL_TROPHY, true);


		//ページ数
		m_SelectPageMax = 0;

		//カーソル位置の設定
		m_SelectPosMax = m_List.Count;
		// Runs after _CreateList because it needs m_GetNum and m_MaxNum.
		_UpdatePar();

		///次ページのﾇﾙﾎﾟ防止
		m_SelectPage = 0;
		// Rounds up. For example, 12 entries give 12/5 = 2, and a remainder of 2 adds 1, so there
		// are 3 pages.
		m_SelectPageMax = m_SelectPosMax/5 + ((m_SelectPosMax%5==0)?0:1);
		WrappingText.SetNum(m_TextPageNum1, m_SelectPage + 1, true);
		WrappingText.SetNum(m_TextPageNum2, m_SelectPageMax, true);

		//表示更新
		UpdatePage();

		//一個目をあたっぷー
		m_SelectPos = -1;
		// Resetting to -1 makes ItemSelect(0) always mark the first row and fill m_UITrophyInfo.
		ItemSelect(0);

        //bkのOn/Off
		m_ImageBG.enabled = use_bg;

		//台差明き
        m_UISceneName.Initialize(SystemTextLabel.TXT_SCENE_TROPHY);
        m_UISceneName.StartAnimation();
	}

	/// <summary>
	/// Shows completion as a whole part plus one truncated decimal, or the complete image when
	/// every level has been collected.
	/// </summary>
	void _UpdatePar()
	{
		//0除算防止
		float max_num = m_MaxNum;
		float get_num = m_GetNum;

		//全部受け取ったら
		if(get_num == max_num)
		{
			// Equality also covers 0 of 0, when no table is enabled. The division below therefore
			// never runs with a zero max.
			m_CanvasPerGroup.alpha = 0.0f;
			m_ImageComplete.enabled = true;
		}
		else
		{
			m_CanvasPerGroup.alpha = 1.0f;
			m_ImageComplete.enabled = false;

			//数値
			float _par = get_num * 100.0f / max_num;

			//断算
			float num1 = _par - Mathf.Floor(_par);
			// Example: 7 of 12 gives 58.333. num1 is 0.333, num10 is 58, and num01 is (int)3.33 %
			// 10 = 3, so 58.3 is shown. It truncates rather than rounds.
			int num10 = (int)(_par-num1);
			int num01 = ((int)(num1*10)%10);

			WrappingText.SetNum(m_TextPerNum10, num10, true);
			WrappingText.SetNum(m_TextPerNum01, num01, true);
		}
	}

	/// <summary>
	/// Rebuilds m_List and the two sums from scratch. Callers must refresh the page count and
	/// display afterwards.
	/// </summary>
	void _CreateList()
	{
		m_List.Clear();

		m_GetNum = 0;
		m_MaxNum = 0;

		// Walks every label from NONE up to Num, skipping tables the global state reports as
		// disabled.
		for (TrophyTableLabel i = TrophyTableLabel.NONE; i < TrophyTableLabel.Num; i++)
		{
			if (lorriMex.SingletonMonoBehaviour<GlobalParam>.I.Trophy_IsTableEnable(i))
			{
				TrophyTable table = ExcelDBController.GetData(i);	

				lorriMex.RLib.AddEx(m_List, i);
				m_GetNum += lorriMex.SingletonMonoBehaviour<GlobalParam>.I.Trophy_GetNowLevel(i);
				m_MaxNum += table.TrophyMaxRank;
			}
		}
	}

	/// <summary>
	/// 外部からの更新関数
	/// </summary>
	/// <param name="OnKeyAnnounceUpdate">キーアナウンスを更新する処理</param>
	/// <param name="OnEnd">終了処理</param>
	public void UpdateFunc(Action OnKeyAnnounceUpdate, Action OnEnd)
	{
		// Each branch handles at most one input per frame and returns right after it, so the order
		// of the checks below sets priority.
		if (m_Phase == ePhase.MAIN)
		{
			// Input waits for the open animation to finish.
			if (m_UIAnimation.IsAnimation()) return; // アニメーション中は出来ない
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())					return;

			// B hands control back through OnEnd and leaves the phase as MAIN.
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.B))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_CANCEL, false);
				if (OnEnd != null) OnEnd();
				return;
			}
			

			// 横
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.L))
			{
				// rPad.L and rPad.R repeat switch whole pages. The row is kept where the new page
				// allows.
				OnPageChange(-1);
				if (OnKeyAnnounceUpdate != null) OnKeyAnnounceUpdate();
				return;
			}
			
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.R))
			{
				OnPageChange(1);				
				if (OnKeyAnnounceUpdate != null) OnKeyAnnounceUpdate();
				return;
			}

			// 横(ページ送り)
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.L2))
			{
				// The L2 and R2 triggers step the cursor by one entry through OnSelectMove,
				// crossing page edges.
				OnSelectMove(-1);
				if (OnKeyAnnounceUpdate != null) OnKeyAnnounceUpdate();
				return;
			}
			
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.R2)  )
			{
				OnSelectMove(1);
				if (OnKeyAnnounceUpdate != null) OnKeyAnnounceUpdate();
				return;
			}
			

			// 縦
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.U))
			{
				// Up and down repeat also move one entry and wrap past the first or last entry.
				OnMove(-1);
				if (OnKeyAnnounceUpdate != null) OnKeyAnnounceUpdate();
				return;
			}
			
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat(rPad.D) ) 
			{
				OnMove(1);
				if (OnKeyAnnounceUpdate != null) OnKeyAnnounceUpdate();
				return;
			}

			//報酬を全て受け取る
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.X) )
			{
				// X claims every claimable rank. If nothing qualifies, it only plays the NG sound.
				if(CheckGetItem())
				{
					OnItemAllGet();
					if (OnKeyAnnounceUpdate != null) OnKeyAnnounceUpdate();
				}
				else
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_NG, false);
				}
				return;
			}

			//報酬を受け取る
			if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				lorriMex.SingletonMonoBehaviour<GameSystem>.I.PressFlagInit();
				// Claims the next rank of the selected table with the limit check on, which may
				// open the confirm dialog instead.
				if (CheckGetItemOne())
				{
					OnItemGet(m_SelectPos, true);
					if (OnKeyAnnounceUpdate != null) OnKeyAnnounceUpdate();
				}
				else
				{
					lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_NG, false);
				}
				return;
			}
		}
		else if(m_Phase == ePhase.ITEM_GET_DIALOG)
		{
            // キーアナンウンス
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())					return;

			// Waits until the dialog closes, then reads the button that was chosen.
			if(lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.GetActive())return;
			
			// Button 0 is the first button set by OnItemGet (yes). It claims again with the check
			// off. Button 1 (no) returns to MAIN without claiming.
			int select_id = lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.GetSelectPos();

			//1回め
			if(select_id == 0)
			{
				OnItemGet(m_SelectPos, false);
			}
			//2回め
			else if(select_id == 1)
			{
				m_Phase = ePhase.MAIN;
			}
			if (OnKeyAnnounceUpdate != null) OnKeyAnnounceUpdate();
		}
		else if(m_Phase == ePhase.ITEM_GET)
		{
			//受け取るまでつかえんぁ
	        if (!m_PresentList.GetUpdateEnable())   return;

            // キーアナンウンス
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())					return;

			// Confirming closes the popup and adds the already recorded claim to money or
			// holdings, then refreshes the rows and the percentage.
			if(lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				//bk off
				m_ImageListBG.enabled = false;		

				//ﾘｽﾄ終了
				m_PresentList.EndAnimation();
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK, false);

				//データ加算
				for(int i = 0; i < m_AlltemList.Count; i++)
				{
					//全部拾う
					if(m_AlltemList[i].money > 0)
					{
						lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddMony(m_AlltemList[i].money);
					}
					else
					{
						lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddHave(m_AlltemList[i], m_AlltemList[i].num6);
					}
				}
				UpdatePage();

				//一個目をあたっぷー
				int temp = m_SelectPos;
				// Forces ItemSelect to refresh m_UITrophyInfo for the same row, because the claim
				// changed its data.
				m_SelectPos = -1;
				ItemSelect(temp);

				// キーアナンウンス
				m_Phase = ePhase.MAIN;
				if (OnKeyAnnounceUpdate != null) OnKeyAnnounceUpdate();
			}
		}
		else if(m_Phase == ePhase.ITEM_GET_ALL)
		{
			//受け取るまでつかえんぁ
	        if (!m_PresentList.GetUpdateEnable())   return;

            // キーアナンウンス
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())					return;
			
			//上下移動
			if(lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U) || lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
			{
				//スクロールエリアが存在する
				if(m_PresentListScrollMax>0)
				{
					// Up or down held scrolls by 5 per frame. Holding both cancels out and leaves
					// no change.
					float scroll = m_PresentListScrollPos;

					//上下にスクロールしていく
					if(lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.U))
					{
						scroll -= 5.0f;
					}
					if(lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Press(rPad.D))
					{
						scroll += 5.0f;
					}
					//クランプ
					if(scroll < 0)scroll = 0;
					// Clamped to 0..m_PresentListScrollMax.
					if(scroll > m_PresentListScrollMax)scroll = m_PresentListScrollMax;

					//変更があった
					if(scroll != m_PresentListScrollPos)
					{
						m_PresentListScrollPos = scroll;
						m_PresentList.SetScrollPosition(m_PresentListScrollPos, true); 
						// A frame that scrolls does not also accept A.
						return;
					}
				}
			}

			if(lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.A))
			{
				//bk off
				m_ImageListBG.enabled = false;		

				//ﾘｽﾄ終了
				m_PresentList.EndAnimation();
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK, false);

				//データ加算
				for(int i = 0; i < m_AlltemList.Count; i++)
				{
					//全部拾う
					if(m_AlltemList[i].money > 0)
					{
						lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddMony(m_AlltemList[i].money);
					}
					else
					{
						lorriMex.SingletonMonoBehaviour<GlobalParam>.I.AddHave(m_AlltemList[i], m_AlltemList[i].num6);
					}
				}
				UpdatePage();

				//一個目をあたっぷー
				int temp = m_SelectPos;
				m_SelectPos = -1;
				ItemSelect(temp);

				//最初にメッセージを渡していたらメッセージボックス
				if(m_OrverCheck)
				{
					// A single-button notice that some rewards were left unclaimed because of
					// limits. ITEM_GET_ALL_DIALOG waits for it to close.
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK, true, null);
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.AddText(SystemTextLabel.TXT_DIALOG_MES_REWARD_OVER);
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES);
					lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();
					m_Phase = ePhase.ITEM_GET_ALL_DIALOG;
				}
				else
				{
					m_Phase = ePhase.MAIN;
				}

				// キーアナンウンス
				if (OnKeyAnnounceUpdate != null) OnKeyAnnounceUpdate();
			}
		}
		else if(m_Phase == ePhase.ITEM_GET_ALL_DIALOG)
		{
            // キーアナンウンス
            if (lorriMex.SingletonMonoBehaviour<GameSystem>.I.FuncLaungageChange())					return;
		
			//ぷーの挙動中
			if(lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.GetActive()) return;
						
			// Any close of the notice returns to MAIN, since it has only one button.
			m_Phase = ePhase.MAIN;

			// キーアナンウンス
			if (OnKeyAnnounceUpdate != null) OnKeyAnnounceUpdate();
		}
	}

	/// <summary>
	/// ページ送りを更新して反映
	/// </summary>
	private void UpdatePage()
	{
		// Draws the rows of the current page and then recounts m_GetNum, so the percentage follows
		// claims made since _CreateList.
		int page_start = m_SelectPage*5;

		for(int i=0;i<m_ListParam.Length;i++)
		{
			// Slots past the last entry are hidden. For example, page 2 of 12 entries shows rows 0
			// and 1 only.
			if(page_start+i>=m_SelectPosMax)
			{
				m_ListParam[i].SetView(false);
			}
			else
			{
				m_ListParam[i].selectImage.enabled = (m_SelectPos == i);
				m_ListParam[i].Initialize(m_List[page_start + i], i);
			}
		}

		// Recounted from the global levels, not kept as a running total.
		m_GetNum = 0;
		//やりくりをが底下
		for(int i = 0; i	< m_List.Count; i++)
		{
			m_GetNum += lorriMex.SingletonMonoBehaviour<GlobalParam>.I.Trophy_GetNowLevel(m_List[i]);
		}
		_UpdatePar();
	}

	/// <summary>
	/// 選択を反映する
	/// </summary>
	private void ItemSelect(int select_id, bool useSE = false)
	{
		// Acts only when the row changes. That is why callers set m_SelectPos to -1 first when
		// they need a forced refresh.
		if(m_SelectPos != select_id)
		{
			m_SelectPos = select_id;

			if(useSE)	lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_CSL, false);

			//表示を更新
			for (int i = 0; i < m_ListParam.Length; i++)
			{
				m_ListParam[i].selectImage.enabled = (m_SelectPos == i);
			}

			//データ表示
			int page_start = m_SelectPage*5 + m_SelectPos;//位置
			// Uses the current page. Callers must update m_SelectPage before calling this.
			m_UITrophyInfo.Initialize(m_List[page_start]);
		}
	}

	/// <summary>
	/// 縦移動
	/// </summary>
	public void OnMove(int direct)
	{
		// Moves one entry and wraps across pages and past either end of the list.
		int selectPos = m_SelectPos;

		selectPos += direct;

		//選択位置修正
		if(selectPos < 0)
		{
			selectPos = 4;
			m_SelectPage--;
		}
		if(selectPos > 4)
		{
			selectPos = 0;
			m_SelectPage++;
		}

		//ページ数更新
		if(m_SelectPage*5+selectPos>=m_SelectPosMax)
		{
			// Past the end wraps to the first entry. For example, with 12 entries, page 2 row 1
			// plus one gives 12 >= 12, so the cursor goes to page 0 row 0.
			m_SelectPage = 0;
			selectPos = 0;
		}
		if(m_SelectPage*5+selectPos < 0)
		{
			// Before the start wraps to the last entry. For example, page 0 row 0 minus one gives
			// page -1 row 4, which is -1, so it becomes page 2 and row 12-10-1 = 1.
			m_SelectPage = m_SelectPageMax - 1;
			selectPos = m_SelectPosMax - m_SelectPage*5 - 1;
		}
		WrappingText.SetNum(m_TextPageNum1, m_SelectPage + 1, true);

		//反映
		m_SelectPos = -1;
		// ItemSelect runs before UpdatePage, so the highlight and info panel use the new row when
		// the rows are redrawn.
		ItemSelect(selectPos, true);
		UpdatePage();
	}
	/// <summary>
	/// 縦移動
	/// </summary>
	public void OnSelectMove(int direct)
	{
		// Takes the same steps as OnMove. UpdateFunc binds it to the L2 and R2 triggers rather
		// than to up and down repeats.
		int selectPos = m_SelectPos;

		selectPos += direct;

		//選択位置修正
		if(selectPos < 0)
		{
			selectPos = 4;
			m_SelectPage--;
		}
		if(selectPos > 4)
		{
			selectPos = 0;
			m_SelectPage++;
		}

		//ページ数更新
		if(m_SelectPage*5+selectPos>=m_SelectPosMax)
		{
			m_SelectPage = 0;
			selectPos = 0;
		}
		if(m_SelectPage*5+selectPos < 0)
		{
			m_SelectPage = m_SelectPageMax - 1;
			selectPos = m_SelectPosMax - m_SelectPage*5 - 1;
		}
		WrappingText.SetNum(m_TextPageNum1, m_SelectPage + 1, true);

		//反映
		m_SelectPos = -1;
		ItemSelect(selectPos, true);
		UpdatePage();
	}
	//ﾍﾟｰｼ移動
	public void OnPageChange(int direct)
	{
		// The page wraps at both ends. For example, 3 pages with page 2 plus one gives page 0.
		m_SelectPage += direct;
		//ﾙｰﾌﾟ
		if(m_SelectPage < 0)
		{
			m_SelectPage = m_SelectPageMax - 1;
		}
		if(m_SelectPage >= m_SelectPageMax)
		{
			m_SelectPage = 0;
		}
		WrappingText.SetNum(m_TextPageNum1, m_SelectPage + 1, true);
		
		//ｶｰｿﾙもどす
		int selectPos = m_SelectPos;
		// Moves the row up until it lands on an existing entry. For example, with 12 entries, page
		// 2 from row 4 gives 14, then 13, then 12, and stops at row 1.
		for(;m_SelectPage*5+selectPos >= m_SelectPosMax; selectPos--);
		
		//反映
		lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_UI_PAGE, false);
		m_SelectPos = -1;
		ItemSelect(selectPos);
		UpdatePage();
	}
	public bool CheckGetItemOne()
	{
		// Asks the selected row widget. m_SelectPos must be 0 to 4 here.
		return m_ListParam[m_SelectPos].GetCheck();
	}
	public void OnItemGet(int select_id, bool over_check)
	{
		//目的のデータを収集
		int data_id = m_SelectPage*5 + select_id;

		// Converts the row to an m_List index. For example, page 1 row 2 gives entry 7.
		TrophyTableLabel trophyTableLabel = m_List[data_id];

		//報酬受取を確認
		int next_present = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.Trophy_GetNextPresentNo(trophyTableLabel);//次の報酬No
		// next_present indexes TrophyPresent directly. ItemGet later stores next_present+1 as the
		// received count.
		TrophyPresentLabel trophyPresentLabel = ExcelDBController.GetData(trophyTableLabel).TrophyPresent[next_present];

		//アイテムかんぁ
		bool OverCheck = false;

		//上限check
		if(over_check)
		{
			// With the check on, any reward part that would pass its cap makes the claim stop at a
			// confirm dialog. Each part is tested, not just the first.
			TrophyPresent trophyPresent = ExcelDBController.GetData(trophyPresentLabel);
			//アイテム
			if(trophyPresent.TrophyItemNum > 0 && trophyPresent.TrophyItem != ItemLabel.NONE)
			{
				if(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.OverCheck(trophyPresent.TrophyItem, trophyPresent.TrophyItemNum))OverCheck = true;
			}
			//しょうび
			if(trophyPresent.TrophyEquipNum > 0 && trophyPresent.TrophyEquip != EquipLabel.NONE)
			{
				if(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.OverCheck(trophyPresent.TrophyEquip, trophyPresent.TrophyEquipNum))OverCheck = true;
			}
			//ルーん
			if(trophyPresent.TrophyRuneNum > 0 && trophyPresent.TrophyRune != RuneLabel.NONE)
			{
				if(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.OverCheck(trophyPresent.TrophyRune, trophyPresent.TrophyRuneNum))OverCheck = true;
			}
			//おかね
			if(trophyPresent.TrophyMoney > 0)
			{
				// Money counts as over when current plus reward would exceed DF.MAX_MONY.
				if(lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Mony + trophyPresent.TrophyMoney > DF.MAX_MONY)OverCheck = true;
			}
		}

		// 個数制限がある場合
		if(OverCheck)
		{
			lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK, false);
			// Switches to ITEM_GET_DIALOG. UpdateFunc then reads the chosen button once the dialog
			// closes.
			m_Phase = ePhase.ITEM_GET_DIALOG;
			lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.Initialize(SystemTextLabel.TXT_DIALOG_CONFIRM, 0, DF.SE_OK, true, null);
			lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.AddText(SystemTextLabel.TXT_DIALOG_MES_GET_OVER);
			
			//ボタンで選定
			lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.SetButtonText(SystemTextLabel.TXT_BUTTON_YES, SystemTextLabel.TXT_BUTTON_NO);
			lorriMex.SingletonMonoBehaviour<UIDialogCommon>.I.StartDialog();
		}
		else
		{
			// No limit is hit, so the claim is recorded and the popup opens in ITEM_GET to wait
			// for confirmation.
			ItemGet(trophyTableLabel, trophyPresentLabel, next_present);
			//報酬受取前の演出処理へ遷移
			m_Phase = ePhase.ITEM_GET;
		}
	}

	/// <summary>
	/// 報酬受け取り
	/// </summary>
	private void ItemGet(TrophyTableLabel trophyTableLabel, TrophyPresentLabel trophyPresentLabel, int next_present)
	{
		//セーブデータ加算
		lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.trophyGet[(int)trophyTableLabel] = next_present+1;
			
		//報酬ﾘｽﾄの作成
		m_AlltemList.Clear();
		// The trophyGet counter is set above, before this list is built. The amounts are only
		// added later, when ITEM_GET is confirmed.
		ItemInfo addItem = new ItemInfo();
		TrophyPresent trophyPresent = ExcelDBController.GetData(trophyPresentLabel);

		//アイテム
		if(trophyPresent.TrophyItemNum > 0 && trophyPresent.TrophyItem != ItemLabel.NONE)
		{
			// Only the first non-empty part, in the order item, equip, rune, money, goes into the
			// entry. Later parts of the same reward are not listed.
			addItem.item = trophyPresent.TrophyItem;
			addItem.num6 = trophyPresent.TrophyItemNum;
		}
		//しょうび
		else if(trophyPresent.TrophyEquipNum > 0 && trophyPresent.TrophyEquip != EquipLabel.NONE)
		{
			addItem.equip = trophyPresent.TrophyEquip;
			addItem.num6 = trophyPresent.TrophyEquipNum;
		}
		//ルーん
		else if(trophyPresent.TrophyRuneNum > 0 && trophyPresent.TrophyRune != RuneLabel.NONE)
		{
			addItem.rune = trophyPresent.TrophyRune;
			addItem.num6 = trophyPresent.TrophyRuneNum;
		}
		//おかね
		else if(trophyPresent.TrophyMoney > 0)
		{
			addItem.money = trophyPresent.TrophyMoney;
		}
		else
		{
			// With no usable part, an error is logged but an empty entry is still added and the
			// popup still opens.
			Debug.LogError("不明なアイテム情報です >> " + trophyPresent.TrophyPresentLabel);
		}
		lorriMex.RLib.AddEx(m_AlltemList, addItem);
		lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK, false);
		InitializePresentList();
	}

	/// <summary>
	/// 全部受取フラグセット
	/// </summary>
	public bool CheckGetItem()
	{
		//条件を満たしているか確認
		for(TrophyTableLabel i = TrophyTableLabel.NONE; i < TrophyTableLabel.Num; i++)
		{
			// Returns true at the first unlocked, unreceived rank whose reward fits its limits. A
			// rank that would overflow moves the search on to the next table.
			TrophyTable table = ExcelDBController.GetData(i);	
			// Ranks are 1-based. Rank j is received when j is at most the table's trophyGet count.
			for(int j = 1; j < (table.TrophyMaxRank+1); j++)
			{
               //実績自身が開放されているか
               if( !lorriMex.SingletonMonoBehaviour<GlobalParam>.I.Trophy_Check(i, j) )
				{
					// The first rank not unlocked ends this table's scan, so later ranks are not
					// considered.
					break;
				}
				//受け取ったかを確認
				if(j > lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.trophyGet[(int)i])
				{
					// Rank j's reward is at index j-1. For example, rank 1 uses TrophyPresent[0].
					TrophyPresent trophy = ExcelDBController.GetData(table.TrophyPresent[j-1]);

					//受け取ったアイテムが上限以上になるか
					int stack = _GetStackNum(trophy);//加算数

					//どれかにオーバーしたらつぎのデータを確認
					if(	(trophy.TrophyItemNum > 0 && trophy.TrophyItem != ItemLabel.NONE && lorriMex.SingletonMonoBehaviour<GlobalParam>.I.OverCheck(trophy.TrophyItem, trophy.TrophyItemNum+stack)) ||
						(trophy.TrophyEquipNum > 0 && trophy.TrophyEquip != EquipLabel.NONE && lorriMex.SingletonMonoBehaviour<GlobalParam>.I.OverCheck(trophy.TrophyEquip, trophy.TrophyEquipNum+stack)) ||
						(trophy.TrophyRuneNum > 0 && trophy.TrophyRune != RuneLabel.NONE && lorriMex.SingletonMonoBehaviour<GlobalParam>.I.OverCheck(trophy.TrophyRune, trophy.TrophyRuneNum+stack)) ||
						(trophy.TrophyMoney > 0 && lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Mony + trophy.TrophyMoney + stack > DF.MAX_MONY)
						)
					{
						break;
					}

					//問題ないので受け取る
					return	true;
				}
			}
		}
		// No table had a claimable rank.
		return false;
	}
	

	/// <summary>
	/// 報酬全部受け取る処理
	/// </summary>
	public void OnItemAllGet()
	{
		// Starts an empty batch. Each accepted rank adds one entry and advances its table's
		// counter as it goes.
		m_AlltemList.Clear();
		m_OrverCheck = false;

		//条件を満たしているか確認
		for(TrophyTableLabel i = TrophyTableLabel.NONE; i < TrophyTableLabel.Num; i++)
		{
			TrophyTable table = ExcelDBController.GetData(i);	
			// Within a table, ranks are claimed in order. The first one that would overflow stops
			// that table, because later ranks must wait for it.
			for(int j = 1; j < (table.TrophyMaxRank+1); j++)
			{
               //実績自身が開放されているか
               if( !lorriMex.SingletonMonoBehaviour<GlobalParam>.I.Trophy_Check(i, j) )
				{
					break;
				}
				//受け取ったかを確認
				if(j > lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.trophyGet[(int)i])
				{
					// stack adds amounts already queued in this batch to the limit check. For
					// example, if 3 of an item are queued and this rank gives 2 more, OverCheck is
					// asked about 5.
					TrophyPresent trophy = ExcelDBController.GetData(table.TrophyPresent[j-1]);

					//受け取ったアイテムが上限以上になるか
					int stack = _GetStackNum(trophy);//加算数

					//どれかにオーバーしたらつぎのデータを確認
					if(	(trophy.TrophyItemNum > 0 && trophy.TrophyItem != ItemLabel.NONE && lorriMex.SingletonMonoBehaviour<GlobalParam>.I.OverCheck(trophy.TrophyItem, trophy.TrophyItemNum+stack)) ||
						(trophy.TrophyEquipNum > 0 && trophy.TrophyEquip != EquipLabel.NONE && lorriMex.SingletonMonoBehaviour<GlobalParam>.I.OverCheck(trophy.TrophyEquip, trophy.TrophyEquipNum+stack)) ||
						(trophy.TrophyRuneNum > 0 && trophy.TrophyRune != RuneLabel.NONE && lorriMex.SingletonMonoBehaviour<GlobalParam>.I.OverCheck(trophy.TrophyRune, trophy.TrophyRuneNum+stack)) ||
						(trophy.TrophyMoney > 0 && lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.Mony + trophy.TrophyMoney + stack > DF.MAX_MONY)
						)
					{
						// Recorded so that a notice is shown after confirmation.
						m_OrverCheck = true;
						break;
					}

					//報酬受取リストに追加
					ItemInfo addItem = new ItemInfo();

					//あいてむ
					if(trophy.TrophyItemNum > 0 && trophy.TrophyItem != ItemLabel.NONE)
					{
						addItem.item = trophy.TrophyItem;
						addItem.num6 = trophy.TrophyItemNum;
					}
					//ぞうび
					else if(trophy.TrophyEquipNum > 0 && trophy.TrophyEquip != EquipLabel.NONE)
					{
						addItem.equip = trophy.TrophyEquip;
						addItem.num6 = trophy.TrophyEquipNum;
					}
					//ルーん
					else if(trophy.TrophyRuneNum > 0 && trophy.TrophyRune != RuneLabel.NONE)
					{
						addItem.rune = trophy.TrophyRune;
						addItem.num6 = trophy.TrophyRuneNum;
					}
					//おかね
					else if(trophy.TrophyMoney > 0)
					{
						addItem.money = trophy.TrophyMoney;
					}
					else
					{
						Debug.LogError("不明なアイテム情報です >> " + trophy.TrophyPresentLabel);
					}
					lorriMex.RLib.AddEx(m_AlltemList, addItem);

					//セーブデータ加算する
					int next_present = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.Trophy_GetNextPresentNo(i);//次の報酬No
					// Written per rank, so the next rank's received test in this loop sees the
					// update.
					lorriMex.SingletonMonoBehaviour<GlobalParam>.I.s.trophyGet[(int)i] = next_present+1;
				}
			}
		}

		lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK, false);
		InitializePresentList();
		// Phase is set after the popup opens, and ITEM_GET_ALL then waits for the list to accept
		// input.
		m_Phase = ePhase.ITEM_GET_ALL;
	}

	/// <summary>
	/// 報酬(リストにあいてむある?)加算
	/// </summary>
	private int _GetStackNum(TrophyPresent pTrophyPresent)
	{
		// Sums what m_AlltemList already holds of the same item, equip or rune as the given
		// reward, or all queued money when the reward includes money.
		int num = 0;
		for(int i = 0; i < m_AlltemList.Count; i++)
		{
			if(pTrophyPresent.TrophyItemNum > 0 && m_AlltemList[i].item != ItemLabel.NONE && pTrophyPresent.TrophyItem == m_AlltemList[i].item)
			{
				num += m_AlltemList[i].num6;
			}
			if(pTrophyPresent.TrophyEquipNum > 0 && m_AlltemList[i].equip != EquipLabel.NONE && pTrophyPresent.TrophyEquip == m_AlltemList[i].equip)
			{
				num += m_AlltemList[i].num6;
			}
			if(pTrophyPresent.TrophyRuneNum > 0 && m_AlltemList[i].rune != RuneLabel.NONE && pTrophyPresent.TrophyRune == m_AlltemList[i].rune)
			{
				num += m_AlltemList[i].num6;
			}
			// Money entries are summed whenever the reward includes money, because money has no
			// label to match.
			if(pTrophyPresent.TrophyMoney > 0 && m_AlltemList[i].money > 0)
			{
				num += m_AlltemList[i].money;
			}
		}
		return	num;
	}
}
