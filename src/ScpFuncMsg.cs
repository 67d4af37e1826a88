/*
 * Runs the message commands of the script interpreter. bPROLOGUE and bSET add the text label to a
 * bounded backlog and, unless skipping, open the window, set a draw sequence and mark the line
 * check. Later calls then wait until MessageSeq is back to IDLE. bCLOSE closes both the message
 * and prologue windows and waits until neither animation is running. With skipFlag set, the
 * backlog is still written but the display and waiting are bypassed, so the line ends in the same
 * call.
 */
using UnityEngine;
using lorriMex;

/// <summary>
/// メッセージシステムコマンド
/// </summary>
public class ScpFuncMsg
{
	/// <summary>
	/// メッセージシステムコマンド
	/// </summary>
	public int func(ScpCopyData scp_data, int line_pos)
	{
		ScpLineData line = scp_data.line[line_pos];
		int process_pos = line.listPos;

		line.listPos += 2;
		string _S = line.list[line.listPos];
		line.listPos++;

		switch (_S)
		{
			case "bPROLOGUE":
				{
					//[bPROLOGUE,prologue_01]
					//再開地点保存
					string name = line.list[line.listPos];

					// bPROLOGUE does not advance past the name; the cursor is rewound in either
					// case.
					if (line.state == eScpLineState.active)
					{
						//設定されていたメッセージを表示
						line.listPos = process_pos;

						// Keeps the backlog at most BACK_LOG_MAX long. For example, with a limit
						// of 3 and 3 entries, the oldest is removed and the new one appended, so
						// the count stays 3.
						if (GlobalParam.I.s.ScpBackLogList.Count >= DF.BACK_LOG_MAX)
						{
							//リストがいっぱいになっていたら古い物から消していく
							GlobalParam.I.s.ScpBackLogList.RemoveAt(0);
						}

						GlobalParam.I.s.ScpBackLogList.Add(name);

						if (ScpManager.I.skipFlag == false)
						{
							// The label is set before the window opens, because SetPrologue reads
							// MessageText.
							ScpManager.I.SetMessageLabelToString(name);
							ScpManager.I.MessageSeq = eMsgSeq.INIT;
							ScpMessageWindowManager.I.SetActive(true);
							ScpMessageWindowManager.I.SetPrologue(name, ScpManager.I.MessageText);
							Scene_Battle_Behaviour.R.Set3DCameraEnabled(false, false);

							// ボタンアナウンス表示
							ScpManager.I.UpdateKeyAnnounce();

							// Moves from INIT to PRO_DRAW once the window is filled.
							ScpManager.I.MessageSeq = eMsgSeq.PRO_DRAW;

							line.state = eScpLineState.check;
							return 0;
						}
					}
					else if (line.state == eScpLineState.check)
					{
						//入力待ちに移行
						if (ScpManager.I.skipFlag == false)
						{
							line.listPos = process_pos;
							// Keeps returning until the message sequence goes back to IDLE; after
							// that the switch falls through and the line ends.
							if (ScpManager.I.MessageSeq != eMsgSeq.IDLE)
							{
								return 0;
							}
						}
					}
				}
				break;

			case "bSET":
				//[bSET,君は正しいことをした]
				//再開地点保存
				{
					string name = line.list[line.listPos];
					line.listPos++;
					line.listPos = process_pos;
					if (line.state == eScpLineState.active)
					{
						if (GlobalParam.I.s.ScpBackLogList.Count >= DF.BACK_LOG_MAX)
						{
							//リストがいっぱいになっていたら古い物から消していく
							GlobalParam.I.s.ScpBackLogList.RemoveAt(0);
						}

						GlobalParam.I.s.ScpBackLogList.Add(name);

						//設定されていたメッセージを表示
						if (ScpManager.I.skipFlag == false)
						{
							// Unlike bPROLOGUE, INIT is set here before the label, and the name
							// text is passed to the window too.
							ScpManager.I.MessageSeq = eMsgSeq.INIT;
							ScpManager.I.SetMessageLabelToString(name);
							ScpMessageWindowManager.I.SetActive(true);
							ScpMessageWindowManager.I.SetMessage(name, ScpManager.I.MessageText, ScpManager.I.NameText);

							// ボタンアナウンス表示
							ScpManager.I.UpdateKeyAnnounce();

							ScpManager.I.MessageSeq = eMsgSeq.MSG_DRAW;

							line.state = eScpLineState.check;
							return 0;
						}
					}
					else if (line.state == eScpLineState.check)
					{
						//入力待ちに移行
						if (ScpManager.I.skipFlag == false && ScpManager.I.MessageSeq != eMsgSeq.IDLE)
						{
							// While not skipping, each call returns until MessageSeq is IDLE; when
							// skipping, the line ends at once.
							return 0;
						}
					}
				}
				break;

			case "bCLOSE":
				//[bCLOSE]
				line.listPos = process_pos;
				if (line.state == eScpLineState.active)
				{
					//終了処理に移行
					if (ScpManager.I.skipFlag == false)
					{
						// Both windows are closed whichever one is open.
						ScpMessageWindowManager.I.CloseMessage(false);
						ScpMessageWindowManager.I.ClosePrologue(false);
						line.state = eScpLineState.check;
						return 0;
					}
				}
				else
				{
					//終了するまでループさせる
					if (ScpMessageWindowManager.I.IsMessageAnimation() == false && ScpMessageWindowManager.I.IsPrologueAnimation() == false)
					{
						// The inner break leaves the switch, so the line is marked end in this
						// same call.
						ScpManager.I.MessageSeq = eMsgSeq.END;
						break;
					}
					return 0;
				}
				break;

			default:
				Debug.LogError("NONE define meg type::" + _S);
				break;
		}

		// パラメータから終了判定
		line.state = eScpLineState.end;

		return 0;
	}
}
