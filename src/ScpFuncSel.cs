/*
 * Runs choice commands from a script line. bSET and bSET_LOCK collect the choice texts into two
 * reused lists, along with a per-choice enabled flag for bSET_LOCK. They then open the select
 * window and, on later calls while the line is in check, poll input. When the window reaches its
 * End state, the chosen text is appended to the save's backlog and the line ends. A later GET
 * command returns the window's 1-based selection, and Initialize clears both lists.
 */
using System.Collections.Generic;
using lorriMex;
using UnityEngine;

public class ScpFuncSel
{
	/// <summary>
	/// Builds the key hints for the current cursor. Confirm is shown disabled only when a lock flag
	/// exists for the selected row and is false; rows outside enableList, as with plain bSET, count
	/// as enabled.
	/// </summary>
	private void KeyAnnounceUpdate()
	{
		int num = ScpSelectWindowManager.I.GetSelectPos();

        bool bEnable = true;

		if (num >= 0 && num < this.enableList.Count)
		{
			bEnable = this.enableList[num];
		}

		UIKeyAnnounce.I.InitInfo();
        UIKeyAnnounce.I.AddInfo(eKeyConfig.A, KeyTextLabel.KEY_CONFIRM, bEnable);
		UIKeyAnnounce.I.AddInfo(KeyIconLabel.K2_UPDOWN, KeyTextLabel.KEY_SELECT);
		UIKeyAnnounce.I.StartAnimation();
	}

	public void Initialize()
	{
		this.messageList.Clear();
		this.enableList.Clear();
	}

	public int func(ScpCopyData scp_data, int line_pos)
	{
		var line = scp_data.line[line_pos];

		// 実行位置(リスト内)をセットして、型以降に進める
		var listPos = line.listPos;
		line.listPos += 2;

		// 選択肢のタイプ
		string lineType = line.list[line.listPos];
		line.listPos++;

		switch (lineType)
		{
			case "bSET":
			case "bSET_LOCK":
				{
					// ここまで進んだら状態を更新する
					if (line.state == eScpLineState.active)
					{
						this.messageList.Clear();
						this.enableList.Clear();

						// Scans tokens up to the CHK_TBL_FUNC2 system string or the end of the
						// list. For bSET_LOCK each text is followed by its flag token, so A TRUE B
						// FALSE gives choices A and B with B locked.
						for (int i = line.listPos; i < line.list.Count; i++)
						{
							if (line.list[i] == ScpManager.I.GeteSystemString(eScpSystem.CHK_TBL_FUNC2))
							{
								break;
							}

							this.messageList.AddEx(line.list[i]);

							if (lineType == "bSET_LOCK")
							{
								i++;
								this.enableList.AddEx(line.list[i] == "TRUE");
							}
						}

						line.listPos = listPos;
						
						if (lineType != "bSET_LOCK")
						{
							ScpSelectWindowManager.I.Initialize(this.messageList, null);
						}
						
						if (lineType == "bSET_LOCK")
						{
							ScpSelectWindowManager.I.Initialize(this.messageList, this.enableList);
						}
						
						this.KeyAnnounceUpdate();

						line.state = eScpLineState.check;
						return 0;
					}

					if (line.state != eScpLineState.check)
					{
						break;
					}

					// 状態がチェック中ならの場合

					line.listPos = listPos;

					if (ScpSelectWindowManager.I.state == ScpSelectWindowManager.eState.Idle)
					{
						// Cursor moves wrap around: with 3 choices, up from row 0 gives -1 and
						// becomes row 2, and down from row 2 gives 3 and becomes row 0. Pressing
						// both directions cancels out.
						if (GameSystem.I.GetPad_Repeat(rPad.U) == true ||
							GameSystem.I.GetPad_Repeat(rPad.D) == true)
						{
							SoundManager.I.PlaySE((int)DF.SE_UI_CSL);

							int skelectIndex = ScpSelectWindowManager.I.GetSelectPos();
							int listMax = ScpSelectWindowManager.I.GetListMax();
							if (GameSystem.I.GetPad_Repeat(rPad.U) == true)
							{
								skelectIndex--;
							}

							if (GameSystem.I.GetPad_Repeat(rPad.D) == true)
							{
								skelectIndex++;
							}

							if (skelectIndex < 0)
							{
								skelectIndex = listMax - 1;
							}

							if (skelectIndex >= listMax)
							{
								skelectIndex = 0;
							}

							ScpSelectWindowManager.I.SetSelectPos(skelectIndex);
							// The hints depend on the row only when lock flags exist, so plain
							// bSET skips the refresh.
							if (this.enableList.Count > 0)
							{
								this.KeyAnnounceUpdate();
							}
						}
						else if (GameSystem.I.GetPad_Trigger(eKeyConfig.A) == true)
						{
							GameSystem.I.PressFlagInit();

							if (this.enableList.Count > 0)
							{
								int skelectIndex = ScpSelectWindowManager.I.GetSelectPos();
								// Confirming a locked row is ignored with no sound, and the window
								// stays idle.
								if (!this.enableList[skelectIndex])
								{
									return 0;
								}
							}

							SoundManager.I.PlaySE((int)DF.SE_OK);
							ScpSelectWindowManager.I.EndAnimation();
						}

						return 0;
					}
					else if (ScpSelectWindowManager.I.state == ScpSelectWindowManager.eState.End)
					{
						int skelectIndex = ScpSelectWindowManager.I.GetSelectPos();

						// Drops the oldest entry first, so a full backlog keeps its size after the
						// choice is added.
						if (GlobalParam.I.s.ScpBackLogList.Count >= DF.BACK_LOG_MAX)
						{
							GlobalParam.I.s.ScpBackLogList.RemoveAt(0);
						}

						GlobalParam.I.s.ScpBackLogList.Add(this.messageList[skelectIndex]);

						ScpManager.I.UpdateKeyAnnounce();
					}
					else
					{
						// Any other window state keeps the line in check and waiting.
						return 0;
					}

					break;
				}
			case "GET":
				{
					line.state = eScpLineState.end;
					// Adds 1 so the first choice returns 1, keeping the result distinct from the 0
					// that every other path returns.
					return ScpSelectWindowManager.I.GetSelectPos() + 1;
				}
			default:
				{
					Debug.LogError("NONE define sel type::" + lineType);
					break;
				}
		}

		// 状態の更新
		line.state = eScpLineState.end;

		return 0;
	}

	/// <summary>
	/// Choice texts of the current select, indexed like the window's rows and read again when the
	/// choice is written to the backlog.
	/// </summary>
	private List<string> messageList = new List<string>(8);

	/// <summary>
	/// Lock flags for bSET_LOCK; the list stays empty for plain bSET.
	/// </summary>
	private List<bool> enableList = new List<bool>(8);
}
