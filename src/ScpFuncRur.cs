/*
 * Turns rule commands into entries on the rule data. PLAYER, MPOS, BLOCK and DEAD_PLAY append to
 * the collections of GlobalParam.ScpRule. The FORCE variants append reinforcement entries to
 * GlobalParam.s.AddCharaList unless their number is already recorded. Every command finishes in
 * one call and the line is always marked end. The FORCE variants share one layout (flag list,
 * trigger value, no, x, y, direction) and differ in which trigger field the value fills: turn,
 * rest_num or dead_chara. The other trigger fields are set to -1, except that FORCE and FORCE_SP
 * set dead_chara to 0 or 1.
 */
using UnityEngine;
using lorriMex;

/// <summary>
/// ルールシステムコマンド
/// </summary>
public class ScpFuncRur
{
	/// <summary>
	/// ルールシステムコマンド
	/// </summary>
	public int func(ScpCopyData scp_data, int line_pos)
	{
		ScpLineData line = scp_data.line[line_pos];
		SCP_RULE_DATA _rule = GlobalParam.I.ScpRule;
		// Skips two tokens to reach the command word, as the other command handlers do.
		line.listPos += 2;

		string _S = line.list[line.listPos];
		line.listPos++;

		switch (_S)
		{
			case "PLAYER":
				//[PLAYER,chara_002,1,1,UP]
				//[PLAYER,label,x,y,direct]
				{
					RuleForceInfo data = new RuleForceInfo();

					string chara_name = line.list[line.listPos];
					line.listPos++;
					Chara chara = ExcelDBController.GetDataChara(chara_name);
					// Stores only the table label of the named character.
					data.label = chara.CharaLabel;

					data.x = ScpManager.I.GetParam(line);
					line.listPos++;

					data.y = ScpManager.I.GetParam(line);
					line.listPos++;

					string direct = line.list[line.listPos];
					line.listPos++;
					// If none of the four words matches, data.direct keeps its initial value.
					if (direct == "UP") { data.direct = eDirect.U; }
					if (direct == "RIGHT") { data.direct = eDirect.R; }
					if (direct == "DOWN") { data.direct = eDirect.D; }
					if (direct == "LEFT") { data.direct = eDirect.L; }

					//追加
					RLib.AddEx<RuleForceInfo>(_rule.ForceList, data);
				}
				break;

			case "FORCE":
			case "FORCE_SP":
				//[FORCE,chara_0001,1,0,1,1,UP]
				//[FORCE,bFormatData,label_List,turn,no,chara_x,chara_y,direct]
				{
					RuleAddCharaInfo data = new RuleAddCharaInfo();

					//フラグ判定
					data.flag = ScpManager.I.ChackFlagList(line);
					line.listPos++;

					//キャラ情報
					data.turn = ScpManager.I.GetParam(line);
					line.listPos++;

					data.no = ScpManager.I.GetParam(line);
					line.listPos++;

					data.x = ScpManager.I.GetParam(line);
					line.listPos++;

					data.y = ScpManager.I.GetParam(line);
					line.listPos++;

					string direct = line.list[line.listPos];
					line.listPos++;
					if (direct == "UP") { data.direct = eDirect.U; }
					if (direct == "RIGHT") { data.direct = eDirect.R; }
					if (direct == "DOWN") { data.direct = eDirect.D; }
					if (direct == "LEFT") { data.direct = eDirect.L; }

					//その他
					data.dead_chara = -1;
					data.rest_num = -1;
					// dead_chara is 0 for FORCE and 1 for FORCE_SP; otherwise the two commands are
					// parsed the same way.
					if (_S == "FORCE") { data.dead_chara = 0; }
					else { data.dead_chara = 1; }

					data.func_end = false;

					// 過去に増援を呼んでいた場合はスルー
					if (GlobalParam.I.AddCharaContains(data.no))
					{
						// This break leaves the switch, so a number already called is not added
						// again, and the line still ends.
						break;
					}

					//追加
					RLib.AddEx<RuleAddCharaInfo>(GlobalParam.I.s.AddCharaList, data);
				}
				break;

			case "FORCE_VOL":
				//[FORCE_VOL,chara_0001,0,1,1,1,UP]
				//[FORCE_VOL,bFormatData,label_List,rest_num,no,chara_x,chara_y,direct]
				{
					RuleAddCharaInfo data = new RuleAddCharaInfo();

					//フラグ判定
					data.flag = ScpManager.I.ChackFlagList(line);
					line.listPos++;

					//キャラ情報
					data.rest_num = ScpManager.I.GetParam(line);
					line.listPos++;

					data.no = ScpManager.I.GetParam(line);
					line.listPos++;

					data.x = ScpManager.I.GetParam(line);
					line.listPos++;

					data.y = ScpManager.I.GetParam(line);
					line.listPos++;

					string direct = line.list[line.listPos];
					line.listPos++;
					if (direct == "UP") { data.direct = eDirect.U; }
					if (direct == "RIGHT") { data.direct = eDirect.R; }
					if (direct == "DOWN") { data.direct = eDirect.D; }
					if (direct == "LEFT") { data.direct = eDirect.L; }

					//その他
					data.turn = -1;
					data.dead_chara = -1;

					data.func_end = false;

					// 過去に増援を呼んでいた場合はスルー
					if (GlobalParam.I.AddCharaContains(data.no))
					{
						break;
					}

					//追加
					RLib.AddEx<RuleAddCharaInfo>(GlobalParam.I.s.AddCharaList, data);
				}
				break;

			case "FORCE_ASN":
				//[FORCE_ASN,chara_0001,1,2,3,1,UP]
				//[FORCE_ASN,bFormatData,label_List,dead_chara,no,chara_x,chara_y,direct]
				{
					RuleAddCharaInfo data = new RuleAddCharaInfo();

					//フラグ判定
					data.flag = ScpManager.I.ChackFlagList(line);
					line.listPos++;

					//キャラ情報
					data.dead_chara = ScpManager.I.GetParam(line);
					line.listPos++;

					data.no = ScpManager.I.GetParam(line);
					line.listPos++;

					data.x = ScpManager.I.GetParam(line);
					line.listPos++;

					data.y = ScpManager.I.GetParam(line);
					line.listPos++;

					string direct = line.list[line.listPos];
					line.listPos++;
					if (direct == "UP") { data.direct = eDirect.U; }
					if (direct == "RIGHT") { data.direct = eDirect.R; }
					if (direct == "DOWN") { data.direct = eDirect.D; }
					if (direct == "LEFT") { data.direct = eDirect.L; }

					//その他
					data.turn = -1;
					data.rest_num = -1;

					data.func_end = false;

					// 過去に増援を呼んでいた場合はスルー
					if (GlobalParam.I.AddCharaContains(data.no))
					{
						break;
					}

					//追加
					RLib.AddEx<RuleAddCharaInfo>(GlobalParam.I.s.AddCharaList, data);
				}
				break;

			case "MPOS":
				//[MPOS,5,0,UP]
				{
					int x = ScpManager.I.GetParam(line);
					line.listPos++;

					int y = ScpManager.I.GetParam(line);
					line.listPos++;

					string direct = line.list[line.listPos];
					line.listPos++;

					// An unmatched direction word adds no start position.
					if (direct == "UP") { RLib.AddEx<RurlePosData>(_rule.StartPos, new RurlePosData(x, y, eDirect.U)); }
					if (direct == "RIGHT") { RLib.AddEx<RurlePosData>(_rule.StartPos, new RurlePosData(x, y, eDirect.R)); }
					if (direct == "DOWN") { RLib.AddEx<RurlePosData>(_rule.StartPos, new RurlePosData(x, y, eDirect.D)); }
					if (direct == "LEFT") { RLib.AddEx<RurlePosData>(_rule.StartPos, new RurlePosData(x, y, eDirect.L)); }
				}
				break;

			case "BLOCK":
				//[BLOCK,1,1]
				{
					Vector2Int xy = Vector2Int.zero;
					xy.x = ScpManager.I.GetParam(line);
					line.listPos++;

					xy.y = ScpManager.I.GetParam(line);
					line.listPos++;

					// Each BLOCK appends one tile to BlockPos.
					RLib.AddEx<Vector2Int>(_rule.BlockPos, xy);
				}
				break;

			case "DEAD_PLAY":
				//[DEAD_PLAY,ENEMY,enemy_01,plot_01]
				//[DEAD_PLAY,PLAYER,chara_001,plot_01]
				//[DEAD_PLAY,chara_type,label,scenario_label]
				{
					string chara_type = line.list[line.listPos];
					line.listPos++;

					string chara_label = line.list[line.listPos];
					line.listPos++;

					string scenario_label = line.list[line.listPos];
					line.listPos++;

					Scp scenario = ExcelDBController.GetDataScp(scenario_label);
					// An unknown scenario is only logged, and execution goes on.
					if (scenario == null || scenario.ScpLabel == ScpLabel.NONE) { Debug.LogError("存在しないScpです >> " + scenario_label); }

					// The character type picks whether the entry is keyed by a player CharaLabel
					// or an EnemyLabel.
					if (chara_type == "PLAYER")
					{
						Chara chara = ExcelDBController.GetDataChara(chara_label);
						if (chara == null || chara.CharaLabel == CharaLabel.NONE) { Debug.LogError("存在しないプレイヤーです >> " + chara_label); }

						RLib.AddEx<RurleDeadPlayInfo>(_rule.DeadPlayList, new RurleDeadPlayInfo(chara.CharaLabel, scenario.ScpLabel));
					}
					else if (chara_type == "ENEMY")
					{
						Enemy enemy = ExcelDBController.GetDataEnemy(chara_label);
						if (enemy == null || enemy.EnemyLabel == EnemyLabel.NONE) { Debug.LogError("存在しない敵です >> " + chara_label); }

						RLib.AddEx<RurleDeadPlayInfo>(_rule.DeadPlayList, new RurleDeadPlayInfo(enemy.EnemyLabel, scenario.ScpLabel));
					}
					else
					{
						// Any type other than PLAYER or ENEMY adds nothing and is logged.
						Debug.LogError("キャラタイプの指定が不正です >> " + chara_type);
					}
				}
				break;

			default:
				//失敗した場合にエラー出力
				Debug.LogError("NONE define rur type::" + _S);
				break;
		}

		// パラメータから終了判定
		line.state = eScpLineState.end;

		return 0;
	}
}
