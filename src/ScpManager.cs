/*
 * Runs event scripts loaded from asset bundles, one stack of lines at a time. SetData copies a
 * script's lines, labels and system labels into activeData and activates its first stack. Update
 * calls UpdateFrame each frame, which sends every live line through UpdateLine; that method
 * handles conditionals, gotos, flag assignments and markers itself and passes commands to one
 * handler object per command type. When every line of a stack ends, the next stack is activated. A
 * non-NONE EndFlag tears the script down and changes scene or battle sequence. Pad input (tap,
 * skip, speed toggle, backlog scrolling) comes through UpdateFrameKey and shares MessageSeq,
 * skipFlag and time scale with the runner.
 */
using System.Globalization;
using lorriMex;
using UnityEngine;

[System.Serializable]
public class ScpManager : SingletonMonoBehaviour<ScpManager>
{
	[HideInInspector]
	public readonly string BACK_LOG_OBJECT_PATH = "AEImage/Talk/BackLog/BackLogPrefab";

	[HideInInspector]
	public GameObject backLogObject;

	/// <summary>
	/// SetData sets this back to true each time a new script is loaded.
	/// </summary>
	public bool weaponView = true;

	/// <summary>
	/// When false, Update does nothing and UpdateFrameKey ignores the pad. ClearScpPlay uses that
	/// mode to drive a script by calling UpdateFrame itself in a loop.
	/// </summary>
	private bool m_UseUpdate;

	/// <summary>
	/// SetData clears this, and only SetKeyEnable sets it again, so pad handling stays off for a
	/// new script until some caller enables it.
	/// </summary>
	private bool m_KeyEnabled;

	/// <summary>
	/// Toggled with the X key. While true, Time.timeScale is 1.5 instead of the base scale, and
	/// leaving the backlog restores it. The end of a script turns it off.
	/// </summary>
	private bool m_SpeedUp;

	/// <summary>
	/// Enum-name tables, filled once in OnSelfAwake. Each slot holds a member's name at its integer
	/// value, so script tokens can be matched by string comparison.
	/// </summary>
	private string[] m_eScpSystemString;

	private string[] m_eScpFuncString;

	private string[] m_FlagLabelString;

	/// <summary>
	/// Controls whether the Start button may skip, and whether the skip key icon is shown as
	/// enabled in UpdateKeyAnnounce.
	/// </summary>
	private bool m_SkipEnabled;

	/// <summary>
	/// Read by SkipFunc to decide whether BGM fades out during a skip. SetSkipEnable resets it to
	/// true unless told otherwise.
	/// </summary>
	private bool m_SkipBGMFade = true;

	/// <summary>
	/// True while SkipFunc runs. UpdateFrame returns at once so that only the coroutine advances
	/// the script, and UpdateFunc runs only Msg commands.
	/// </summary>
	[HideInInspector]
	public bool skipFlag;

	/// <summary>
	/// Name of the label SkipFunc jumps to. Only a label placed after the current line position is
	/// accepted.
	/// </summary>
	[HideInInspector]
	public string skipLabelName = "";

	/// <summary>
	/// While non-empty, UpdateLine returns false for a token it does not recognise instead of
	/// logging it. SetData clears it.
	/// </summary>
	[HideInInspector]
	public string JumpScp = "";

	/// <summary>
	/// The running copy of the script. It stays null until the first SetData, and UpdateFrame does
	/// nothing while it is null.
	/// </summary>
	[HideInInspector]
	public ScpCopyData activeData;

	[HideInInspector]
	public bool eventAnnounceHide;

	[HideInInspector]
	public Vector3 cameraMoveStart;

	[HideInInspector]
	public Vector3 cameraMoveEnd;

	/// <summary>
	/// Characters registered by name. GetCharaInfo reads from it, and ReleaseData turns their equip
	/// renderers back on before clearing it.
	/// </summary>
	public System.Collections.Generic.Dictionary<string, CharaInfo> characterList = new System.Collections.Generic.Dictionary<string, CharaInfo>();

	/// <summary>
	/// Characters whose map controllers ReleaseData destroys at script end.
	/// </summary>
	public System.Collections.Generic.List<CharaInfo> createList = new System.Collections.Generic.List<CharaInfo>(32);

	/// <summary>
	/// Effects registered by name. ReleaseData destroys each one and clears the dictionary.
	/// </summary>
	public System.Collections.Generic.Dictionary<string, BattleEffectInfo> effectList = new System.Collections.Generic.Dictionary<string, BattleEffectInfo>();

	/// <summary>
	/// Map events created by the script. On release each is destroyed and also removed from
	/// GlobalParam's MapEventList, so it does not outlive the script.
	/// </summary>
	public System.Collections.Generic.List<MapEventInfo> eventList = new System.Collections.Generic.List<MapEventInfo>(16);

	/// <summary>
	/// Image pages keyed by name. ReleaseData destroys their game objects, and a language change
	/// re-initializes them.
	/// </summary>
	public System.Collections.Generic.Dictionary<string, UIManualPage> imagePrefabList = new System.Collections.Generic.Dictionary<string, UIManualPage>();

	[HideInInspector]
	public Vector3 dspAddRotation = Vector3.zero;

	[HideInInspector]
	public string dspAddRotationDirect = "";

	/// <summary>
	/// Reset to false by SetData and again when a script ends.
	/// </summary>
	[HideInInspector]
	public bool isLInit;

	/// <summary>
	/// Checked after every executed line. Any value other than zero ends the script and picks what
	/// happens next; END is first resolved through GlobalParam.ScpEndFunc.
	/// </summary>
	[HideInInspector]
	public eScpEnd EndFlag = eScpEnd.NONE;

	[HideInInspector]
	public eScpPlaing PlaingFlag = eScpPlaing.NONE;

	/// <summary>
	/// Message state machine. UpdateFrame moves MSG_DRAW to MSG_WAIT once the window reports its
	/// last index, and PRO_DRAW to PRO_WAIT on the next update. A tap in either WAIT state moves it
	/// to IDLE.
	/// </summary>
	public eMsgSeq MessageSeq = eMsgSeq.INIT;

	/// <summary>
	/// Filled by SetMessageLabelToString, and set to null when the label is not found.
	/// </summary>
	public rLanguageText MessageText;

	public rLanguageText NameText;

	/// <summary>
	/// While true, Time.timeScale is 0 and pad input scrolls the backlog instead of driving the
	/// script.
	/// </summary>
	private bool m_BackLogMode;

	/// <summary>
	/// The image page currently shown. If it can scroll, the up and down keys move it by 5 units
	/// per frame.
	/// </summary>
	[HideInInspector]
	public UIManualPage FuncImagePage;

	/// <summary>
	/// Kept between 0 and FuncImageScrollMax by UpdateFrameKey, and reset to 0 after a language
	/// change.
	/// </summary>
	[HideInInspector]
	public float FuncImageScrollPos;

	[HideInInspector]
	public float FuncImageScrollMax;

	[HideInInspector]
	public float waitTime;

	[HideInInspector]
	public float waitStartTime;

	[HideInInspector]
	public float lastRealTime;

	[HideInInspector]
	public float waitRealTime;

	[HideInInspector]
	public int waitStateHash;

	/// <summary>
	/// When equal to 1, a tap is first passed to the wait handler's OnScreenTap before the message
	/// state is checked.
	/// </summary>
	[HideInInspector]
	public int keyPushWait;

	/// <summary>
	/// Stored from SetData's callback argument.
	/// </summary>
	private System.Action m_EndCallback;

	/// <summary>
	/// One handler per command type. UpdateFunc and UpdateLine call each handler's func with
	/// activeData and the line index, and the handler moves that line's listPos and state forward.
	/// </summary>
	private ScpFuncIF scpIF = new ScpFuncIF();

	private ScpFuncMsg scpMsg = new ScpFuncMsg();

	private ScpFuncScp scpScp = new ScpFuncScp();

	private ScpFuncBup scpBup = new ScpFuncBup();

	private ScpFuncMap scpMap = new ScpFuncMap();

	private ScpFuncRur scpRur = new ScpFuncRur();

	private ScpFuncEft scpEft = new ScpFuncEft();

	private ScpFuncChara scpChara = new ScpFuncChara();

	private ScpFuncSnd scpSnd = new ScpFuncSnd();

	private ScpFuncWit scpWit = new ScpFuncWit();

	private ScpFuncDsp scpDsp = new ScpFuncDsp();

	private ScpFuncCsl scpCsl = new ScpFuncCsl();

	private ScpFuncSel scpSel = new ScpFuncSel();

	private ScpFuncFlag scpFlag = new ScpFuncFlag();

	private ScpFuncJmp scpJmp = new ScpFuncJmp();

	private ScpFuncItm scpItm = new ScpFuncItm();

	private ScpFuncObj scpObj = new ScpFuncObj();

	private ScpFuncCam scpCam = new ScpFuncCam();

	private ScpFuncImage scpImg = new ScpFuncImage();

	/// <summary>
	/// Builds the three name tables. The null checks make a second call do nothing.
	/// </summary>
	protected override void OnSelfAwake()
	{
		if (m_eScpSystemString == null)
		{
			m_eScpSystemString = new string[21];
			// Each member's ToString is stored at its integer value. CheckFuncType and
			// ChackFlagList later scan these arrays up to the same counts, 18 and 362.
			for (eScpSystem scpSystem = eScpSystem.CHK_TBL_LBL; (int)scpSystem < 21; scpSystem++)
			{
				m_eScpSystemString[(int)scpSystem] = scpSystem.ToString();
			}
		}
		if (m_eScpFuncString == null)
		{
			m_eScpFuncString = new string[18];
			for (eScpFunc scpFunc = eScpFunc.none; (int)scpFunc < 18; scpFunc++)
			{
				m_eScpFuncString[(int)scpFunc] = scpFunc.ToString();
			}
		}
		if (m_FlagLabelString == null)
		{
			m_FlagLabelString = new string[362];
			for (FlagLabel flagLabel = FlagLabel.NONE; (int)flagLabel < 362; flagLabel++)
			{
				m_FlagLabelString[(int)flagLabel] = flagLabel.ToString();
			}
		}
	}

	/// <summary>
	/// Runs as a coroutine. It waits frame by frame until the message window singleton exists, then
	/// clears the event fade image and disables the backlog list.
	/// </summary>
	private System.Collections.IEnumerator Start()
	{
		while (!SingletonMonoBehaviour<ScpMessageWindowManager>.IsActive())
		{
			yield return null;
		}
		SingletonMonoBehaviour<ScpMessageWindowManager>.I.ClearEventFadeImage();
		Scene_Common_Behaviour.R.backLogList.SetDisable();
	}

	/// <summary>
	/// Frees everything the script created: characters, spawned map controllers, effects, map
	/// events and image pages. Each collection is emptied after its items are handled.
	/// </summary>
	public void ReleaseData()
	{
		foreach (CharaInfo value in characterList.Values)
		{
			value.Model.SetEquipRendererEnable(true);
		}
		characterList.Clear();
		for (int i = 0; i < createList.Count; i++)
		{
			createList[i].DestroyMapCharaController();
		}
		createList.Clear();
		foreach (BattleEffectInfo value2 in effectList.Values)
		{
			value2.Destroy();
		}
		effectList.Clear();
		for (int j = 0; j < eventList.Count; j++)
		{
			eventList[j].Destroy();
			if (SingletonMonoBehaviour<GlobalParam>.I.MapEventList.Contains(eventList[j]))
			{
				SingletonMonoBehaviour<GlobalParam>.I.MapEventList.Remove(eventList[j]);
			}
		}
		eventList.Clear();
		foreach (UIManualPage value3 in imagePrefabList.Values)
		{
			Object.Destroy(value3.gameObject);
		}
		imagePrefabList.Clear();
	}

	/// <summary>
	/// True only while activeData exists and linePos lies in [0, line.Count). InitData's -1, or a
	/// position past the last line, both make it false, and ClearScpPlay relies on that to stop its
	/// loop.
	/// </summary>
	public bool isEnable()
	{
		if (activeData == null)
		{
			return false;
		}
		if (activeData.linePos < 0)
		{
			return false;
		}
		if (activeData.linePos >= activeData.line.Count)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// True only while a message or prologue is being drawn or is waiting for a tap.
	/// </summary>
	public bool isMessageDraw()
	{
		if (!isEnable())
		{
			return false;
		}
		if (MessageSeq == eMsgSeq.MSG_DRAW || MessageSeq == eMsgSeq.PRO_DRAW)
		{
			return true;
		}
		if (MessageSeq == eMsgSeq.MSG_WAIT || MessageSeq == eMsgSeq.PRO_WAIT)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Called once per frame by UpdateFrame. It returns false when nothing is drawn or the state is
	/// already waiting. Otherwise it moves MSG_DRAW to MSG_WAIT once typing has reached the last
	/// character, moves PRO_DRAW to PRO_WAIT at once, and returns true.
	/// </summary>
	public bool MessageUpdate()
	{
		if (!isMessageDraw())
		{
			return false;
		}
		if (MessageSeq == eMsgSeq.MSG_WAIT || MessageSeq == eMsgSeq.PRO_WAIT)
		{
			return false;
		}
		if (MessageSeq == eMsgSeq.MSG_DRAW)
		{
			if (SingletonMonoBehaviour<ScpMessageWindowManager>.I.IsMessageLastIndex())
			{
				MessageSeq = eMsgSeq.MSG_WAIT;
			}
		}
		if (MessageSeq == eMsgSeq.PRO_DRAW)
		{
			MessageSeq = eMsgSeq.PRO_WAIT;
		}
		return true;
	}

	/// <summary>
	/// Handles taps in two stages. During MSG_DRAW a tap finishes the typing; in MSG_WAIT or
	/// PRO_WAIT a tap plays sound effect 15, sets IDLE and plays the window's key-wait end
	/// animation. A tap during PRO_DRAW changes nothing here.
	/// </summary>
	public void OnTapButton()
	{
		if (keyPushWait == 1)
		{
			scpWit.OnScreenTap();
		}
		if (isMessageDraw())
		{
			if (MessageSeq == eMsgSeq.MSG_WAIT || MessageSeq == eMsgSeq.PRO_WAIT)
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE(15, false, 0f, 1f);
				MessageSeq = eMsgSeq.IDLE;
				SingletonMonoBehaviour<ScpMessageWindowManager>.I.KeyWaitEndAnimation();
			}
			else if (MessageSeq == eMsgSeq.MSG_DRAW)
			{
				SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetMessageTypingSkip(true);
			}
		}
	}

	/// <summary>
	/// Also decides whether a later skip fades the BGM; the default resets it to fading.
	/// </summary>
	public void SetSkipEnable(bool flag, bool bgm_fade = true)
	{
		m_SkipEnabled = flag;
		m_SkipBGMFade = bgm_fade;
	}

	/// <summary>
	/// Stops every sound effect before playing the confirm sound. It sets skipFlag before starting
	/// the coroutine, so UpdateFrame stops advancing the script from this point.
	/// </summary>
	public void OnSkipButton()
	{
		SingletonMonoBehaviour<SoundManager>.I.StopAllSE(0f);
		SingletonMonoBehaviour<SoundManager>.I.PlaySE(15, false, 0f, 1f);
		skipFlag = true;
		StartCoroutine(SkipFunc());
	}

	/// <summary>
	/// Fades the screen out and waits for the fade to finish. It then shows loading, closes the
	/// message window and runs every line up to the skip label within this one frame. Finally it
	/// jumps to the label and clears both skip states.
	/// </summary>
	private System.Collections.IEnumerator SkipFunc()
	{
		if (m_SkipBGMFade)
		{
			SingletonMonoBehaviour<SoundManager>.I.FadeOutBGM(DF.FADE_TIME, 0f, false);
		}
		Scene_System_Behaviour.R.StartFadeOut();
		SingletonMonoBehaviour<UIKeyAnnounce>.I.EndAnimation();
		SetBackLogMode(false);
		// The backlog is closed before this wait, because an open backlog leaves Time.timeScale at
		// 0.
		while (Scene_System_Behaviour.R.isFade())
		{
			yield return null;
		}
		Scene_System_Behaviour.R.SetLoadingMode(true, true);
		yield return null;
		_MessageDisable();
		SingletonMonoBehaviour<ScpMessageWindowManager>.I.DeleteObject();
		int linepos = activeData.linePos;
		int num = -1;
		for (int i = 0; i < activeData.label.Count; i++)
		{
			if (!(activeData.label[i].name != skipLabelName) && linepos < activeData.label[i].linePos)
			{
				num = activeData.label[i].linePos;
				break;
			}
		}
		// When no label matches, num stays -1, the loop below can only stop through EndFlag, and
		// the final jump is skipped.
		if (num == -1)
		{
			Debug.LogError("not found " + skipLabelName + " label");
		}
		bool flag = true;
		// Runs stacks the same way UpdateFrame does. Because skipFlag is set, UpdateFunc ends
		// every command except Msg without running it, while ifs, gotos and flag assignments are
		// still evaluated, so flag values come out as if the skipped part had played.
		while (flag)
		{
			linepos = activeData.linePos;
			if (linepos == num)
			{
				break;
			}
			int stackNum = activeData.line[linepos].stackNum;
			bool flag2 = true;
			for (int j = 0; j < stackNum; j++)
			{
				int num2 = linepos + j;
				if (activeData.line[num2].state != 0 && activeData.line[num2].state != eScpLineState.end)
				{
					// A false result means linePos was moved by a goto or a pending jump, so the
					// stack at the new position is activated instead.
					if (!UpdateLine(num2))
					{
						SetStateActive(activeData, activeData.linePos);
						flag2 = false;
						break;
					}
					if (activeData.line[num2].state != eScpLineState.end)
					{
						flag2 = false;
					}
					if (EndFlag != 0)
					{
						flag = false;
					}
				}
			}
			if (flag2)
			{
				SetStateActive(activeData, linepos + stackNum);
			}
		}
		// Sets the position to the label even if the loop stopped there already, and activates its
		// stack.
		if (num >= 0)
		{
			activeData.linePos = num;
			SetStateActive(activeData, activeData.linePos);
		}
		// skipFlag is cleared last, so UpdateFrame only takes over once the position has been
		// fixed.
		SetSkipEnable(false);
		skipFlag = false;
	}

	private void _MessageDisable()
	{
		SingletonMonoBehaviour<ScpMessageWindowManager>.I.DeleteObject();
		SingletonMonoBehaviour<ScpMessageWindowManager>.I.CloseMessage();
		SingletonMonoBehaviour<ScpMessageWindowManager>.I.ClosePrologue();
	}

	/// <summary>
	/// Finds the script's file name from the ScpLabel record and loads the ScpData asset "SCP_" +
	/// FileName from the "scp" bundle. It copies each line, label and system label into a new
	/// ScpCopyData, so execution writes its state and listPos into activeData's entries. Then it
	/// resets all runner state.
	/// </summary>
	public void SetData(ScpLabel label, bool use_update = true, System.Action callback = null)
	{
		Scp data = ExcelDBController.GetData(label);
		SingletonMonoBehaviour<ScpMessageWindowManager>.I.TapWaitEnd();
		string text = "SCP_" + data.FileName;
		string assetBundlePath = Sbt.i + "Assets/AssetBundle/scp/" + text + ".asset";
		ScpData data2 = SingletonMonoBehaviour<GlobalParam>.I.poolRes.Load2Data<ScpData>(assetBundlePath, "scp", text);
		m_UseUpdate = use_update;
		activeData = new ScpCopyData();
		eventAnnounceHide = false;
		m_EndCallback = callback;
		for (int i = 0; i < data2.line.Count; i++)
		{
			RLib.AddEx(activeData.line, data2.line[i].Copy());
		}
		for (int j = 0; j < data2.label.Count; j++)
		{
			RLib.AddEx(activeData.label, data2.label[j].Copy());
		}
		for (int k = 0; k < data2.sys.Count; k++)
		{
			RLib.AddEx(activeData.sys, data2.sys[k].Copy());
		}
		// Order matters: InitData sets linePos to -1 and every line back to init, and only after
		// that does SetStateActive(…, 0) activate the first stack.
		InitData(activeData);
		SetStateActive(activeData, 0);
		JumpScp = "";
		EndFlag = eScpEnd.NONE;
		isLInit = false;
		MessageSeq = eMsgSeq.INIT;
		weaponView = true;
		SingletonMonoBehaviour<ScpMessageWindowManager>.I.Initialize();
		SingletonMonoBehaviour<ScpMessageWindowManager>.I.ClearEventFadeImage();
		Scene_Common_Behaviour.R.backLogList.SetDisable();
		SetSkipEnable(false);
		Scene_Battle_Behaviour.R.battle.ParamReset(eMapReset.CLEN_OPEN);
		// Pad input stays off until SetKeyEnable(true) is called for this script.
		SetKeyEnable(false);
	}

	/// <summary>
	/// If the stage has a clear script, runs it to the end on the spot, with per-frame updates off.
	/// It then copies the current shop and free-stage lists into their "Old" lists.
	/// </summary>
	public void ClearScpPlay(StageLabel label)
	{
		Stage data = ExcelDBController.GetData(label);
		if (data.Clear != 0)
		{
			// With ScpEndFunc at NONE, an END reached by this script resolves to NONE in
			// UpdateFrame, so it changes no scene unless the script sets ScpEndFunc itself.
			SingletonMonoBehaviour<GlobalParam>.I.ScpEndFunc = eScpEnd.NONE;
			// This reuses the manager, replacing activeData and resetting EndFlag, MessageSeq and
			// the other runner state.
			SetData(data.Clear, false);
			// UpdateFrameKey returns early while m_UseUpdate is false, so each call only executes
			// lines. The loop ends when teardown calls InitData (linePos -1) or the position runs
			// past the last line.
			do
			{
				UpdateFrame();
			}
			while (isEnable());
		}
		// Old lists are cleared and rebuilt with the current entries.
		SingletonMonoBehaviour<GlobalParam>.I.s.ShopListOld.Clear();
		for (int i = 0; i < SingletonMonoBehaviour<GlobalParam>.I.s.ShopList.Count; i++)
		{
			RLib.AddEx(SingletonMonoBehaviour<GlobalParam>.I.s.ShopListOld, SingletonMonoBehaviour<GlobalParam>.I.s.ShopList[i]);
		}
		SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageListOld.Clear();
		for (int j = 0; j < SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageList.Count; j++)
		{
			RLib.AddEx(SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageListOld, SingletonMonoBehaviour<GlobalParam>.I.s.FreeStageList[j]);
		}
	}

	/// <summary>
	/// Puts a script back in its start state: linePos -1, so isEnable is false, and every line at
	/// init with listPos 0. It also resets the camera and selection handlers.
	/// </summary>
	public void InitData(ScpCopyData scp_data)
	{
		scp_data.linePos = -1;
		for (int i = 0; i < scp_data.line.Count; i++)
		{
			scp_data.line[i].state = eScpLineState.init;
			scp_data.line[i].listPos = 0;
		}
		scpCam.Initialize();
		scpSel.Initialize();
	}

	public void SetStateActive(ScpCopyData scp_data, int pos)
	{
		// A negative pos, such as -1 from a failed goto, is ignored. linePos then keeps its value,
		// and UpdateFrame stops running while it is negative.
		if (pos < 0)
		{
			return;
		}
		scp_data.linePos = pos;
		// A pos at or past the end is still stored, which is how a script finishes: isEnable turns
		// false.
		if (scp_data.line.Count <= pos)
		{
			return;
		}
		for (int i = 0; i < scp_data.line[pos].stackNum; i++)
		{
			scp_data.line[pos + i].state = eScpLineState.active;
			scp_data.line[pos + i].listPos = 0;
		}
	}

	public void SetKeyEnable(bool flag)
	{
		m_KeyEnabled = flag;
	}

	/// <summary>
	/// Reads the pad at most once per frame, before the lines run. Outside the backlog the if/else
	/// chain allows one action per frame, in this priority: A/B tap, Start skip, X speed toggle, Y
	/// open backlog, then image scrolling and language change.
	/// </summary>
	public void UpdateFrameKey()
	{
		if (!m_UseUpdate || !m_KeyEnabled || !SingletonMonoBehaviour<GameSystem>.IsActive())
		{
			return;
		}
		GameSystem i = SingletonMonoBehaviour<GameSystem>.I;
		if (!i.GetPadEnable())
		{
			return;
		}
		if (!m_BackLogMode)
		{
			if (i.GetPad_Repeat(eKeyConfig.A) || i.GetPad_Repeat(eKeyConfig.B))
			{
				OnTapButton();
			}
			else if (m_SkipEnabled && i.GetPad_Trigger(rPad.Start))
			{
				// Pad press flags are reset before the skip starts.
				i.PressFlagInit();
				OnSkipButton();
			}
			else if (i.GetPad_Trigger(eKeyConfig.X))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK, false, 0f, 1f);
				m_SpeedUp = !m_SpeedUp;
				// The speed toggle and SetBackLogMode use the same formula, so closing the backlog
				// brings back whichever speed was chosen.
				Time.timeScale = (m_SpeedUp ? 1.5f : StaticParam.GetBaseTimeScale());
				UpdateKeyAnnounce();
			}
			else if (i.GetPad_Trigger(eKeyConfig.Y) && SingletonMonoBehaviour<GlobalParam>.I.s.ScpBackLogList.Count > 0)
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_OK, false, 0f, 1f);
				Scene_Common_Behaviour.R.backLogList.StartAnimation(false);
				Scene_Common_Behaviour.R.backLogList.Setup();
				SetBackLogMode(true);
				UpdateKeyAnnounce();
			}
			else
			{
				// Moves the page 5 units per pressed direction, kept between 0 and the page's
				// maximum. Example: position 3 with up held gives -2, which is clamped to 0. When
				// the position changes the method returns, so the language check waits a frame.
				if (FuncImagePage != null && FuncImageScrollMax > 0f)
				{
					float num = FuncImageScrollPos;
					if (i.GetPad_Press(rPad.U))
					{
						num -= 5f;
					}
					if (i.GetPad_Press(rPad.D))
					{
						num += 5f;
					}
					if (num < 0f)
					{
						num = 0f;
					}
					if (num > FuncImageScrollMax)
					{
						num = FuncImageScrollMax;
					}
					if (num != FuncImageScrollPos)
					{
						FuncImageScrollPos = num;
						FuncImagePage.SetScrollPosition(FuncImageScrollPos);
						return;
					}
				}
				// After a language change every page is re-initialized and only FuncImagePage
				// stays active. Its scroll is reset and the scroll key hint is refreshed.
				if (i.FuncLaungageChange() && imagePrefabList.Count > 0)
				{
					foreach (UIManualPage value in imagePrefabList.Values)
					{
						value.Initialize();
						value.SetActive(value == FuncImagePage);
					}
					if (FuncImagePage != null)
					{
						FuncImageScrollPos = 0f;
						FuncImageScrollMax = FuncImagePage.GetMaxScrollSize();
						FuncImagePage.SetScrollPosition(FuncImageScrollPos);
						UpdateKeyAnnounce();
					}
				}
			}
		}
		else
		{
			// Backlog mode: up and down scroll 10 units. L and R page by one viewport, acting on
			// key repeat while either is held. L1 and R1 jump to the top or the end. Each case
			// returns once it has moved the view, and B closes the backlog.
			if ((i.GetPad_Press(rPad.U) || i.GetPad_Press(rPad.D)) && Scene_Common_Behaviour.R.backLogList.GetMaxScrollSize() > 0f)
			{
				float value2 = Scene_Common_Behaviour.R.backLogList.GetScrollPosition();
				float num2 = value2;
				if (i.GetPad_Press(rPad.U))
				{
					num2 -= 10f;
				}
				if (i.GetPad_Press(rPad.D))
				{
					num2 += 10f;
				}
				if (num2 < 0f)
				{
					num2 = 0f;
				}
				if (num2 > Scene_Common_Behaviour.R.backLogList.GetMaxScrollSize())
				{
					num2 = Scene_Common_Behaviour.R.backLogList.GetMaxScrollSize();
				}
				if (num2 != value2)
				{
					value2 = num2;
					Scene_Common_Behaviour.R.backLogList.SetScrollPosition(value2);
					return;
				}
			}
			if ((i.GetPad_Press(rPad.L) || i.GetPad_Press(rPad.R)) && Scene_Common_Behaviour.R.backLogList.GetMaxScrollSize() > 0f)
			{
				float value3 = Scene_Common_Behaviour.R.backLogList.GetScrollPosition();
				float num3 = value3;
				if (i.GetPad_Repeat(rPad.L))
				{
					num3 -= Scene_Common_Behaviour.R.backLogList.GetViewportSize();
				}
				if (i.GetPad_Repeat(rPad.R))
				{
					num3 += Scene_Common_Behaviour.R.backLogList.GetViewportSize();
				}
				if (num3 < 0f)
				{
					num3 = 0f;
				}
				if (num3 > Scene_Common_Behaviour.R.backLogList.GetMaxScrollSize())
				{
					num3 = Scene_Common_Behaviour.R.backLogList.GetMaxScrollSize();
				}
				if (num3 != value3)
				{
					value3 = num3;
					Scene_Common_Behaviour.R.backLogList.SetScrollPosition(value3);
					return;
				}
			}
			if ((i.GetPad_Trigger(eKeyConfig.L1) || i.GetPad_Trigger(eKeyConfig.R1)) && Scene_Common_Behaviour.R.backLogList.GetMaxScrollSize() > 0f)
			{
				float value4 = Scene_Common_Behaviour.R.backLogList.GetScrollPosition();
				float num4 = value4;
				if (i.GetPad_Trigger(eKeyConfig.L1))
				{
					num4 = 0f;
				}
				if (i.GetPad_Trigger(eKeyConfig.R1))
				{
					num4 = Scene_Common_Behaviour.R.backLogList.GetMaxScrollSize();
				}
				if (num4 != value4)
				{
					value4 = num4;
					Scene_Common_Behaviour.R.backLogList.SetScrollPosition(value4);
					return;
				}
			}
			if (i.GetPad_Trigger(eKeyConfig.B))
			{
				lorriMex.SingletonMonoBehaviour<lorriMex.SoundManager>.I.PlaySE((int)DF.SE_CANCEL, false, 0f, 1f);
				SetBackLogMode(false);
				UpdateKeyAnnounce();
			}
		}
	}

	/// <summary>
	/// Does nothing unless the mode actually changes, so EndAnimation is not repeated for redundant
	/// false calls. Opening sets timeScale to 0; closing restores 1.5 or the base scale.
	/// </summary>
	public void SetBackLogMode(bool flag)
	{
		if (m_BackLogMode != flag)
		{
			if (flag)
			{
				Time.timeScale = 0f;
			}
			if (!flag)
			{
				Time.timeScale = (m_SpeedUp ? 1.5f : StaticParam.GetBaseTimeScale());
				Scene_Common_Behaviour.R.backLogList.EndAnimation();
			}
			m_BackLogMode = flag;
		}
	}

	/// <summary>
	/// Rebuilds the key hint bar for the current mode and starts its animation. The fast-forward
	/// hint switches to its remove form while speed-up is on, and the log hint is enabled only when
	/// the backlog list has entries.
	/// </summary>
	public void UpdateKeyAnnounce()
	{
		if (!m_BackLogMode)
		{
			SingletonMonoBehaviour<UIKeyAnnounce>.I.InitInfo(false);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(KeyIconLabel.P, KeyTextLabel.KEY_SKIP, m_SkipEnabled);
			if (!m_SpeedUp)
			{
				SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_EVENT_FAST);
			}
			if (m_SpeedUp)
			{
				SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.X, KeyTextLabel.KEY_EVENT_FAST_REMOVE);
			}
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.Y, KeyTextLabel.KEY_LOG, SingletonMonoBehaviour<GlobalParam>.I.s.ScpBackLogList.Count > 0);
			if (FuncImagePage != null && FuncImageScrollMax > 0f)
			{
				SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(KeyIconLabel.K2_UPDOWN, KeyTextLabel.KEY_SCROLL);
			}
			SingletonMonoBehaviour<GameSystem>.I.AddLaungageChangeKeyAnnounceInfo();
		}
		else
		{
			SingletonMonoBehaviour<UIKeyAnnounce>.I.InitInfo(true);
			SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.B, KeyTextLabel.KEY_BACK);
			// Top and end hints appear only when the backlog can scroll, matching the L1/R1 check
			// in UpdateFrameKey.
			if (Scene_Common_Behaviour.R.backLogList.GetMaxScrollSize() > 0f)
			{
				SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.R1, KeyTextLabel.KEY_END);
				SingletonMonoBehaviour<UIKeyAnnounce>.I.AddInfo(eKeyConfig.L1, KeyTextLabel.KEY_TOP);
			}
		}
		SingletonMonoBehaviour<UIKeyAnnounce>.I.StartAnimation();
	}

	private void Update()
	{
		if (m_UseUpdate)
		{
			UpdateFrame();
		}
	}

	/// <summary>
	/// Runs one frame of the script. It returns early with no script, during a skip, or while a
	/// fade runs during a return to title.
	/// </summary>
	public void UpdateFrame()
	{
		if (activeData == null || skipFlag || (Scene_System_Behaviour.R != null && Scene_System_Behaviour.R.isFade() && SingletonMonoBehaviour<GameSystem>.I.isTitleReturn))
		{
			return;
		}
		if (activeData.linePos < 0)
		{
			return;
		}
		int num = activeData.linePos;
		if (num >= activeData.line.Count)
		{
			return;
		}
		// Input is handled before lines run, so a tap changes MessageSeq before the message
		// handlers see it this frame.
		UpdateFrameKey();
		int stackNum = activeData.line[num].stackNum;
		bool flag = true;
		for (int i = 0; i < stackNum; i++)
		{
			int num2 = num + i;
			// Lines whose state is zero or end are skipped, so only lines still in progress in the
			// stack run again. flag stays true only when every line in the stack has ended.
			if (activeData.line[num2].state != 0 && activeData.line[num2].state != eScpLineState.end)
			{
				// A false result means linePos was moved, by a goto or a pending jump. The new
				// stack is activated and lines after it in the old stack are left alone.
				if (!UpdateLine(num2))
				{
					SetStateActive(activeData, activeData.linePos);
					return;
				}
				if (activeData.line[num2].state != eScpLineState.end)
				{
					flag = false;
				}
				// End of script: the speed and backlog are reset, the message UI is closed, data
				// is released and the script is returned to its start state. After that EndFlag
				// chooses the next step.
				if (EndFlag != 0)
				{
					if (m_SpeedUp)
					{
						m_SpeedUp = false;
						Time.timeScale = StaticParam.GetBaseTimeScale();
					}
					SetBackLogMode(false);
					SingletonMonoBehaviour<ScpMessageWindowManager>.I.ClearEventFadeImage();
					Scene_Common_Behaviour.R.backLogList.SetDisable();
					isLInit = false;
					_MessageDisable();
					SingletonMonoBehaviour<ScpMessageWindowManager>.I.DeleteObject();
					SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetActive(false);
					Scene_Battle_Behaviour.R.battle.ParamReset(eMapReset.CLENRNG);
					ReleaseData();
					InitData(activeData);
					SingletonMonoBehaviour<ScpMessageWindowManager>.I.TapWaitEnd();
					SingletonMonoBehaviour<SoundManager>.I.SetSystemBGMVolume(1f);
					SingletonMonoBehaviour<UIKeyAnnounce>.I.EndAnimation();
					// END means the caller's preset destination in GlobalParam.ScpEndFunc is used.
					if (EndFlag == eScpEnd.END)
					{
						EndFlag = SingletonMonoBehaviour<GlobalParam>.I.ScpEndFunc;
					}
					// ClearScpPlay runs the stage's clear script through this same manager, which
					// resets EndFlag to NONE, so the later checks in this block do not match.
					if (EndFlag == eScpEnd.ENDING)
					{
						ClearScpPlay(SingletonMonoBehaviour<GlobalParam>.I.s.StageNow);
						Scene_System_Behaviour.R.StartFadeOut();
						SingletonMonoBehaviour<SceneBehaviourManager>.I.ChangeScene(eSceneLabel.Ending);
					}
					if (EndFlag == eScpEnd.WORLD_MAP)
					{
						Scene_System_Behaviour.R.SetLoadingMode(true, true);
						ClearScpPlay(SingletonMonoBehaviour<GlobalParam>.I.s.StageNow);
						SingletonMonoBehaviour<GlobalParam>.I.worldMapLoad = false;
						SingletonMonoBehaviour<GlobalParam>.I.s.worldMapZoom = 0f;
						SingletonMonoBehaviour<SceneBehaviourManager>.I.ChangeScene(eSceneLabel.WorldMap);
					}
					if (EndFlag == eScpEnd.BATTLE_START)
					{
						Scene_System_Behaviour.R.SetLoadingMode(true, true);
						Scene_Battle_Behaviour.SEQ.ChangeSeq(5);
					}
					if (EndFlag == eScpEnd.BATTLE_TURN)
					{
						Scene_System_Behaviour.R.SetLoadingMode(false, true);
						Scene_Battle_Behaviour.SEQ.ChangeSeq(9);
					}
					if (EndFlag == eScpEnd.BATTLE_CLEAR)
					{
						Scene_Battle_Behaviour.SEQ.ChangeSeq(17);
					}
					if (EndFlag == eScpEnd.BATTLE_PHASE_CHENGE)
					{
						Scene_Battle_Behaviour.SEQ.ChangeSeq(9);
					}
					if (EndFlag == eScpEnd.TITLE_MAIN)
					{
						SingletonMonoBehaviour<SceneBehaviourManager>.I.ChangeScene(eSceneLabel.Title);
					}
					return;
				}
			}
		}
		if (flag)
		{
			SetStateActive(activeData, num + stackNum);
		}
		if (isMessageDraw())
		{
			MessageUpdate();
		}
	}

	/// <summary>
	/// Sets linePos to a system label's line; with duplicate names the last match wins, since the
	/// loop has no break. It does not activate that stack. An unknown name is logged and leaves
	/// linePos as it was.
	/// </summary>
	public void ChangeSystemLabel(string labelName)
	{
		int num = -1;
		for (int i = 0; i < activeData.sys.Count; i++)
		{
			if (!(activeData.sys[i].name != labelName))
			{
				num = activeData.sys[i].linePos;
			}
		}
		if (num == -1)
		{
			Debug.LogError("not found label >> " + labelName);
		}
		else
		{
			activeData.linePos = num;
		}
	}

	public string GeteSystemString(eScpSystem label)
	{
		return m_eScpSystemString[(int)label];
	}

	/// <summary>
	/// Executes the line's token at listPos, trying in order: a command name, if, goto, a flag
	/// name, stack braces, label and system markers, and finally an unknown token. It returns false
	/// only when the caller must activate the stack at a changed linePos.
	/// </summary>
	private bool UpdateLine(int line_pos)
	{
		ScpLineData scpLineData = activeData.line[line_pos];
		// Commands are passed to UpdateFunc, and the handler decides when the line's state becomes
		// end.
		if (CheckFuncType(line_pos) != 0)
		{
			UpdateFunc(CheckFuncType(line_pos), line_pos);
			return true;
		}
		// The +2 skips the if token and the one after it. scpIF.func evaluates one condition and
		// moves listPos forward. An OR after a true result skips past the closing FUNC2 token; an
		// AND after a false result moves onto it and stops.
		if (scpLineData.list[scpLineData.listPos] == GeteSystemString(eScpSystem.CHK_TBL_IF))
		{
			scpLineData.listPos += 2;
			bool flag = false;
			while (true)
			{
				flag = scpIF.func(activeData, line_pos);
				if (scpLineData.list[scpLineData.listPos] == GeteSystemString(eScpSystem.CHK_TBL_FUNC2))
				{
					scpLineData.listPos++;
					break;
				}
				if (scpLineData.list[scpLineData.listPos] == GeteSystemString(eScpSystem.CHK_TBL_OR))
				{
					if (flag)
					{
						while (scpLineData.list[scpLineData.listPos] != GeteSystemString(eScpSystem.CHK_TBL_FUNC2))
						{
							scpLineData.listPos++;
						}
						scpLineData.listPos++;
						break;
					}
					scpLineData.listPos++;
				}
				else
				{
					if (scpLineData.list[scpLineData.listPos] != GeteSystemString(eScpSystem.CHK_TBL_AND))
					{
						// No FUNC2, OR or AND token: the loop goes on, relying on scpIF.func
						// having moved listPos forward.
						continue;
					}
					if (!flag)
					{
						while (scpLineData.list[scpLineData.listPos] != GeteSystemString(eScpSystem.CHK_TBL_FUNC2))
						{
							scpLineData.listPos++;
						}
						break;
					}
					scpLineData.listPos++;
				}
			}
			// On true, listPos now points past the condition, so a recursive call runs the rest of
			// the line as a new line; a nested if is handled the same way. On false, the whole
			// line ends.
			if (flag)
			{
				return UpdateLine(line_pos);
			}
			scpLineData.state = eScpLineState.end;
			return true;
		}
		if (scpLineData.list[scpLineData.listPos] == GeteSystemString(eScpSystem.CHK_TBL_GO))
		{
			// FuncGoto ends the line and returns the label's line, or -1 when no label matches;
			// UpdateFrame then activates that position.
			activeData.linePos = FuncGoto(activeData, scpLineData);
			return false;
		}
		// A nonzero result means the token named an event flag. The current value is read, passed
		// repeatedly through scpFlag.func until listPos stops moving, and the final value is
		// written back.
		FlagLabel flagLabel = ChackFlagList(scpLineData.list[scpLineData.listPos]);
		if (flagLabel != 0)
		{
			scpLineData.listPos++;
			int param = GetFlagParam(flagLabel);
			int listPos;
			while (true)
			{
				listPos = scpLineData.listPos;
				param = scpFlag.func(activeData, line_pos, param);
				if (listPos == scpLineData.listPos)
				{
					break;
				}
			}
			SetFlagParam(flagLabel, param);
			scpLineData.state = eScpLineState.end;
			return true;
		}
		// Brace and label or system markers carry no action and end at once.
		if (scpLineData.list[scpLineData.listPos] == GeteSystemString(eScpSystem.CHK_TBL_STACK1) || scpLineData.list[scpLineData.listPos] == GeteSystemString(eScpSystem.CHK_TBL_STACK2))
		{
			scpLineData.state = eScpLineState.end;
			return true;
		}
		if (scpLineData.list[scpLineData.listPos] == GeteSystemString(eScpSystem.CHK_TBL_LBL) || scpLineData.list[scpLineData.listPos] == GeteSystemString(eScpSystem.CHK_TBL_SYS))
		{
			scpLineData.state = eScpLineState.end;
			return true;
		}
		// While a script jump is pending, an unrecognised token makes the caller activate the
		// current stack again instead of logging an error.
		if (JumpScp.Length > 0)
		{
			return false;
		}
		// Builds a readable text of every token for the error log. Known tokens become operators
		// or keywords, and the other tokens are listed with commas.
		string text = "";
		for (int i = 0; i < scpLineData.list.Count; i++)
		{
			string text2 = scpLineData.list[i];
			if (text2 == GeteSystemString(eScpSystem.CHK_TBL_LBL))
			{
				text += "<<lbl>> ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_SYS))
			{
				text += "<<sys>> ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_IF))
			{
				text += "if ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_GO))
			{
				text += "goto ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_FUNC1))
			{
				text += " ( ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_FUNC2))
			{
				text += " ) ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_ADD))
			{
				text += " + ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_SUB))
			{
				text += " - ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_MUL))
			{
				text += " * ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_DIV))
			{
				text += " / ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_ROBIG))
			{
				text += " <= ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_LOBIG))
			{
				text += " >= ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_NG))
			{
				text += " != ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_OK))
			{
				text += " == ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_SET))
			{
				text += " = ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_RBIG))
			{
				text += " < ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_LBIG))
			{
				text += " > ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_STACK1))
			{
				text += "{ ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_STACK2))
			{
				text += "} ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_AND))
			{
				text += " && ";
			}
			else if (text2 == GeteSystemString(eScpSystem.CHK_TBL_OR))
			{
				text += " || ";
			}
			else
			{
				text = text + text2 + ", ";
			}
		}
		// The unknown line is ended anyway, so the script goes on.
		Debug.LogError("unknown ScpFunc :: " + text);
		scpLineData.state = eScpLineState.end;
		return true;
	}

	/// <summary>
	/// Linear search of the 18 command names. Index 0 is none, so a token that is not a command, or
	/// the literal name of member 0, returns none.
	/// </summary>
	public eScpFunc CheckFuncType(int line_pos)
	{
		int listPos = activeData.line[line_pos].listPos;
		string text = activeData.line[line_pos].list[listPos];
		for (int i = 0; i < 18; i++)
		{
			if (text == m_eScpFuncString[i])
			{
				return (eScpFunc)i;
			}
		}
		return eScpFunc.none;
	}

	/// <summary>
	/// While skipping, every command except Msg is ended without running its handler. Any type not
	/// matched, skipping or not, is ended here too. UpdateLine ignores the returned value.
	/// </summary>
	public int UpdateFunc(eScpFunc func_type, int line_pos)
	{
		if (!skipFlag)
		{
			if (func_type == eScpFunc.Rur)
			{
				return scpRur.func(activeData, line_pos);
			}
			if (func_type == eScpFunc.Scp)
			{
				return scpScp.func(activeData, line_pos);
			}
			if (func_type == eScpFunc.Bup)
			{
				return scpBup.func(activeData, line_pos);
			}
			if (func_type == eScpFunc.Map)
			{
				return scpMap.func(activeData, line_pos);
			}
			if (func_type == eScpFunc.Chara)
			{
				return scpChara.func(activeData, line_pos);
			}
			if (func_type == eScpFunc.Snd)
			{
				return scpSnd.func(activeData, line_pos);
			}
			if (func_type == eScpFunc.Wit)
			{
				return scpWit.func(activeData, line_pos);
			}
			if (func_type == eScpFunc.Dsp)
			{
				return scpDsp.func(activeData, line_pos);
			}
			if (func_type == eScpFunc.Csl)
			{
				return scpCsl.func(activeData, line_pos);
			}
			if (func_type == eScpFunc.Sel)
			{
				return scpSel.func(activeData, line_pos);
			}
			if (func_type == eScpFunc.Jmp)
			{
				return scpJmp.func(activeData, line_pos);
			}
			if (func_type == eScpFunc.Itm)
			{
				return scpItm.func(activeData, line_pos);
			}
			if (func_type == eScpFunc.Eft)
			{
				return scpEft.func(activeData, line_pos);
			}
			if (func_type == eScpFunc.Obj)
			{
				return scpObj.func(activeData, line_pos);
			}
			if (func_type == eScpFunc.Cam)
			{
				return scpCam.func(activeData, line_pos);
			}
			if (func_type == eScpFunc.Img)
			{
				return scpImg.func(activeData, line_pos);
			}
		}
		if (func_type == eScpFunc.Msg)
		{
			return scpMsg.func(activeData, line_pos);
		}
		activeData.line[line_pos].state = eScpLineState.end;
		return 0;
	}

	public FlagLabel ChackFlagList(ScpLineData pLine)
	{
		return ChackFlagList(pLine.list[pLine.listPos]);
	}

	/// <summary>
	/// Scans all 362 flag names and returns the first match, or NONE when nothing matches.
	/// </summary>
	public FlagLabel ChackFlagList(string data)
	{
		for (int i = 0; i < 362; i++)
		{
			if (m_FlagLabelString[i] == data)
			{
				return (FlagLabel)i;
			}
		}
		return FlagLabel.NONE;
	}

	public int GetParam(ScpLineData pLine)
	{
		return GetParam(pLine, pLine.listPos);
	}

	/// <summary>
	/// A flag name resolves to that flag's current value; any other token is parsed as an
	/// invariant-culture integer. Example: "12" gives 12, while "abc" logs an error and gives 0.
	/// </summary>
	public int GetParam(ScpLineData pLine, int listPos)
	{
		string text = pLine.list[listPos];
		FlagLabel flagLabel = ChackFlagList(text);
		if (flagLabel != 0)
		{
			return GetFlagParam(flagLabel);
		}
		try
		{
			return int.Parse(text, CultureInfo.InvariantCulture);
		}
		catch
		{
			Debug.LogError(Sbt.i + "変換出来ない数値です :: " + text);
			return 0;
		}
	}

	public float GetParamFloat(ScpLineData pLine)
	{
		return GetParamFloat(pLine, pLine.listPos);
	}

	/// <summary>
	/// Same lookup as GetParam, but parses a float; a flag's integer value is widened to float.
	/// </summary>
	public float GetParamFloat(ScpLineData pLine, int listPos)
	{
		string text = pLine.list[listPos];
		FlagLabel flagLabel = ChackFlagList(text);
		if (flagLabel != 0)
		{
			return GetFlagParam(flagLabel);
		}
		try
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}
		catch
		{
			Debug.LogError(Sbt.i + "変換出来ない数値です :: " + text);
			return 0f;
		}
	}

	/// <summary>
	/// Flags live in GlobalParam's Scp_EventFlag4, indexed by the enum's integer value, so their
	/// values persist across scripts.
	/// </summary>
	public int GetFlagParam(FlagLabel FlagID)
	{
		return SingletonMonoBehaviour<GlobalParam>.I.s.Scp_EventFlag4[(int)FlagID];
	}

	public void SetFlagParam(FlagLabel FlagID, int val)
	{
		SingletonMonoBehaviour<GlobalParam>.I.s.Scp_EventFlag4[(int)FlagID] = val;
	}

	/// <summary>
	/// An unknown name is logged, but the indexer still runs, so it then throws
	/// KeyNotFoundException.
	/// </summary>
	public CharaInfo GetCharaInfo(string regist_name)
	{
		if (!characterList.ContainsKey(regist_name))
		{
			Debug.LogError("登録されていない名前です >> " + regist_name);
		}
		return characterList[regist_name];
	}

	public BattleEffectInfo GetEffectInfo(string regist_name)
	{
		if (!effectList.ContainsKey(regist_name))
		{
			Debug.LogError("登録されていない名前です >> " + regist_name);
		}
		return effectList[regist_name];
	}

	private int FuncGoto(ScpCopyData scp_data, ScpLineData pLine)
	{
		pLine.listPos += 2;
		pLine.state = eScpLineState.end;
		int num = -1;
		for (int i = 0; i < scp_data.label.Count; i++)
		{
			if (!(scp_data.label[i].name != pLine.list[pLine.listPos]))
			{
				num = scp_data.label[i].linePos;
				break;
			}
		}
		if (num == -1)
		{
			Debug.LogError("goto先のラベル名が不明です >> " + pLine.list[pLine.listPos]);
		}
		pLine.listPos++;
		return num;
	}

	public void SetMessageLabelToString(string label_string)
	{
		// Both texts are cleared first, so a label found in neither table leaves them null after
		// the error is logged.
		MessageText = null;
		NameText = null;
		ScpText1 dataScpText = ExcelDBController.GetDataScpText1(label_string);
		if (dataScpText != null)
		{
			MessageText = dataScpText.text;
			NameText = dataScpText.nametext;
			return;
		}
		// Checked only when the first text table has no entry for the label.
		ScpText2 dataScpText2 = ExcelDBController.GetDataScpText2(label_string);
		if (dataScpText2 != null)
		{
			MessageText = dataScpText2.text;
			NameText = dataScpText2.nametext;
		}
		else
		{
			Debug.LogError(Sbt.i + "不明なメッセージラベルです = " + label_string);
		}
	}
}
