/*
 * Executes the character sub-commands of an event script. func reads one tokenised ScpLineData,
 * skips the two command tokens, switches on the sub-command name and reads its arguments in order,
 * mostly through ScpManager.I.GetParam for numbers. Script characters are bound to a load name in
 * ScpManager.I.characterList, either by building a new hidden model in the _CharaModelCreate
 * coroutine or by pointing at an existing party member or enemy in _CharaModelRegist; later
 * commands find them again with ScpManager.I.GetCharaInfo. Other commands act on the battle map
 * through Scene_Battle_Behaviour.R.battle, or edit roster, skill, job, equipment and faith data
 * held in GlobalParam.I. bCREATE and bFORCE keep their progress in data.state and move from active
 * to check to end, while every other command reaches end in one call.
 */
using System.Collections;
using UnityEngine;
using lorriMex;
using TMPro;

/// <summary>
/// Holds no fields and works only on the passed line data and the shared singletons.
/// </summary>
public class ScpFuncChara
{
	// ========================================================================================================================
	IEnumerator _CharaModelCreate(string chara_type, string chara_label, string load_name)
	{
		// Coroutine behind bCREATE. It builds a new CharaInfo from the character or enemy table,
		// gives it a model at the origin and hides it. Only then does it register the character
		// under load_name, so a check-state poll sees the key only after loading is done. isLoad
		// stays true while CreateMapModel is awaited. A chara_type other than CHARA or ENEMY skips
		// both initialisation branches but still runs the shared steps on the blank CharaInfo.
		CharaInfo pCreateChara = new CharaInfo();

		// プレイヤーの場合
		if (chara_type == "CHARA")
		{
			// キャラクター情報取得
			Chara pChara = ExcelDBController.GetDataChara(chara_label);

			// モデルロード待機
			pCreateChara = new CharaInfo();
			// Characters are built at level 1 with RandomNameLabel.NONE and no main or sub job; HP
			// is later filled from this level's HP parameter.
			pCreateChara.InitCharaData(pChara.CharaLabel, 1, false, -1, RandomNameLabel.NONE, JobLabel.NONE, JobLabel.NONE);
			pCreateChara.isLoad = true;
		}
		// 敵の場合
		else if (chara_type == "ENEMY")
		{
			// 参照する敵情報を取得
			Enemy pBaseEnemy = ExcelDBController.GetDataEnemy(chara_label);
			if (pBaseEnemy == null)
			{
				Debug.LogError("指定した敵がいません >> " + chara_label);
			}

			// マップ敵情報を作成
			MAP_ENEMY pMapEneny = new MAP_ENEMY();
			// The MAP_ENEMY overload of InitCharaData is fed a record built here: level 1, AI
			// group 1, grid cell (0,0).
			pMapEneny.EnemyLabel = pBaseEnemy.EnemyLabel;
			pMapEneny.Lv1 = 1;
			pMapEneny.AIGroup = 1;
			// Flag2 gets nine slots. Index 0 keeps its default 0, index 3 is set to 1, and the
			// rest are written explicitly as 0.
			pMapEneny.Flag2 = new int[9];
			pMapEneny.Flag2[1] = 0;
			pMapEneny.Flag2[2] = 0;
			pMapEneny.Flag2[3] = 1;
			pMapEneny.Flag2[4] = 0;
			pMapEneny.Flag2[5] = 0;
			pMapEneny.Flag2[6] = 0;
			pMapEneny.Flag2[7] = 0;
			pMapEneny.Flag2[8] = 0;
			pMapEneny.x = 0;
			pMapEneny.y = 0;

			pCreateChara.InitCharaData(pMapEneny, true);
			// Runtime state is reset explicitly after InitCharaData: origin position, action
			// counter 0, active and movable, alive, not defending, no boost and no summons.
			pCreateChara.s.PosX = 0;
			pCreateChara.s.PosY = 0;
			pCreateChara.s.FuncNum = 0;
			pCreateChara.s.FuncActv = true;
			pCreateChara.s.FuncMove = true;
			pCreateChara.s.DeadFlag = false;
			pCreateChara.s.isDeffence = false;
			pCreateChara.s.Boost = false;
			pCreateChara.s.SummonNum = 0;

			pCreateChara.isLoad = true;
		}

		// Shared by both branches: the status list is cleared, and if a model already exists, its
		// status icons, floating text and state effects are switched off before the new model is
		// made.
		pCreateChara.s.Status.Clear();

		if (pCreateChara.Model != null)
		{
			pCreateChara.Model.statusIconController.SetDisable();
			pCreateChara.Model.canvasFont.SetDisable();
			pCreateChara.Model.ClearStateEffect();
		}

		// 各パラメーター初期化
		pCreateChara.s.FuncNum = 0;
		// HP is filled to the HP parameter for the level set above, for example the level-1 value
		// for a CHARA.
		pCreateChara.s.HpNow = pCreateChara.GetParam(eCharaParam.HP);
		// Event walk and run speeds are set, with DF.WALK_DEAD and DF.RUN_DEAD as the second
		// arguments.
		pCreateChara.SetMoveSpeed(DF.WALK_EVENT, DF.WALK_DEAD);
		pCreateChara.SetRunSpeed(DF.RUN_EVENT, DF.RUN_DEAD);

		// マップに表示するモデルを生成
		yield return pCreateChara.CreateMapModel(Vector3.zero);

		// マップ表示オフ
		pCreateChara.s.BattleFlag = eBattleChara.OFF;
		// The model is left inactive with BattleFlag OFF. In this file, SET and SET_ALPHA are the
		// commands that later put such a character on the map.
		pCreateChara.SetMapCharaActive(false);
		pCreateChara.scpCreateFlag = true;

		// 生成したキャラクターリストに登録する
		ScpManager.I.characterList.Add(load_name, pCreateChara);
		ScpManager.I.createList.AddEx(pCreateChara);
		pCreateChara.isLoad = false;
	}
	// ========================================================================================================================
	void _CharaModelRegist(string chara_type, string chara_label, string load_name)
	{
		// Synchronous alternative behind REGIST. No model is made; load_name is bound to a
		// CharaInfo that already exists, a party member for CHARA or a battle enemy for ENEMY.
		CharaInfo pChara = new CharaInfo();

		// プレイヤーの場合
		if (chara_type == "CHARA")
		{
			// キャラクター情報取得
			Chara pBase = ExcelDBController.GetDataChara(chara_label);
			// The party lookup uses the table row's CharaLabel with RandomNameLabel.NONE as the
			// name key.
			CharaInfo pDestChara = GlobalParam.I.GetPlayerInfo(pBase.CharaLabel, RandomNameLabel.NONE);
			if (pDestChara == null)
			{
				Debug.LogError("指定したプレイヤーがいません >> " + chara_label);
			}
			ScpManager.I.characterList.Add(load_name, pDestChara);
		}
		// 敵の場合
		else if (chara_type == "ENEMY")
		{
			// 参照する敵情報を取得
			CharaInfo pDestChara = null;
			// Linear scan where the first enemy whose ELabel, as text, equals chara_label wins.
			// With several enemies of one kind, the earliest in EnemyList is bound.
			for (int i = 0; i < GlobalParam.I.EnemyList.Count; i++)
			{
				if (GlobalParam.I.EnemyList[i].s.ELabel.ToString() == chara_label)
				{
					pDestChara = GlobalParam.I.EnemyList[i];
					break;
				}
			}
			if (pDestChara == null)
			{
				Debug.LogError("指定した敵がいません >> " + chara_label);
			}

			ScpManager.I.characterList.Add(load_name, pDestChara);
		}
	}
	// ========================================================================================================================
	public int func(ScpCopyData scp_data, int line_pos)
	{
		// Runs one sub-command of the line at line_pos and returns 0 on every path; progress is
		// reported through data.state instead. Each GetParam call reads the token at data.listPos,
		// and the position is advanced after every token. Argument order in the script must
		// therefore match the read order in each case.
		ScpLineData data = scp_data.line[line_pos];

		// oldPos lets multi-call commands rewind. Every call skips two tokens from listPos, so a
		// line re-entered in the check state must start from the same offset or it would read past
		// its own arguments.
		int oldPos = data.listPos;
		data.listPos += 2;          // 命令部分の読み飛ばし

		string typeBuf = data.list[data.listPos];
		data.listPos++;

		switch (typeBuf)
		{
			// bCREATE type label name starts the load coroutine on the first call, then polls on
			// later calls until load_name is registered.
			case "bCREATE":
				{
					string chara_type = data.list[data.listPos];
					data.listPos++;
					string chara_label = data.list[data.listPos];
					data.listPos++;
					string load_name = data.list[data.listPos];
					data.listPos++;

					// Rewound before the state test so the next call on this line parses the same
					// three tokens again.
					data.listPos = oldPos;

					if (data.state == eScpLineState.active)
					{
						ScpManager.I.StartCoroutine(_CharaModelCreate(chara_type, chara_label, load_name));
						data.state = eScpLineState.check;
						return 0;
					}
					else if (data.state == eScpLineState.check)
					{
						// Not yet registered: stay in check and wait for another call.
						if (ScpManager.I.characterList.ContainsKey(load_name) == false) return 0;
						// Registered and loaded breaks to the shared end-state assignment. isLoad
						// still true falls through to return 0 and keeps waiting. Any other state
						// ends at once.
						if (ScpManager.I.characterList[load_name].isLoad == false) break;
					}
					else
					{
						break;
					}
					return 0;
				}

			case "REGIST":
				{
					string chara_type = data.list[data.listPos];
					data.listPos++;
					string chara_label = data.list[data.listPos];
					data.listPos++;
					string load_name = data.list[data.listPos];
					data.listPos++;

					data.listPos = oldPos;

					// Binding happens synchronously, so the line ends in this same call.
					_CharaModelRegist(chara_type, chara_label, load_name);
					break;
				}

			// SET name x y dir places a script character on cell (x,y) facing dir, in event pose.
			// Weapons follow ScpManager.I.weaponView and the HP bar is hidden.
			case "SET":
				{
					string name = data.list[data.listPos];
					data.listPos++;
					int x = ScpManager.I.GetParam(data);
					data.listPos++;
					int y = ScpManager.I.GetParam(data);
					data.listPos++;
					string direct = data.list[data.listPos];
					data.listPos++;

					CharaInfo pChara = ScpManager.I.GetCharaInfo(name);
					// The position is set to -1,-1, the same off-map value DEL writes, before
					// SetMapChara puts the character at x,y.
					pChara.s.PosX = -1;
					pChara.s.PosY = -1;
					Scene_Battle_Behaviour.R.battle.SetMapChara(pChara, x, y, true);
					// Only the four exact upper-case words change facing; any other text leaves
					// the current direction.
					if (direct == "UP") pChara.SetDirect(eDirect.U);
					if (direct == "RIGHT") pChara.SetDirect(eDirect.R);
					if (direct == "DOWN") pChara.SetDirect(eDirect.D);
					if (direct == "LEFT") pChara.SetDirect(eDirect.L);
					pChara.SetEventViewMode(true);
					pChara.SetAnime(eAnimatorTrigger.TriggerAnimChange, 0, 0);
					pChara.Model.SetEquipRendererEnable(ScpManager.I.weaponView);
					pChara.HpBarSetActive(false);
					break;
				}

			// SET_ALPHA name x y dir ms does the same as SET, plus a fade-in.
			case "SET_ALPHA":
				{
					string name = data.list[data.listPos];
					data.listPos++;
					int x = ScpManager.I.GetParam(data);
					data.listPos++;
					int y = ScpManager.I.GetParam(data);
					data.listPos++;
					string direct = data.list[data.listPos];
					data.listPos++;
					int cng_time = ScpManager.I.GetParam(data);
					data.listPos++;

					CharaInfo pChara = ScpManager.I.GetCharaInfo(name);
					pChara.s.PosX = -1;
					pChara.s.PosY = -1;
					Scene_Battle_Behaviour.R.battle.SetMapChara(pChara, x, y, true);
					if (direct == "UP") pChara.SetDirect(eDirect.U);
					if (direct == "RIGHT") pChara.SetDirect(eDirect.R);
					if (direct == "DOWN") pChara.SetDirect(eDirect.D);
					if (direct == "LEFT") pChara.SetDirect(eDirect.L);
					pChara.SetEventViewMode(true);
					pChara.SetAnime(eAnimatorTrigger.TriggerAnimChange, 0, 0);
					// Fades from 0 to 1 over cng_time milliseconds (500 becomes 0.5 s) with Back
					// easing out. The next line forces the model alpha to 0 so it starts
					// invisible.
					pChara.easingLerpScpAlpha.SetParam(0, 1, cng_time / 1000.0f, EasingLerps.EasingLerpsType.Back, EasingLerps.EasingInOutType.EaseOut);
					pChara.Model.SetAlpha(0f);
					pChara.Model.SetEquipRendererEnable(ScpManager.I.weaponView);
					pChara.HpBarSetActive(false);
					break;
				}

			// DEL name clears the cell at the character's current position, hides the character
			// and marks it off-map with -1,-1, undoing what SET does.
			case "DEL":
				{
					string name = data.list[data.listPos];
					data.listPos++;

					CharaInfo pChara = ScpManager.I.GetCharaInfo(name);
					Scene_Battle_Behaviour.R.battle.RemoveMapChara(pChara.s.PosX, pChara.s.PosY);
					pChara.SetMapCharaActive(false);
					pChara.s.BattleFlag = eBattleChara.OFF;
					pChara.s.PosX = -1;
					pChara.s.PosY = -1;
					break;
				}

			// ALPHA name start end ms takes integer start and end values, so only whole alphas
			// such as 0 and 1 can be given. A time of 0 jumps straight to end. Any other time,
			// including a negative one, builds a tween and shows start first.
			case "ALPHA":
				{
					string name = data.list[data.listPos];
					data.listPos++;
					int start = ScpManager.I.GetParam(data);
					data.listPos++;
					int end = ScpManager.I.GetParam(data);
					data.listPos++;
					int cng_time = ScpManager.I.GetParam(data);
					data.listPos++;

					CharaInfo pChara = ScpManager.I.GetCharaInfo(name);
					if (cng_time == 0)
					{
						pChara.Model.SetAlpha(end);
					}
					else
					{
						pChara.easingLerpScpAlpha.SetParam(start, end, cng_time / 1000.0f, EasingLerps.EasingLerpsType.Back, EasingLerps.EasingInOutType.EaseOut);
						pChara.Model.SetAlpha(start);
					}
					break;
				}

			// DIRECT name dir ms turns immediately when ms is 0 or below. Otherwise it eases the
			// visible angle the shorter way round.
			case "DIRECT":
				{
					string name = data.list[data.listPos];
					data.listPos++;
					string direct = data.list[data.listPos];
					data.listPos++;
					int cng_time = ScpManager.I.GetParam(data);
					data.listPos++;

					CharaInfo pChara = ScpManager.I.GetCharaInfo(name);

					if (cng_time <= 0)
					{
						if (direct == "UP") { pChara.SetDirect(eDirect.U); }
						if (direct == "RIGHT") { pChara.SetDirect(eDirect.R); }
						if (direct == "DOWN") { pChara.SetDirect(eDirect.D); }
						if (direct == "LEFT") { pChara.SetDirect(eDirect.L); }
					}
					else
					{
						// start is the current angle. An unrecognised dir keeps direct_angle equal
						// to start, giving a zero-length turn.
						float start = pChara.GetDirectAngle();
						float direct_angle = start;

						// Each branch records the new direction through the false overload of
						// SetDirect, while the tween angles are computed below.
						if (direct == "UP") { direct_angle = DF.GetDirectRot(eDirect.U); pChara.SetDirect(eDirect.U, false); }
						if (direct == "RIGHT") { direct_angle = DF.GetDirectRot(eDirect.R); pChara.SetDirect(eDirect.R, false); }
						if (direct == "DOWN") { direct_angle = DF.GetDirectRot(eDirect.D); pChara.SetDirect(eDirect.D, false); }
						if (direct == "LEFT") { direct_angle = DF.GetDirectRot(eDirect.L); pChara.SetDirect(eDirect.L, false); }

						// rot is the turn going down in degrees and nRot the turn going up, both
						// wrapped to non-negative values; the smaller is used and a tie goes down.
						// Example: start 350 and target 10 give rot 340 and nRot 20, so the tween
						// runs 350 to 370. Start 10 and target 350 give rot 20, so it runs 10 to
						// -10.
						float rot = start - direct_angle;
						while (rot < 0f) rot += 360f;
						float nRot = direct_angle - start;
						while (nRot < 0f) nRot += 360f;
						if (rot <= nRot) pChara.easingLerpScpRot.SetParam(start, start - rot, cng_time / 1000.0f, EasingLerps.EasingLerpsType.Back, EasingLerps.EasingInOutType.EaseOut);
						else if (rot > nRot) pChara.easingLerpScpRot.SetParam(start, start + nRot, cng_time / 1000.0f, EasingLerps.EasingLerpsType.Back, EasingLerps.EasingInOutType.EaseOut);
					}
					break;
				}

			// DIRECT_POS name x y ms faces the character toward cell (x,y) from its current cell.
			case "DIRECT_POS":
				{
					string name = data.list[data.listPos];
					data.listPos++;
					int x = ScpManager.I.GetParam(data);
					data.listPos++;
					int y = ScpManager.I.GetParam(data);
					data.listPos++;
					int cng_time = ScpManager.I.GetParam(data);
					data.listPos++;

					CharaInfo pChara = ScpManager.I.GetCharaInfo(name);

					// Grid offset to angle: dirAng = 450 - atan2(dy, dx) in degrees, wrapped into
					// [0,360). Offsets (1,0), (0,1), (-1,0) and (0,-1) give 90, 0, 270 and 180. A
					// target on the character's own cell gives atan2(0,0) = 0, hence 90.
					float xn = x - pChara.s.PosX;
					float zn = Mathf.Atan2(y - pChara.s.PosY, xn) * Mathf.Rad2Deg;
					float dirAng = 360f - zn + 90f;
					while (dirAng < 0f) dirAng += 360f;
					while (dirAng >= 360f) dirAng -= 360f;

					// A zero or negative time, or a target angle of exactly 0, sets the direction
					// at once through the float overload. Other cases use the same shortest-turn
					// tween as DIRECT.
					if (cng_time <= 0 || dirAng == 0f)
					{
						pChara.SetDirect(dirAng);
					}
					else
					{
						float start = pChara.GetDirectAngle();
						float end = dirAng;

						float rot = start - end;
						while (rot < 0f) rot += 360f;
						float nRot = end - start;
						while (nRot < 0f) nRot += 360f;

						if (rot <= nRot) pChara.easingLerpScpRot.SetParam(start, start - rot, cng_time / 1000.0f, EasingLerps.EasingLerpsType.Back, EasingLerps.EasingInOutType.EaseOut);
						else if (rot > nRot) pChara.easingLerpScpRot.SetParam(start, start + nRot, cng_time / 1000.0f, EasingLerps.EasingLerpsType.Back, EasingLerps.EasingInOutType.EaseOut);
					}
					break;
				}

			// MOV name x y frees the current cell and starts movement toward (x,y). The line ends
			// in this call without waiting for the move to finish.
			case "MOV":
				{
					string name = data.list[data.listPos];
					data.listPos++;
					int x = ScpManager.I.GetParam(data);
					data.listPos++;
					int y = ScpManager.I.GetParam(data);
					data.listPos++;

					CharaInfo pChara = ScpManager.I.GetCharaInfo(name);
					Scene_Battle_Behaviour.R.battle.RemoveMapChara(pChara.s.PosX, pChara.s.PosY);

					pChara.SetLenMoveAll();
					pChara.SetMoveTarget(x, y, true);
					break;
				}

			// ACTION name animeType plays the trigger, attack type and event type stored in that
			// row of the anime-type table.
			case "ACTION":
				{
					string name = data.list[data.listPos];
					data.listPos++;
					string anime_type = data.list[data.listPos];
					data.listPos++;

					// アニメタイプデータ取得
					AnimeType pAnime = ExcelDBController.GetDataAnimeType(anime_type);

					CharaInfo pChara = ScpManager.I.GetCharaInfo(name);

					// アニメーション設定
					pChara.SetAnime(pAnime.AnimatorTrigger, pAnime.AttackType, pAnime.EventType);
					break;
				}

			// DEAD name flag: TRUE leaves the character at 1 HP, and any other text restores HP to
			// the full HP parameter.
			case "DEAD":
				{
					string name = data.list[data.listPos];
					data.listPos++;
					string enable = data.list[data.listPos];
					data.listPos++;

					CharaInfo pChara = ScpManager.I.GetCharaInfo(name);
					if (enable == "TRUE") pChara.s.HpNow = 1;
					else pChara.s.HpNow = pChara.GetParam(eCharaParam.HP);
					break;
				}

			// SPEED name value takes value in thousandths (1500 becomes 1.5) and writes it to both
			// SetMoveSpeed arguments.
			case "SPEED":
				{
					string name = data.list[data.listPos];
					data.listPos++;
					int speed = ScpManager.I.GetParam(data);
					data.listPos++;

					CharaInfo pChara = ScpManager.I.GetCharaInfo(name);
					pChara.SetMoveSpeed(speed / 1000.0f, speed / 1000.0f);
					break;
				}

			// ANIME_SPEED uses the same thousandths scale, so 500 gives 0.5.
			case "ANIME_SPEED":
				{
					string name = data.list[data.listPos];
					data.listPos++;
					int speed = ScpManager.I.GetParam(data);
					data.listPos++;

					CharaInfo pChara = ScpManager.I.GetCharaInfo(name);
					pChara.SetAnimationSpeed(speed / 1000.0f);
					break;
				}

			// RUN_SPEED takes only the first argument from the script. The second stays
			// DF.RUN_DEAD, the same value set at creation.
			case "RUN_SPEED":
				{
					string name = data.list[data.listPos];
					data.listPos++;
					int speed = ScpManager.I.GetParam(data);
					data.listPos++;

					CharaInfo pChara = ScpManager.I.GetCharaInfo(name);
					pChara.SetRunSpeed(speed / 1000.0f, DF.RUN_DEAD);
					break;
				}

			// WEAPON_VIEW name flag shows equipment renderers only for TRUE, and for TRUE also
			// switches the attack type to EQUIP_ATTACK1. The animation change trigger fires in
			// both cases.
			case "WEAPON_VIEW":
				{
					string name = data.list[data.listPos];
					data.listPos++;
					string enable = data.list[data.listPos];
					data.listPos++;

					CharaInfo pChara = ScpManager.I.GetCharaInfo(name);
					pChara.Model.SetEquipRendererEnable(enable == "TRUE");
					if (enable == "TRUE")
					{
						pChara.SetAttackType(AnimeTypeLabel.EQUIP_ATTACK1, false);
					}
					pChara.SetAnime(eAnimatorTrigger.TriggerAnimChange, 0, 0);
					break;
				}

			// bFORCE index x y dir brings the enemy at EnemyList[index] onto the map in two
			// phases: first the camera moves, then the unit is placed once the camera has stopped.
			// Arguments and facing are parsed again on every call.
			case "bFORCE":
				{
					// 援軍を出現させる
					int index = ScpManager.I.GetParam(data);
					data.listPos++;
					CharaInfo pChara = GlobalParam.I.EnemyList[index];
					int x = ScpManager.I.GetParam(data);
					data.listPos++;
					int y = ScpManager.I.GetParam(data);
					data.listPos++;
					string direct = data.list[data.listPos];
					data.listPos++;
					// Facing is stored in s.Direct now and applied with SetDirect after placement.
					if (direct == "UP") pChara.s.Direct = eDirect.U;
					if (direct == "RIGHT") pChara.s.Direct = eDirect.R;
					if (direct == "DOWN") pChara.s.Direct = eDirect.D;
					if (direct == "LEFT") pChara.s.Direct = eDirect.L;

					if (data.state == eScpLineState.active)
					{
						data.listPos = oldPos;

						// 援軍登場予定地の有無を確認する
						Scene_Battle_Behaviour.R.battle.ParamReset(eMapReset.CLEN);
						// If no free cell is reachable from (x,y), an error is logged and 0 is
						// returned with the state still active, so the same line tries again on
						// the next call.
						if (GetForcePos(pChara, x, y) == null)
						{
							Debug.LogError("援軍指定地点のマップがありません Pos = " + x + ", " + y);
							return 0;
						}
						pChara.s.PosX = -1;
						pChara.s.PosY = -1;

						// カメラを援軍位置に移動
						Scene_Battle_Behaviour.R.mapCamera.SetAttach(x, y);
						data.state = eScpLineState.check;
						return 0;
					}
					else if (data.state == eScpLineState.check)
					{
						data.listPos = oldPos;
						// Waits while the camera is still moving, tested against
						// DF.CAMERA_MOVE_DISTANCE.
						if (Scene_Battle_Behaviour.R.battle.IsCameraMove(DF.CAMERA_MOVE_DISTANCE, true, true) == true) return 0;

						// マップにキャラクターを配置する
						pChara.s.FuncNum = 0;
						pChara.s.FuncActv = true;
						pChara.s.FuncMove = true;
						pChara.s.DeadFlag = false;
						pChara.s.isDeffence = false;
						Scene_Battle_Behaviour.R.battle.SetMapChara(pChara, x, y, true);
						pChara.SetDirect(pChara.s.Direct);
						pChara.SetAnime(eAnimatorTrigger.TriggerAnimChange, 0, 0);
					}
					break;
				}

			// INIT_NPC label lv replaces any NPC entry with the same character label by a fresh
			// one at level lv, so earlier data on that NPC is dropped.
			case "INIT_NPC":
				{
					string chara_label = data.list[data.listPos];
					data.listPos++;
					int Lv = ScpManager.I.GetParam(data);
					data.listPos++;

					Chara pChara = ExcelDBController.GetDataChara(chara_label);
					if (pChara == null)
					{
						Debug.LogError("存在しないキャラです >> " + chara_label);
					}

					CharaInfo pNCharaInfo = null;
					for (int i = 0; i < GlobalParam.I.NpcList.Count; i++)
					{
						if (GlobalParam.I.NpcList[i].s.CLabel == pChara.CharaLabel)
						{
							pNCharaInfo = GlobalParam.I.NpcList[i];
							break;
						}
					}
					if (pNCharaInfo != null)
					{
						// Only the first match is removed before the new entry is added.
						GlobalParam.I.NpcList.Remove(pNCharaInfo);
					}

					pNCharaInfo = new CharaInfo();
					pNCharaInfo.InitCharaData(pChara.CharaLabel, Lv, false, -1, RandomNameLabel.NONE, JobLabel.NONE, JobLabel.NONE);
					GlobalParam.I.NpcList.AddEx(pNCharaInfo);
					break;
				}

			// DEL_NPC label removes the first NPC entry with that label. No match does nothing.
			case "DEL_NPC":
				{
					string chara_label = data.list[data.listPos];
					data.listPos++;

					Chara pChara = ExcelDBController.GetDataChara(chara_label);
					if (pChara == null)
					{
						Debug.LogError("存在しないキャラです >> " + chara_label);
					}

					CharaInfo pNCharaInfo = null;
					for (int i = 0; i < GlobalParam.I.NpcList.Count; i++)
					{
						if (GlobalParam.I.NpcList[i].s.CLabel == pChara.CharaLabel)
						{
							pNCharaInfo = GlobalParam.I.NpcList[i];
							break;
						}
					}
					if (pNCharaInfo == null) break;
					GlobalParam.I.NpcList.Remove(pNCharaInfo);
					break;
				}

			// ADD label lv [name job1 job2] puts a character into PlayerList. The three extra
			// tokens are read only when the table row's Model is 0, so script lines for other
			// characters must stop after lv.
			case "ADD":
				{
					string chara_label = data.list[data.listPos];
					data.listPos++;
					int Lv = ScpManager.I.GetParam(data);
					data.listPos++;

					string NameLabel = null;
					string JobLabe1 = null;
					string JobLabel2 = null;

					JobLabel MainJob = JobLabel.NONE;
					JobLabel SubJob = JobLabel.NONE;

					Chara pChara = ExcelDBController.GetDataChara(chara_label);
					// The default name key is RandomNameLabel.NONE with no jobs. The Model 0
					// branch replaces all three from the extra tokens.
					RandomName pRandomName = ExcelDBController.GetData(RandomNameLabel.NONE);

					// テンプレキャラの場合
					if (pChara.Model == 0)
					{
						NameLabel = data.list[data.listPos];
						data.listPos++;
						JobLabe1 = data.list[data.listPos];
						data.listPos++;
						JobLabel2 = data.list[data.listPos];
						data.listPos++;

						// ランダム名称独自判定
						pRandomName = ExcelDBController.GetDataRandomName(NameLabel);
						MainJob = ExcelDBController.GetDataJob(JobLabe1).JobLabel;
						SubJob = ExcelDBController.GetDataJob(JobLabel2).JobLabel;
					}

					if (pChara == null)
					{
						Debug.LogError("存在しないキャラです >> " + chara_label);
					}

					// Checks three cases in order. An NPC entry with this label and name is
					// promoted; a guest already in the party becomes a full member; an existing
					// full member is left alone. Otherwise a new member is created.
					CharaInfo pCharaInfo = GlobalParam.I.GetNpcInfo(pChara.CharaLabel, pRandomName.RandomNameLabel);
					if (pCharaInfo != null)
					{
						// ゲストを仲間から外す
						GlobalParam.I.NpcList.Remove(pCharaInfo);

						// ゲストならばレベルとJLVを引き継ぐ
						int exp = 0;
						JobLabel mainJob = JobLabel.NONE;
						JobLabel subJob = JobLabel.NONE;
						int mainJp = 0;
						int mainRank = 0;
						int subJp = 0;
						int subRank = 0;

						// A guest keeps its level, experience, and the JP and rank of its current
						// main and sub job across InitCharaData. A non-guest is rebuilt at the
						// script's lv.
						if (pCharaInfo.s.GuestFlag == true)
						{
							Lv = pCharaInfo.s.Lv;
							exp = pCharaInfo.s.Exp4;
							mainJob = pCharaInfo.GetMainJob();
							if (mainJob != JobLabel.NONE)
							{
								CharaJobInfo job = pCharaInfo.GetJobInfo(mainJob);
								if (job != null)
								{
									mainJp = job.Jp7;
									mainRank = job.Rank4;
								}
							}
							subJob = pCharaInfo.GetSubJob();
							if (subJob != JobLabel.NONE)
							{
								CharaJobInfo job = pCharaInfo.GetJobInfo(subJob);
								if (job != null)
								{
									subJp = job.Jp7;
									subRank = job.Rank4;
								}
							}
						}

						// Reinitialised with the script's MainJob and SubJob, which stay NONE
						// unless the Model 0 branch set them.
						pCharaInfo.InitCharaData(pChara.CharaLabel, Lv, true, -1, pRandomName.RandomNameLabel, MainJob, SubJob);

						// The restore checks GuestFlag as read after InitCharaData. Each job's
						// values are written back only if that job still has a CharaJobInfo.
						if (pCharaInfo.s.GuestFlag == true)
						{
							pCharaInfo.s.Exp4 = exp;
							if (mainJob != JobLabel.NONE)
							{
								CharaJobInfo job = pCharaInfo.GetJobInfo(mainJob);
								if (job != null)
								{
									job.Jp7 = mainJp;
									job.Rank4 = mainRank;
								}
							}

							if (subJob != JobLabel.NONE)
							{
								CharaJobInfo job = pCharaInfo.GetJobInfo(subJob);
								if (job != null)
								{
									job.Jp7 = subJp;
									job.Rank4 = subRank;
								}
							}
						}

						// Flags are cleared and equipment is refreshed by GetEqipItem before the
						// member joins PlayerList.
						pCharaInfo.s.GuestFlag = false;
						pCharaInfo.s.NpcFlag = false;
						pCharaInfo.GetEqipItem();
						GlobalParam.I.PlayerList.AddEx(pCharaInfo);
						break;
					}

					pCharaInfo = GlobalParam.I.GetPlayerInfo(pChara.CharaLabel, pRandomName.RandomNameLabel);
					if (pCharaInfo != null && pCharaInfo.s.GuestFlag == true)
					{
						// Guestフラグをオフにする
						pCharaInfo.s.GuestFlag = false;
						pCharaInfo.s.NpcFlag = false;
						pCharaInfo.GetEqipItem();
						break;
					}

					if (pCharaInfo != null)
					{
						// パーティで存在するならば何もしない
						break;
					}

					// Neither list had a match, so a new member is created with the same arguments
					// as the promotion path.
					pCharaInfo = new CharaInfo();
					pCharaInfo.InitCharaData(pChara.CharaLabel, Lv, true, -1, pRandomName.RandomNameLabel, MainJob, SubJob);

					pCharaInfo.s.GuestFlag = false;
					pCharaInfo.s.NpcFlag = false;
					pCharaInfo.GetEqipItem();
					GlobalParam.I.PlayerList.AddEx(pCharaInfo);

					break;
				}

			// GUEST label marks the first NPC entry with that label as a guest and adds it to
			// PlayerList. It is not removed from NpcList, so both lists hold the same CharaInfo.
			case "GUEST":
				{
					string charaLabel = data.list[data.listPos];
					data.listPos++;

					Chara pBase = ExcelDBController.GetDataChara(charaLabel);
					if (pBase == null)
					{
						Debug.LogError("存在しないキャラです >> " + charaLabel);
					}

					CharaInfo ginfo = null;
					for (int i = 0; i < GlobalParam.I.NpcList.Count; i++)
					{
						if (GlobalParam.I.NpcList[i].s.CLabel == pBase.CharaLabel)
						{
							ginfo = GlobalParam.I.NpcList[i];
							break;
						}
					}
					if (ginfo == null)
					{
						Debug.LogError("NPCに登録されていないキャラです >> " + charaLabel);
					}
					ginfo.s.GuestFlag = true;
					ginfo.s.NpcFlag = false;
					GlobalParam.I.PlayerList.AddEx(ginfo);
					break;
				}

			// NPC label does the same lookup as GUEST but sets NpcFlag instead of GuestFlag before
			// adding the entry to PlayerList.
			case "NPC":
				{
					string charaLabel = data.list[data.listPos];
					data.listPos++;

					Chara pBase = ExcelDBController.GetDataChara(charaLabel);
					if (pBase == null)
					{
						Debug.LogError("存在しないキャラです >> " + charaLabel);
					}

					CharaInfo ginfo = null;
					for (int i = 0; i < GlobalParam.I.NpcList.Count; i++)
					{
						if (GlobalParam.I.NpcList[i].s.CLabel == pBase.CharaLabel)
						{
							ginfo = GlobalParam.I.NpcList[i];
							break;
						}
					}
					if (ginfo == null)
					{
						Debug.LogError("NPCに登録されていないキャラです >> " + charaLabel);
					}
					ginfo.s.GuestFlag = false;
					ginfo.s.NpcFlag = true;
					GlobalParam.I.PlayerList.AddEx(ginfo);
					break;
				}

			// SKILL_GET chara name skill lv finds the party member by character and name labels,
			// sets the skill level, then rebuilds the active and passive skill lists.
			case "SKILL_GET":
				{
					string charaLabel = data.list[data.listPos];
					data.listPos++;
					string nameLabel = data.list[data.listPos];
					data.listPos++;
					string skillLabel = data.list[data.listPos];
					data.listPos++;
					int lv = ScpManager.I.GetParam(data);
					data.listPos++;

					Chara pChara = ExcelDBController.GetDataChara(charaLabel);
					if (pChara == null)
					{
						Debug.LogError("存在しないキャラです >> " + charaLabel);
					}
					Skill pSkill = ExcelDBController.GetDataSkill(skillLabel);
					if (pSkill == null)
					{
						Debug.LogError("存在しないスキルです >> " + skillLabel);
					}

					RandomName pName = ExcelDBController.GetDataRandomName(nameLabel);
					if (pName == null)
					{
						Debug.LogError("存在しない名前です >> " + nameLabel);
					}
					CharaInfo pCharaInfo = GlobalParam.I.GetPlayerInfo(pChara.CharaLabel, pName.RandomNameLabel);
					if (pCharaInfo == null)
					{
						Debug.LogError("仲間になっていないキャラです >> " + charaLabel);
					}
					pCharaInfo.SetSkillLv(pSkill.SkillLabel, lv);
					pCharaInfo.SetActiveSkillList();
					pCharaInfo.SetPassiveSkillList();
					break;
				}

			// SKILL_SET chara name no skill treats no as 1-based, so no 1 writes passive slot 0.
			case "SKILL_SET":
				{
					string charaLabel = data.list[data.listPos];
					data.listPos++;
					string nameLabel = data.list[data.listPos];
					data.listPos++;
					int no = ScpManager.I.GetParam(data);
					data.listPos++;
					string skillLabel = data.list[data.listPos];
					data.listPos++;

					Chara pChara = ExcelDBController.GetDataChara(charaLabel);
					if (pChara == null)
					{
						Debug.LogError("存在しないキャラです >> " + charaLabel);
					}
					Skill pSkill = ExcelDBController.GetDataSkill(skillLabel);
					if (pSkill == null)
					{
						Debug.LogError("存在しないスキルです >> " + skillLabel);
					}

					RandomName pName = ExcelDBController.GetDataRandomName(nameLabel);
					if (pName == null)
					{
						Debug.LogError("存在しない名前です >> " + nameLabel);
					}
					CharaInfo pCharaInfo = GlobalParam.I.GetPlayerInfo(pChara.CharaLabel, pName.RandomNameLabel);
					if (pCharaInfo == null)
					{
						Debug.LogError("仲間になっていないキャラです >> " + charaLabel);
					}
					pCharaInfo.SetPassiveSkill(no - 1, pSkill.SkillLabel);
					break;
				}

			// JOB_RANK_SET sets the rank, then calls JpLvupMain and JpLvupSub, then rebuilds both
			// skill lists, in that order.
			case "JOB_RANK_SET":
				{
					string charaLabel = data.list[data.listPos];
					data.listPos++;
					string nameLabel = data.list[data.listPos];
					data.listPos++;
					string jobLabel = data.list[data.listPos];
					data.listPos++;
					int rank = ScpManager.I.GetParam(data);
					data.listPos++;

					Chara pChara = ExcelDBController.GetDataChara(charaLabel);
					if (pChara == null)
					{
						Debug.LogError("存在しないキャラです >> " + charaLabel);
					}
					Job pJob = ExcelDBController.GetDataJob(jobLabel);
					if (pJob == null)
					{
						Debug.LogError("存在しないジョブです >> " + jobLabel);
					}

					RandomName pName = ExcelDBController.GetDataRandomName(nameLabel);
					if (pName == null)
					{
						Debug.LogError("存在しない名前です >> " + nameLabel);
					}
					CharaInfo pCharaInfo = GlobalParam.I.GetPlayerInfo(pChara.CharaLabel, pName.RandomNameLabel);
					if (pCharaInfo == null)
					{
						Debug.LogError("仲間になっていないキャラです >> " + charaLabel);
					}
					pCharaInfo.SetJobRank(pJob.JobLabel, rank, true);
					pCharaInfo.JpLvupMain();
					pCharaInfo.JpLvupSub();
					pCharaInfo.SetActiveSkillList();
					pCharaInfo.SetPassiveSkillList();
					break;
				}

			// EQUIP chara name slot item needs slot to be one of the enum names WEAPON, SHIELD,
			// BODY or ACCE. Anything else logs an error and leaves eEquipSlot.Num. The rune list
			// is rebuilt after the change.
			case "EQUIP":
				{
					string charaLabel = data.list[data.listPos];
					data.listPos++;
					string nameLabel = data.list[data.listPos];
					data.listPos++;
					string slot = data.list[data.listPos];
					data.listPos++;
					string item = data.list[data.listPos];
					data.listPos++;

					Chara pChara = ExcelDBController.GetDataChara(charaLabel);
					if (pChara == null)
					{
						Debug.LogError("存在しないキャラです >> " + charaLabel);
					}

					RandomName pName = ExcelDBController.GetDataRandomName(nameLabel);
					if (pName == null)
					{
						Debug.LogError("存在しない名前です >> " + nameLabel);
					}
					CharaInfo pCharaInfo = GlobalParam.I.GetPlayerInfo(pChara.CharaLabel, pName.RandomNameLabel);
					if (pCharaInfo == null)
					{
						Debug.LogError("仲間にいないキャラです >> " + charaLabel + ", " + nameLabel);
					}
					eEquipSlot eslot = eEquipSlot.Num;
					if (slot == eEquipSlot.WEAPON.ToString()) eslot = eEquipSlot.WEAPON;
					if (slot == eEquipSlot.SHIELD.ToString()) eslot = eEquipSlot.SHIELD;
					if (slot == eEquipSlot.BODY.ToString()) eslot = eEquipSlot.BODY;
					if (slot == eEquipSlot.ACCE.ToString()) eslot = eEquipSlot.ACCE;
					if (eslot == eEquipSlot.Num)
					{
						Debug.LogError("存在しないスロットです >> " + slot);
					}
					pCharaInfo.ChangeEqipItemToGet(eslot, ExcelDBController.GetDataEquip(item).EquipLabel);
					pCharaInfo.SetEquipRuneList();
					break;
				}

			// SET_FAITH stores the label from the faith table, then rebuilds the rune list as
			// EQUIP does.
			case "SET_FAITH":
				{
					string charaLabel = data.list[data.listPos];
					data.listPos++;
					string nameLabel = data.list[data.listPos];
					data.listPos++;
					string faithlabel = data.list[data.listPos];
					data.listPos++;

					Chara pChara = ExcelDBController.GetDataChara(charaLabel);
					if (pChara == null)
					{
						Debug.LogError("存在しないキャラです >> " + charaLabel);
					}

					RandomName pName = ExcelDBController.GetDataRandomName(nameLabel);
					if (pName == null)
					{
						Debug.LogError("存在しない名前です >> " + nameLabel);
					}

					CharaInfo pCharaInfo = GlobalParam.I.GetPlayerInfo(pChara.CharaLabel, pName.RandomNameLabel);
					if (pCharaInfo == null)
					{
						Debug.LogError("仲間にいないキャラです >> " + charaLabel + ", " + nameLabel);
					}

					pCharaInfo.s.FaithGodLabel = ExcelDBController.GetDataFaith(faithlabel).FaithLabel;
					pCharaInfo.SetEquipRuneList();
					break;
				}

			// MOV_LIST x y passes one point to GlobalParam.I.astar.SetPoint; no character is
			// named.
			case "MOV_LIST":
				{
					int x = ScpManager.I.GetParam(data);
					data.listPos++;
					int y = ScpManager.I.GetParam(data);
					data.listPos++;

					GlobalParam.I.astar.SetPoint(x, y);
					break;
				}

			// SET_EVENT_WAIT name flag changes the event pose only for an exact TRUE or FALSE, but
			// the animation change trigger fires for any text.
			case "SET_EVENT_WAIT":
				{
					string charaLabel = data.list[data.listPos];
					data.listPos++;
					string enable = data.list[data.listPos];
					data.listPos++;

					CharaInfo pChara = ScpManager.I.GetCharaInfo(charaLabel);
					if (enable == "TRUE") pChara.SetEventViewMode(true);
					if (enable == "FALSE") pChara.SetEventViewMode(false);
					pChara.SetAnime(eAnimatorTrigger.TriggerAnimChange, 0, 0);
					break;
				}

			// Only TRUE locks the direction; any other text clears DirectLock.
			case "SET_DIRECT_LOCK":
				{
					string charaLabel = data.list[data.listPos];
					data.listPos++;
					string flag = data.list[data.listPos];
					data.listPos++;

					CharaInfo pChara = ScpManager.I.GetCharaInfo(charaLabel);
					pChara.DirectLock = flag == "TRUE";
					break;
				}

			// An unknown sub-command is logged, and the line still ends.
			default:
				Debug.LogError("NONE define chara type::" + typeBuf);
				break;
		}

		// Reached by every break, which marks the line finished, including bCREATE once loaded and
		// bFORCE after placement.
		data.state = eScpLineState.end;

		return 0;
	}
	// ========================================================================================================================
	private MapInfo GetForcePos(CharaInfo pChara, int x, int y)
	{
		// Depth-first search for a reinforcement cell starting at (x,y). A cell qualifies when it
		// exists, has MoveCheck 0 and holds no character. Otherwise its neighbours are tried
		// right, left, down, up, so the result is the first free cell in that order, not the
		// nearest. Example: if (5,5) and (6,5) are occupied but (7,5) is free, (7,5) is returned
		// before (4,5) is looked at.
		MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData(x, y);
		if (pMap != null)
		{
			if (pMap.MoveCheck == 0 && pMap.GetCharaInfo(true) == null)
			{
				// 有効なマップ
				return pMap;
			}
		}
		// A missing cell, or one whose MoveCheck is already non-zero, ends this branch.
		if (pMap == null || pMap.MoveCheck != 0) return null;
		// Marking the cell as visited keeps the recursion from coming back to it. The mark stays
		// after the search returns.
		pMap.MoveCheck = 1;

		// 右隣
		pMap = GetForcePos(pChara, x + 1, y);
		if (pMap != null) return pMap;
		// 左隣
		pMap = GetForcePos(pChara, x - 1, y);
		if (pMap != null) return pMap;
		// 下隣
		pMap = GetForcePos(pChara, x, y + 1);
		if (pMap != null) return pMap;
		// 上隣
		pMap = GetForcePos(pChara, x, y - 1);
		if (pMap != null) return pMap;

		return null;
	}
	// ========================================================================================================================
}
