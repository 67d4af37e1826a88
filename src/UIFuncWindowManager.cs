/*
 * Queues pickup and message notifications and shows them as a stack of pooled UIFuncWindow rows.
 * GetItem adds an item, equipment or rune to GlobalParam and queues or merges a ParamInfo, while
 * SetParam queues plain text; both go into m_StackList. Update returns finished rows from
 * m_UseList to m_HideList. At most once every m_DelayInitTime seconds, it fills a free row from
 * the head of the queue, starts it at y 0 and pushes the rows already shown down by m_FuncSize.
 * Awake prefills the pool, which grows when empty, and every created row is tracked in
 * m_CreatePrefab for OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using lorriMex;

//***
//ファンクションウィンドウマネジャー
//***
public class UIFuncWindowManager : MonoBehaviour
{
	//状態を表示するウィンドウ数(30ぐらいが妥当)
	public int funcWindowStackMax = 20;

	//プレファブたち
	public UIFuncWindow funcWindowObject;

	//生成した際に一時的に入れておく場所
	private List<UIFuncWindow> m_CreatePrefab	= new List<UIFuncWindow>(64);

	//使用中プレハブを入れておくリスト
	private List<UIFuncWindow> m_UseList		= new List<UIFuncWindow>(64);

	//使用していないプレハブを入れておくリスト
	private List<UIFuncWindow> m_HideList		= new List<UIFuncWindow>(64);

	//StackInfoリスト
	private List<ParamInfo> m_StackList = new List<ParamInfo>(64);

	//削除予定リスト
	private List<UIFuncWindow> m_DelList		= new List<UIFuncWindow>(64);

	//タイムカウント
	private float			m_DelayTime;

	//新規ファンクションウィンドウ 初回表示遅延時間(秒)
	private const float		m_DelayInitTime		= 0.4f;

	//ファンクションウィンドウ 表示時間(秒)
	private const float		m_ViewWaitTime		= 1.0f;

	//ファンクションウィンドウの大きさ
	private const float		m_FuncSize			= 36.0f;

	//初期化したかどうか
	private bool			m_Initialized;

	//***
	//Awake関数
	//***
	private void Awake()
	{
		//初期化済み防止
		if (m_Initialized)
		{
			return;
		}

		m_Initialized = true;

		//プレファブ生成
		for (int i = 0; i < funcWindowStackMax; i++)
		{
			// Each pre-created row takes this manager's layer and starts hidden.
			UIFuncWindow funcWindow = RLib.Instantiate<UIFuncWindow>(funcWindowObject, this.transform, false).GetComponent<UIFuncWindow>();
			funcWindow.SetLayerRecursively(this.gameObject.layer);
			funcWindow.Hide();
			m_CreatePrefab.AddEx(funcWindow);
			m_HideList.AddEx(funcWindow);
		}
	}

	//***
	//OnDestroy関数：破棄された際に呼ばれる
	//***
	private void OnDestroy()
	{
		//ファンクションウィンドウを破棄
		for (int i = 0; i < m_CreatePrefab.Count; i++)
		{
			Destroy(m_CreatePrefab[i]);
			m_CreatePrefab[i] = null;
		}
		m_CreatePrefab.Clear();
	}

	//***
	//ファンクションウィンドウが積まれているかどうか
	//***
	public bool IsBusy()
	{
		// Counts only rows on screen, so queued entries that have not been shown yet do not make
		// this true.
		return (0 < m_UseList.Count);
	}

	//***
	//アイテム取得時にStack表示関数
	//***
	public void GetItem(ItemInfo pInfo)
	{
		// Item, equip and rune are each checked separately, so one ItemInfo with several labels
		// set queues up to three entries, each with the same count.
		if (pInfo.item != ItemLabel.NONE && 0 < pInfo.num6)
		{
			GetItem(pInfo.item, pInfo.num6);
		}
		if (pInfo.equip != EquipLabel.NONE && 0 < pInfo.num6)
		{
			GetItem(pInfo.equip, pInfo.num6);
		}
		if (pInfo.rune != RuneLabel.NONE && 0 < pInfo.num6)
		{
			GetItem(pInfo.rune, pInfo.num6);
		}
	}

	//***
	//アイテム取得時にStack表示関数
	//***
	public void GetItem(ItemLabel _label, int _num)
	{
		// Only a zero count is skipped; the amount is added to GlobalParam on every call, even
		// when it merges into an entry already queued.
		if (_num == 0)
		{
			return;
		}

		//アイテムを取得
		SingletonMonoBehaviour<GlobalParam>.I.AddHave(_label, _num);

		//同じ情報が積まれているか確認
		for (int i = 0; i < m_StackList.Count; i++)
		{
			// ParamInfo is a class, so this increments the queued entry itself: picking up 2 then
			// 3 of one item before its row appears gives a single row showing 5. Entries already
			// on screen have left the queue and are not merged.
			ParamInfo info = m_StackList[i];
			if (info.item == _label)
			{
				//数値のみ更新
				info.num += _num;
				return;
			}
		}

		//新規登録
		m_StackList.AddEx(new ParamInfo(_label, _num));
	}
	public void GetItem(EquipLabel _label, int _num)
	{
		if (_num == 0)
		{
			return;
		}

		//アイテムを取得
		SingletonMonoBehaviour<GlobalParam>.I.AddHave(_label, _num);

		//同じ情報が積まれているか確認
		for (int i = 0; i < m_StackList.Count; i++)
		{
			// Same merge as the item overload, matched on the equipment label.
			ParamInfo info = m_StackList[i];
			if (info.equip == _label)
			{
				//数値のみ更新
				info.num += _num;
				return;
			}
		}

		//新規登録
		m_StackList.AddEx(new ParamInfo(_label, _num));
	}
	public void GetItem(RuneLabel _label, int _num)
	{
		if (_num == 0)
		{
			return;
		}

		//アイテムを取得
		SingletonMonoBehaviour<GlobalParam>.I.AddHave(_label, _num);

		//同じ情報が積まれているか確認
		for (int i = 0; i < m_StackList.Count; i++)
		{
			// Same merge as the item overload, matched on the rune label.
			ParamInfo info = m_StackList[i];
			if (info.rune == _label)
			{
				//数値のみ更新
				info.num += _num;
				return;
			}
		}

		//新規登録
		m_StackList.AddEx(new ParamInfo(_label, _num));
	}
	//***
	//ファンクションウィンドウに表示するStack情報を保存する関数
	//***
	public void SetParam(SystemTextLabel set_string, BaseIconLabel icon_label = BaseIconLabel.NONE, int num = -1)
	{
		// The default num of -1 keeps the row's count hidden, and the entry is shown after
		// everything already queued.
		m_StackList.AddEx(new ParamInfo(set_string, icon_label, num));
	}

	public void SetParam(rLanguageText languageText, BaseIconLabel icon_label = BaseIconLabel.NONE, int num = -1)
	{
		m_StackList.AddEx(new ParamInfo(languageText, icon_label, num));
	}

	public void SetParam(string set_string, BaseIconLabel icon_label = BaseIconLabel.NONE, int num = -1)
	{
		m_StackList.AddEx(new ParamInfo(new rLanguageText(set_string, set_string), icon_label, num));
	}

	//***
	//表示中のファンクションウィンドウの停止処理と、Stackの停止処理
	//***
	public void StopAll()
	{
		// Hides every on-screen row, returns it to the free pool and drops all queued entries; the
		// delay timer is left as it is.
		for(int i = 0; i < m_UseList.Count; i++)
		{
			m_UseList[i].Hide();
			m_HideList.AddEx(m_UseList[i]);
		}
		m_UseList.Clear();
		m_StackList.Clear();
	}

	//***
	//Update関数
	//***
	private void Update()
	{
		//待たれなくなったら消し処理
		if (0 < m_UseList.Count)
		{
			// Finished rows are collected first and removed in a second pass, so m_UseList is not
			// changed while it is being iterated.
			m_DelList.Clear();
			for(int i = 0; i < m_UseList.Count; i++)
			{
				if (!m_UseList[i].GetActive())
				{
					m_UseList[i].Hide();
					m_DelList.AddEx(m_UseList[i]);
				}
			}
		}

		//実際に消す処理
		if (0 < m_DelList.Count)
		{
			for (int i = 0; i < m_DelList.Count; i++)
			{
				m_UseList.Remove(m_DelList[i]);
				m_HideList.AddEx(m_DelList[i]);
			}
			m_DelList.Clear();
		}

		//タイムカウント
		if (0.0f < m_DelayTime)
		{
			m_DelayTime -= Time.deltaTime;
		}

		// A new row appears only when the queue is non-empty and the delay has run out, so rows
		// start at least 0.4 seconds apart.
		if (0 < m_StackList.Count && m_DelayTime <= 0.0f)
		{
			//ファンクションウィンドウ生成処理
			UIFuncWindow funcWindow;
			if (m_HideList.Count <= 0)
			{
				// An empty pool grows by one row instead of waiting for a row to free up.
				UIFuncWindow prefab = RLib.Instantiate<UIFuncWindow>(funcWindowObject, this.transform, false).GetComponent<UIFuncWindow>();
				prefab.Hide();
				m_CreatePrefab.AddEx(prefab);
				m_HideList.AddEx(prefab);
			}
			funcWindow = m_HideList[0];

			//Stack積まれている場合(通常処理)
			if (0 < m_StackList.Count)
			{
				// The entry kind is chosen in the order item, equipment, rune, then text; for the
				// first three, names and icons come from ExcelDBController and name colours from
				// GlobalParam.
				if (m_StackList[0].item != ItemLabel.NONE)
				{
					Item item = ExcelDBController.GetData(m_StackList[0].item);
					funcWindow.SetName(item.ItemName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(m_StackList[0].item));
					funcWindow.SetNum(m_StackList[0].num);
					funcWindow.SetIcon(item.IconName);
				}
				else if (m_StackList[0].equip != EquipLabel.NONE)
				{
					Equip item = ExcelDBController.GetData(m_StackList[0].equip);
					funcWindow.SetName(item.EquipName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(m_StackList[0].equip));
					funcWindow.SetNum(m_StackList[0].num);
					// Equipment uses the first of its icon names.
					funcWindow.SetIcon(item.IconName[0]);
				}
				else if (m_StackList[0].rune != RuneLabel.NONE)
				{
					Rune item = ExcelDBController.GetData(m_StackList[0].rune);
					funcWindow.SetName(item.RuneName, SingletonMonoBehaviour<GlobalParam>.I.GetNameColor(m_StackList[0].rune));
					funcWindow.SetNum(m_StackList[0].num);
					funcWindow.SetIcon(item.IconName);
				}
				else
				{
					funcWindow.SetName(m_StackList[0].languageText, SetColorLabel.COLOR_TXT_WHITE);
					funcWindow.SetNum(m_StackList[0].num);
					funcWindow.SetIcon(m_StackList[0].iconLabel);
				}
				m_StackList.RemoveAt(0);
			}

			//ヒエラルキー順を最後に設定
			funcWindow.transform.SetAsLastSibling();

			//初期化処理
			funcWindow.Initialize();

			//開始
			funcWindow.StartAnimation(true, 1.0f);


			//座標移動先を今より指定した座標数分下に下げる
			for(int j = 0; j < m_UseList.Count; j++)
			{
				// Each new row starts at y 0 and every row already shown moves its target down 36,
				// so three rows settle at 0, -36 and -72 with the newest at the top.
				m_UseList[j].targetPosition = m_UseList[j].targetPosition - m_FuncSize;
			}

			//処理管理を移動
			m_HideList.Remove(funcWindow);
			// The row moves from the free pool to the in-use list, and the 0.4 second delay starts
			// again.
			m_UseList.AddEx(funcWindow);

			//遅延時間を設定
			m_DelayTime = m_DelayInitTime;
		}
	}

	//***
	//一つのパラメータに表示する情報をまとめたクラス
	//***
	public class ParamInfo
	{
		/// <summary>
		/// A queued entry uses exactly one of item, equip, rune or languageText, and its
		/// constructor sets the others to NONE or null; Update relies on this to choose how to fill
		/// the row.
		/// </summary>
		public ItemLabel item;
		public EquipLabel equip;
		public RuneLabel rune;
		public rLanguageText languageText;
		public int num;
		public BaseIconLabel iconLabel;

		//***
		//コンストラクタ
		//***
		public ParamInfo(ItemLabel _label, int _num)
		{
			this.item = _label;
			this.equip = EquipLabel.NONE;
			this.rune = RuneLabel.NONE;
			this.languageText = null;
			this.iconLabel = BaseIconLabel.NONE;
			this.num = _num;
		}

		public ParamInfo(EquipLabel _label, int _num)
		{
			this.item = ItemLabel.NONE;
			this.equip = _label;
			this.rune = RuneLabel.NONE;
			this.languageText = null;
			this.iconLabel = BaseIconLabel.NONE;
			this.num = _num;
		}

		public ParamInfo(RuneLabel _label, int _num)
		{
			this.item = ItemLabel.NONE;
			this.equip = EquipLabel.NONE;
			this.rune = _label;
			this.languageText = null;
			this.iconLabel = BaseIconLabel.NONE;
			this.num = _num;
		}

		//***
		//コンストラクタ
		//***
		public ParamInfo(SystemTextLabel _label, BaseIconLabel _icon_label, int _num)
		{
			this.item = ItemLabel.NONE;
			this.equip = EquipLabel.NONE;
			this.rune = RuneLabel.NONE;
			// The text is looked up when the entry is queued, not when it is shown.
			this.languageText = ExcelDBController.GetData(_label).text;
			this.iconLabel = _icon_label;
			this.num = _num;
		}

		public ParamInfo(rLanguageText _languageText, BaseIconLabel _icon_label, int _num)
		{
			this.item = ItemLabel.NONE;
			this.equip = EquipLabel.NONE;
			this.rune = RuneLabel.NONE;
			this.languageText = _languageText;
			this.iconLabel = _icon_label;
			this.num = _num;
		}
	}
}
