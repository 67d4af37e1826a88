/*
 * Runs one scenario control command from a tokenized script line. It skips two tokens from the
 * line's list position, reads the command name, consumes any arguments, and acts on the scenario,
 * sound, UI and save-data singletons. Commands that must wait for a screen fade work in two
 * stages. While the line is active they start the fade, lock input, mark the line check and return
 * 0. While it is in check they return 0 until the fade is over, and only then release data or set
 * the end flag. Every other path marks the line end, and the method returns 0 in all cases.
 */
using lorriMex;
using UnityEngine;

public class ScpFuncScp
{
	public int func(ScpCopyData scp_data, int line_pos)
	{
		var line = scp_data.line[line_pos];

		// 実行位置(リスト内)をセットして、型以降に進める
		var listPos = line.listPos;
		// The two skipped tokens come before the command name; listPos is saved first so the
		// staged commands can rewind to it.
		line.listPos += 2;

		// シナリオタイプ
		string lineType = line.list[line.listPos];
		line.listPos++;

		switch (lineType)
		{
			case "LINIT"://直書きシナリオのファイル入れ替えコマンド
				{
					// Rewinding means the next call with this line in check re-reads the same
					// command name instead of running past it in the token list.
					line.listPos = listPos;

					// ここまで進んだら状態を更新する
					if (line.state == eScpLineState.active)
					{
						// 自動送りモードだった場合は直書きシナリオ読み込み前に解除しておく
						// バックログ更新中に直書きシナリオを読みこむと誤作動するため
						ScpManager.I.SetBackLogMode(false);
						SoundManager.I.FadeOutBGM(DF.FADE_TIME);
						Scene_System_Behaviour.R.StartFadeOut();
						ScpMessageWindowManager.I.CloseMessage();
						ScpMessageWindowManager.I.ClosePrologue();
						ScpMessageWindowManager.I.SetEndAnimation(eScpBustupDirect.L);
						ScpMessageWindowManager.I.SetEndAnimation(eScpBustupDirect.R);
						UIKeyAnnounce.I.EndAnimation();
						ScpManager.I.SetSkipEnable(false);
						// フェードアウトが終わるまでキー送りを禁止しておく
						ScpManager.I.SetKeyEnable(false);
						// チェック状態へ
						line.state = eScpLineState.check;
						// Returning with the line in check stops here; the release step below runs
						// only on a later call, after the fade started above has finished.
						return 0;
					}

					// A line in any state other than active or check falls straight through to
					// being marked end.
					if (line.state != eScpLineState.check)
					{
						break;
					}

					// ここからは状態がチェック中の場合

					// フェードアウト中だったら進ませない
					if (Scene_System_Behaviour.R.isFade())
					{
						return 0;
					}

					// ファイル差し替え
					// ※ロード画面アイコンが高速回転しているときにシナリオファイルの読み込みに
					// 伴ってメモリの解放があるためカクつきが出るので念の為切っています
					Scene_System_Behaviour.R.SetLoadingMode(true);
					// Once the fade has ended, loading mode is turned on and the loaded script
					// data is released, and the line is then marked end below.
					ScpManager.I.ReleaseData();
					break;

				}
			// Same two-stage flow as LINIT, except that the BGM keeps playing through the fade.
			case "LINIT2"://直書きシナリオのファイル入れ替えコマンド（BGMをフェードアウトしない版）
				{
					line.listPos = listPos;

					// ここまで進んだら状態を更新する
					if (line.state == eScpLineState.active)
					{
						// 自動送りモードだった場合は直書きシナリオ読み込み前に解除しておく
						// バックログ更新中に直書きシナリオを読みこむと誤作動するため
						ScpManager.I.SetBackLogMode(false);
						Scene_System_Behaviour.R.StartFadeOut();
						ScpMessageWindowManager.I.CloseMessage();
						ScpMessageWindowManager.I.ClosePrologue();
						ScpMessageWindowManager.I.SetEndAnimation(eScpBustupDirect.L);
						ScpMessageWindowManager.I.SetEndAnimation(eScpBustupDirect.R);
						UIKeyAnnounce.I.EndAnimation();
						ScpManager.I.SetSkipEnable(false);
						// フェードアウトが終わるまでキー送りを禁止しておく
						ScpManager.I.SetKeyEnable(false);
						// チェック状態へ
						line.state = eScpLineState.check;
						return 0;
					}

					if (line.state != eScpLineState.check)
					{
						break;
					}

					// ここからは状態がチェック中の場合

					// フェードアウト中だったら進ませない
					if (Scene_System_Behaviour.R.isFade())
					{
						return 0;
					}

					// ファイル差し替え
					// ※ロード画面アイコンが高速回転しているときにシナリオファイルの読み込みに
					// 伴ってメモリの解放があるためカクつきが出るので念の為切っています
					Scene_System_Behaviour.R.SetLoadingMode(true);
					ScpManager.I.ReleaseData();
					break;

				}

			// Runs in one call and does not rewind: it leaves loading mode, refreshes the key
			// hints and turns key advance back on after the lock set by the LINIT commands.
			case "LSTART"://ローディング演出でフェードインさせるコマンド
				Scene_System_Behaviour.R.SetLoadingMode(false);
				ScpManager.I.UpdateKeyAnnounce();
				ScpManager.I.SetKeyEnable(true);
				break;

			case "END":
			case "END_WORLD_MAP":
			case "END_STAGE_CLEAR":
			// All four end commands share one flow and differ only in the fade, trophy and end
			// flag they pick.
			case "END_GAME":
				{
					// ここまで進んだら状態を更新する
					if (line.state == eScpLineState.active)
					{
						line.listPos = listPos;
						// 待ち状態へ
						UIKeyAnnounce.I.EndAnimation();
						ScpManager.I.SetSkipEnable(false);
						// フェードアウトが終わるまでキー送りを禁止しておく
						ScpManager.I.SetKeyEnable(false);
						ScpManager.I.SetBackLogMode(false);
						// Only END_WORLD_MAP and END_GAME start a fade here; END and
						// END_STAGE_CLEAR wait in the check stage only on whatever fade isFade
						// already reports.
						if (lineType == "END_WORLD_MAP" || lineType == "END_GAME")
						{
							Scene_System_Behaviour.R.StartFadeOut();
						}
						if (lineType == "END_WORLD_MAP")
						{
							// Records a stage-clear trophy for the current stage, and only for the
							// world-map ending.
							GlobalParam.I.Trophy_SetStageClear(GlobalParam.I.s.StageNow);
						}
						line.state = eScpLineState.check;
						return 0;
					}

					if (line.state != eScpLineState.check)
					{
						break;
					}

					line.listPos = listPos;

					// 状態がチェックならフェードアウトが終わっていれば終わるようにする
					if (Scene_System_Behaviour.R.isFade())
					{
						return 0;
					}

					// 終了する
					ScpManager.I.EndFlag = eScpEnd.END;

					// END keeps the END flag set just above; these checks overwrite it, so
					// END_WORLD_MAP gives WORLD_MAP, END_STAGE_CLEAR gives BATTLE_CLEAR and
					// END_GAME gives ENDING.
					if (lineType == "END_WORLD_MAP")
					{
						ScpManager.I.EndFlag = eScpEnd.WORLD_MAP;
					}

					if (lineType == "END_STAGE_CLEAR")
					{
						ScpManager.I.EndFlag = eScpEnd.BATTLE_CLEAR;
					}

					if (lineType == "END_GAME")
					{
						ScpManager.I.EndFlag = eScpEnd.ENDING;
					}

					break;
				}
			case "WEAPON_VIEW"://武器の表示設定をする
				{
					string enableString = line.list[line.listPos];
					line.listPos++;

					// Only the exact token TRUE turns weapons on; any other text, including
					// lowercase true, turns them off, and the setting is pushed to every loaded
					// character model.
					ScpManager.I.weaponView = enableString == "TRUE";

					foreach (CharaInfo II_Chara in ScpManager.I.characterList.Values)
					{
						II_Chara.Model.SetEquipRendererEnable(ScpManager.I.weaponView);
					}

					break;
				}
			case "MONY"://お金を増やす
				{
					// The amount comes from GetParam at the current token position, and listPos
					// then steps one token past it.
					int num = ScpManager.I.GetParam(line);
					line.listPos++;

					GlobalParam.I.AddMony(num);

					break;
				}
			// The numeric parameter is cast directly to a StageLabel value and stored as the
			// save's current story.
			case "STAGE_STORY_JUMP"://ストーリーをジャンプさせる
				{
					// ストーリーIDを入れる
					GlobalParam.I.s.StageStory = (StageLabel)ScpManager.I.GetParam(line);
					line.listPos++;

					break;
				}
			case "SKIP_START"://スキップ開始(入力を止めない)
				{
					// The argument token is stored as skipLabelName once skipping and key advance
					// have been turned on.
					string addNextSkip = line.list[line.listPos];
					line.listPos++;

					ScpManager.I.SetSkipEnable(true);
					ScpManager.I.UpdateKeyAnnounce();
					// スキップが終わるまでキー送りを禁止しておく
					ScpManager.I.SetKeyEnable(true);

					ScpManager.I.skipLabelName = addNextSkip;

					break;
				}
			// Same as SKIP_START apart from the extra false argument passed to SetSkipEnable.
			case "SKIP_START2"://スキップ開始(スキップボタン長押しでスキップ)
				{
					string addNextSkip = line.list[line.listPos];
					line.listPos++;

					// 第二引数にfalseをいれるとオートで起動、有効にするのはボタン長押し
					ScpManager.I.SetSkipEnable(true, false);
					ScpManager.I.UpdateKeyAnnounce();
					// スキップが終わるまでキー送りを禁止しておく
					ScpManager.I.SetKeyEnable(true);

					ScpManager.I.skipLabelName = addNextSkip;

					break;
				}
			case "SKIP_HIDE"://スキップを隠す
				// Turns skipping off and refreshes the key hints so they reflect the change.
				ScpManager.I.SetSkipEnable(false);
				ScpManager.I.UpdateKeyAnnounce();
				break;

			case "WORLD_MAP_POPUP"://ワールドマップの拠点のポップアップ管理フラグをセット
				{
					// 対象になる拠点の管理番号
					string parkPointLabel = line.list[line.listPos];
					line.listPos++;
					// 対象になる拠点の表示フラグ
					string mapPointFlag = line.list[line.listPos];
					line.listPos++;

					// The label text is resolved through the spreadsheet table, and a missing row
					// or one whose label value is 0 is reported as an error.
					WorldMap DataWorldMap = ExcelDBController.GetDataWorldMap(parkPointLabel);

					if (DataWorldMap == null || (int)DataWorldMap.WorldMapLabel == 0)
					{
						Debug.LogError("ワールドマップポイントラベルが存在しません");
					}

					// The label's integer value indexes the save's popup flag array, and only the
					// exact token TRUE sets the flag.
					GlobalParam.I.s.worldMapPopup[(int)DataWorldMap.WorldMapLabel] = mapPointFlag == "TRUE";
					break;
				}
			case "WORLD_MAP_PATH"://ワールドマップの道のポップアップ管理フラグをセット
				{
					// 対象になるパスの管理番号
					string mapPathLabel = line.list[line.listPos];
					line.listPos++;

					// 対象になるパスの表示フラグ
					string mapPathFlag = line.list[line.listPos];
					line.listPos++;

					// Same lookup and flag rule as WORLD_MAP_POPUP, applied to the save's path
					// flag array.
					WorldMapPath DataWorldMapPath = ExcelDBController.GetDataWorldMapPath(mapPathLabel);

					if (DataWorldMapPath == null || (int)DataWorldMapPath.WorldMapPathLabel == 0)
					{
						Debug.LogError("ワールドマップパスラベルが存在しません");
					}

					GlobalParam.I.s.worldMapPath[(int)DataWorldMapPath.WorldMapPathLabel] = mapPathFlag == "TRUE";

					break;
				}
			default:
				{
					// Unknown command names are only logged, and the line is still marked end
					// below.
					Debug.LogError("NONE define scp type::" + lineType);
					break;
				}
		}

		// 状態の更新
		line.state = eScpLineState.end;

		// Every single-call command and the last stage of each staged command reach the end state
		// set above.
		return 0;
	}
}
