/*
 * Handles a battle character's death, its stepping onto traps, and the queue of floating numbers
 * and messages shown above it. The death coroutines play the down animation and fade through
 * easingLerpDeadAlpha and DeadEffect, clear the map cell and park the character at (-2,-2). Enemy
 * deaths then roll gold, item, equipment and rune drops into GlobalParam, using bonuses gathered
 * from pDmgSrc, active operations and the game mode. For traps, CheckBattleTrap asks whether any
 * occupied cell holds a trap for the character's side, and SetBattleTrap starts one _IBattleTrap
 * coroutine per trapped cell. Damage views wait in m_DamageList until _UpdateDamage releases them
 * one at a time into pooled objects tracked in m_ActiveDamage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public partial class CharaInfo
{
	//---------------------------------------------------------------------------
	// 戦闘時死亡メソッド
	//---------------------------------------------------------------------------
	IEnumerator _IBattleDead(){
		// DeadBusy is raised first and cleared only on the coroutine's last line, so anything
		// polling it waits through the animation, the fade and all drop rolls.
		DeadBusy = true;
		if( s.UType == eUType.PLAYE ){
			// A dead player below level 99 keeps at most 99 in Exp4; at level 99 the value is left
			// untouched.
			if( s.Exp4 >= 100 && s.Lv < 99 ) s.Exp4 = 99;
			// A nonzero SUMMON_TYPE sends the character through DeadSummon, and the yield waits
			// for that routine to finish before Boost is reset below.
			if( GetParam(eCharaParam.SUMMON_TYPE) != 0 ){
				// サモンならいなくなる
				yield return DeadSummon();
			}else{
				// The following loop polls each frame until the model's down animation ends, and
				// only then is the battle flag switched to DEAD.
				SetAnime(eAnimatorTrigger.TriggerDown);
				while( Model.GetDeadAnimationBusy() ) yield return null;
				s.BattleFlag = eBattleChara.DEAD;

				// The debug value is the percentage of hate removed on death; e.g. Hate 250 at
				// rate 40 loses 250*40/100 = 100, leaving 150. Zero or negative rates leave hate
				// as is.
				int hate_sub_rate = StaticParam.GetDebugParam(eDebugSave.HATE_SUB_DEAD);
				if(hate_sub_rate>0){
					s.Hate = s.Hate - ((s.Hate*hate_sub_rate)/100);
				}

				// The stored GameMode is offset by one to form the GameModeLabel whose row
				// supplies DeadTurn and DeadOnes.
				GameMode label_data = ExcelDBController.GetData((GameModeLabel)(SingletonMonoBehaviour<GlobalParam>.I.s.GameMode + 1));
				int death_turn = label_data.DeadTurn;
				// Three outcomes: DeadOnes false applies OTH_DEAD for death_turn turns; DeadOnes
				// true with DeadFlag already true also applies OTH_DEAD; DeadOnes true with
				// DeadFlag false removes the character from the map and from the battle.
				if(label_data.DeadOnes == false){
					SetStateParam(StateLabel.OTH_DEAD, 0, eTurnType.TURN, death_turn ); //死にっぱ
				}else if( label_data.DeadOnes == true && s.DeadFlag == true){ // 一回蘇生しているかの確認
					s.DeadFlag = true; 
					SetStateParam(StateLabel.OTH_DEAD, 0, eTurnType.TURN, death_turn ); 
				}else if( label_data.DeadOnes == true && s.DeadFlag == false){// 人が死んで終わる。
					// Removal order: hide the HP bar, start the game-out effect and fade, wait for
					// the fade, then clear the map cell while PosX/PosY still hold the real
					// position, and only after that move to (-2,-2) and call DellChara.
					HpBarSetActive(false);
					SetDeadEffect(EffectLabel.BTL_089_GAME_OUT);
					while( easingLerpDeadAlpha.IsAnimation() ) yield return null;
					Scene_Battle_Behaviour.R.battle.RemoveMapChara( s.PosX, s.PosY );
					s.BattleFlag = eBattleChara.OFF;
					s.PosX = -2;
					s.PosY = -2;
					MBattle.DellChara( this );
				}
			}
			// Reached by summons and by every player death branch, so Boost is off and icons are
			// refreshed in all of them.
			s.Boost = false;
			SetStatusIcon();
		}else if( s.UType == eUType.ENEMY ){
			// Enemies always leave the map: down animation, fade, map removal, then drop handling.
			SetAnime(eAnimatorTrigger.TriggerDown);
			while( Model.GetDeadAnimationBusy() ) yield return null;
			HpBarSetActive(false);

			SetDeadEffect(EffectLabel.BTL_088_GAME_DEAD);
			while( easingLerpDeadAlpha.IsAnimation() ) yield return null;
			Scene_Battle_Behaviour.R.battle.RemoveMapChara( s.PosX, s.PosY );
			s.BattleFlag = eBattleChara.OFF;
			// Boost is copied before being cleared because a boosted enemy doubles every drop
			// percentage further down.
			bool boost = s.Boost;
			s.Boost = false;
			s.PosX = -2;
			s.PosY = -2;
			// After hiding the map character, the coroutine waits for the death effect to finish
			// before rolling drops.
			SetMapCharaActive(false);

			while( DeadEffect.IsAlive() ) yield return null;
			
			// ドロップ関連処理
			int drop_add_money = 0;
			// Both totals are percentage bonuses: drop_add_money scales the gold amount, while
			// drop_add_par is added straight onto each item, equipment and rune percentage.
			int drop_add_par   = 0;
			// Killer-based bonuses apply only when a damage source is recorded; without one, only
			// the operation 013 and game mode bonuses are counted.
			if( pDmgSrc != null ){
				// ２回攻撃StateのタイミングでドロップをＵＰさせてしまうので２箇所で取得している
				if( pDmgSrc.IsState( StateLabel.ONE_DROP_GOLD ) == true ){
					drop_add_money += pDmgSrc.GetStateParamA( StateLabel.ONE_DROP_GOLD );
				}
				if( pDmgSrc.IsState( StateLabel.ONE_DROP_ITEM ) == true ){
					drop_add_par += pDmgSrc.GetStateParamA( StateLabel.ONE_DROP_ITEM );
				}
				if(pDmgSrc.IsPassiveSkillToEquip(SkillLabel.SKILL_299_BARD_DROPUP)==true){
					drop_add_par  += pDmgSrc.GetSkillParamA(SkillLabel.SKILL_299_BARD_DROPUP);
				}
				if(pDmgSrc.IsPassiveSkillToEquip(SkillLabel.SKILL_300_BARD_DROPGOLDUP)==true){
					drop_add_money  += pDmgSrc.GetSkillParamA(SkillLabel.SKILL_300_BARD_DROPGOLDUP);
				}
				if(pDmgSrc.IsPassiveSkillToEquip(SkillLabel.SKILL_503_BARTH_MISER)==true){
					drop_add_par  += pDmgSrc.GetSkillParamA(SkillLabel.SKILL_503_BARTH_MISER);
				}
				if(pDmgSrc.IsPassiveSkillToEquip(SkillLabel.SKILL_503_BARTH_MISER)==true){
					drop_add_money  += pDmgSrc.GetSkillParamB(SkillLabel.SKILL_503_BARTH_MISER);
				}
				// Enchant bonuses are added without a state or skill check, so a killer without
				// the enchant contributes whatever GetEquipEnchantParam returns.
				drop_add_par   += pDmgSrc.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_DROP_ITEM_UP );
				drop_add_money += pDmgSrc.GetEquipEnchantParam( 0, EnchantCategoryLabel.ENCHANT_DROP_GOLD_UP );
				if( pDmgSrc.IsState( StateLabel.BUF_DROP_ITEM_UP ) == true ){
					drop_add_par   += pDmgSrc.GetStateParamA( StateLabel.BUF_DROP_ITEM_UP );
				}
				if( pDmgSrc.IsState( StateLabel.BUF_DROP_GOLD_UP ) == true ){
					drop_add_money += pDmgSrc.GetStateParamA( StateLabel.BUF_DROP_GOLD_UP );
				}
				// With operation 024 active for the killer, and the killer alive and on the map,
				// par0 percent of its HP parameter and par1 percent of its MP parameter are passed
				// to AddHP/AddMP negated; e.g. HP 200 and par0 10 give memori 20 and AddHP(-20).
				// Integer division truncates.
				if( SingletonMonoBehaviour<GlobalParam>.I.GetActiveOperation(pDmgSrc) == OperationLabel.OPERATION_024 ){
					if( pDmgSrc.s.HpNow > 0 && pDmgSrc.s.BattleFlag == eBattleChara.MAP ){
						int par0 = SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_024, 0);
						int par1 = SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_024, 1);
						{
							int memori = pDmgSrc.GetParam(eCharaParam.HP) * par0 / 100;
							pDmgSrc.SetDamageView( StateLabel.VIEW_HP_HEAL, memori );
							pDmgSrc.AddHP( -memori );
						}
						{
							int memori = pDmgSrc.GetParam(eCharaParam.MP) * par1 / 100;
							pDmgSrc.SetDamageView( StateLabel.VIEW_MP_HEAL, memori );
							pDmgSrc.AddMP( -memori );
						}
					}
				}
			}
			// Passing null asks for the operation active for the whole dungeon rather than for one
			// character.
			if( SingletonMonoBehaviour<GlobalParam>.I.GetActiveOperation(null) == OperationLabel.OPERATION_013 ){
				// ダンジョン全体のドロップＵＰ
				drop_add_par   += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_013, 0);
				drop_add_money += SingletonMonoBehaviour<GlobalParam>.I.GetOperationParam(OperationLabel.OPERATION_013, 1);
			}

			// 死亡時取得ゴールド計算
			GameMode game_mode = ExcelDBController.GetData((GameModeLabel)(SingletonMonoBehaviour<GlobalParam>.I.s.GameMode + 1));
			// The game mode's own bonuses are added last and stack with everything above.
			drop_add_money += game_mode.DropMoneyAdd;
			drop_add_par   += game_mode.DropItemAdd;

			Enemy enemy_data_screp = ExcelDBController.GetData( s.ELabel );
			int mony_per = 0;
			{
				// Gold is (Mony + Lv*15 + rand) * (100 + bonus) / 100, where rand comes from
				// GetRange(Lv*10); e.g. Mony 50, Lv 4, rand 20 give 130, and a bonus of 30 gives
				// 130*130/100 = 169. A bonus below -100 would turn this negative, so it is clamped
				// to 0.
				int rand = SingletonMonoBehaviour<RandomTableManager>.I.GetRange(s.Lv*10);
				mony_per = (enemy_data_screp.Mony + s.Lv*15 + rand) * ( 100+drop_add_money) / 100;
				if( mony_per < 0 ) mony_per = 0;
				// The amount goes into the dropMoney tally and also into the money held, so both
				// are updated at the moment of death.
				SingletonMonoBehaviour<GlobalParam>.I.dropMoney += mony_per;
				// とりあえず即時所持金にしてしまう
				SingletonMonoBehaviour<GlobalParam>.I.AddMony( mony_per ); // 追加計算
			}

			// The two drop slots are walked from index 1 down to 0, and each slot's item and
			// equipment roll separately with the same percentage.
			for( int dropLoop=1; dropLoop>=0; dropLoop-- ){
				int per = enemy_data_screp.DropPar[dropLoop] + drop_add_par;
				// A slot with neither an item nor equipment is forced to 0 before any doubling,
				// e.g. DropPar 10 plus bonus 5 gives 15, or 30 when boosted.
				if( enemy_data_screp.DropItem[dropLoop] == ItemLabel.NONE && enemy_data_screp.DropEquip[dropLoop] == EquipLabel.NONE ) per = 0;
				if(boost){ per *=2; }

				// デバッグ100%
				if( per > 0 && StaticParam.GetDebugEnable(eDebugSave.DROP100) ){
					// The debug override only raises rates that are already positive, so empty
					// slots stay at 0.
					per = 100;
				}

				// アイテム
				if( enemy_data_screp.DropItem[dropLoop] != ItemLabel.NONE && 
					enemy_data_screp.DropItemNum[dropLoop] > 0 && 
					SingletonMonoBehaviour<RandomTableManager>.I.CheckRandomPercent( per ) == true ){
					// Drops are appended to the shared dropItemList; nothing is put into the
					// inventory here.
					SingletonMonoBehaviour<GlobalParam>.I.dropItemList.AddEx(new ItemInfo(enemy_data_screp.DropItem[dropLoop], enemy_data_screp.DropItemNum[dropLoop]));
				}
				// 装備
				if( enemy_data_screp.DropEquip[dropLoop] != EquipLabel.NONE && 
					enemy_data_screp.DropEquipNum[dropLoop] > 0 && 
					SingletonMonoBehaviour<RandomTableManager>.I.CheckRandomPercent( per ) == true ){
					SingletonMonoBehaviour<GlobalParam>.I.dropItemList.AddEx(new ItemInfo(enemy_data_screp.DropEquip[dropLoop], enemy_data_screp.DropEquipNum[dropLoop]));
				}
			}
			// A rune needs two rolls: one against DropRunePar plus the bonus decides whether
			// anything drops, and a second weighted roll picks which rune.
			if( enemy_data_screp.DropRune != DropRuneLabel.NONE && enemy_data_screp.DropRuneNum > 0 ){
				int per = enemy_data_screp.DropRunePar + drop_add_par;
				if(boost){ per *=2; }
				// デバッグ100%
				if( per > 0 && StaticParam.GetDebugEnable(eDebugSave.DROP100) ){
					per = 100;
				}
				if( SingletonMonoBehaviour<RandomTableManager>.I.CheckRandomPercent( per ) == true ){
					DropRune drop_rune_data = ExcelDBController.GetData( enemy_data_screp.DropRune );
					RuneLabel rune_label = RuneLabel.NONE;
					// The weighted pick subtracts each positive weight from rand until rand falls
					// below one; with weights 30, 50, 20 and rand 45, 45 >= 30 leaves 15, and 15 <
					// 50 selects index 1. If rand outlasts every weight, rune_label stays NONE and
					// nothing is added.
					int rand = SingletonMonoBehaviour<RandomTableManager>.I.GetRange(100);
					for( int i=0; i<drop_rune_data.DropRunePar.Length; i++ ){
						if( drop_rune_data.DropRunePar[i] > 0 ){
							if( rand >= drop_rune_data.DropRunePar[i] ){
								rand -= drop_rune_data.DropRunePar[i];
							}else{
								rune_label = drop_rune_data.RandDropRune[i];
								break;
							}
						}
					}
					if( rune_label != RuneLabel.NONE ){
						SingletonMonoBehaviour<GlobalParam>.I.dropItemList.AddEx(new ItemInfo(rune_label, enemy_data_screp.DropRuneNum));
					}
				}
			}
		}
		// Cleared on every path, players and enemies alike, once all waits and drop rolls are
		// done.
		DeadBusy=false;
	}

	// 共通のデットエフェクトを再生する
	public void SetDeadEffect( EffectLabel effect_label ){
		// 死亡エフェクト
		float life_time = 0.5f;
		// The fade runs from 1 to 0 over 0.5 seconds; callers poll
		// easingLerpDeadAlpha.IsAnimation() to know when it ends.
		easingLerpDeadAlpha.SetParam(1.0f, 0.0f, life_time, EasingLerps.EasingLerpsType.Back, EasingLerps.EasingInOutType.EaseOut );
		// The effect is placed at the current map cell, so this must run before PosX/PosY are
		// moved to -2.
		Vector3 pos = Scene_Battle_Behaviour.R.battle.GetMapPosition( s.PosX, s.PosY );
		DeadEffect.LoadToPlay( effect_label, Model.transform, Vector3.zero, pos, 0, 0, 0, 0, 0, 0 );
	}
	
	//---------------------------------------------------------------------------
	// サクリファイスによる死亡（敗北もとりあえず今はこれ）
	//---------------------------------------------------------------------------
	public	void	SetSacrificeDead(){		
		// While BUF_TAIMAN is on this character, the battle removes that state from everyone
		// before the reset.
		if( IsState(StateLabel.BUF_TAIMAN) == true ){
			Scene_Battle_Behaviour.R.battle.TaimanDelStateAll();
		}

		// The status is reset and the icons refreshed at once; the death animation itself runs in
		// a coroutine hosted by the battle behaviour.
		ResetStatus(true);
		SetStatusIcon();
		Scene_Battle_Behaviour.R.battle.StartCoroutine(_ISacrificeDead());
	}
	/// <summary>
	/// Unlike _IBattleDead, a player here always leaves the battle with HpNow forced to 0 whatever
	/// the game mode says, while an enemy is handed to SetBattleDead.
	/// </summary>
	IEnumerator _ISacrificeDead(){
		DeadBusy = true;
		if( s.UType == eUType.PLAYE ){
			if( s.Exp4 >= 100 && s.Lv < 99 ) s.Exp4 = 99;
			SetAnime(eAnimatorTrigger.TriggerDown);
			while( Model.GetDeadAnimationBusy() ) yield return null;
			HpBarSetActive(false);
			SetDeadEffect(EffectLabel.BTL_089_GAME_OUT);

			while( easingLerpDeadAlpha.IsAnimation() ) yield return null;
			Scene_Battle_Behaviour.R.battle.RemoveMapChara( s.PosX, s.PosY );
			s.BattleFlag = eBattleChara.OFF;
			s.PosX = -2;
			s.PosY = -2;
			s.HpNow = 0;

			MBattle.DellChara( this );
			s.Boost = false;
			SetStatusIcon();
		}else if( s.UType == eUType.ENEMY ){
			// GatsuTmp is cleared before SetBattleDead(true); the loop then holds this coroutine
			// until DeadBusy is cleared, which _IBattleDead does when it completes.
			GatsuTmp = false;
			SetBattleDead(true);
			while( DeadBusy == true ) yield return null;
		}
		DeadBusy=false;
	}
	
	// MMScpRuleDataからデットプレイフックを取りこぼしなく探すためのメソッド
	public RurleDeadPlayInfo GetDeadPlayScpInfo( bool player_map_out = false ){
		// Returns the first DeadPlayList entry matching this character's type and label. Player
		// entries match only when player_map_out is true, enemy entries only when it is false, and
		// null is returned when nothing matches.
		SCP_RULE_DATA scp_rule_data = SingletonMonoBehaviour<GlobalParam>.I.ScpRule;
		for( int idx = 0; idx < scp_rule_data.DeadPlayList.Count; idx ++ ){
			RurleDeadPlayInfo info = scp_rule_data.DeadPlayList[idx];
			if( info.charaType != s.UType ) continue;
			if( info.charaType == eUType.PLAYE && player_map_out == false ) continue;
			if( info.charaType == eUType.ENEMY && player_map_out == true ) continue;
			if( info.charaType == eUType.PLAYE && info.charaLabel != s.CLabel ) continue;
			if( info.charaType == eUType.ENEMY && info.enemyLabel != s.ELabel ) continue;
			return info;
		}
		return null;
	}
	
	//---------------------------------------------------------------------------
	// 罠チェック
	//---------------------------------------------------------------------------
	public	bool	CheckBattleTrap(){
		// Floating move types, active or passive, never set off traps; SetBattleTrap has the same
		// guard.
		eMoveType move_type = (eMoveType)GetParam(eCharaParam.MOVE_TYPE);
		if( move_type == eMoveType.FLOAT_ACTIVE ) return false;
		if( move_type == eMoveType.FLOAT_PASSIVE ) return false;

		bool	hit = false;
		eCharaSize size = (eCharaSize)GetParam(eCharaParam.CHARA_SIZE);
		// The cells checked depend on size: one cell for 1x1, the nine around the position for
		// 3x3, and three cells along an axis chosen by facing for 3x1 and 1x3. Once hit is true
		// the remaining checks are skipped.
		if( size == eCharaSize.S1x1 ){
			if( hit == false ){ if( _CheckBattleTrap(s.PosX  ,s.PosY  ) == true ){ hit = true; } }
		}else if( size == eCharaSize.S3x3 ){
			if( hit == false ){ if( _CheckBattleTrap(s.PosX+1,s.PosY-1) == true ){ hit = true; } }
			if( hit == false ){ if( _CheckBattleTrap(s.PosX+1,s.PosY  ) == true ){ hit = true; } }
			if( hit == false ){ if( _CheckBattleTrap(s.PosX+1,s.PosY+1) == true ){ hit = true; } }
			if( hit == false ){ if( _CheckBattleTrap(s.PosX  ,s.PosY-1) == true ){ hit = true; } }
			if( hit == false ){ if( _CheckBattleTrap(s.PosX  ,s.PosY  ) == true ){ hit = true; } }
			if( hit == false ){ if( _CheckBattleTrap(s.PosX  ,s.PosY+1) == true ){ hit = true; } }
			if( hit == false ){ if( _CheckBattleTrap(s.PosX-1,s.PosY-1) == true ){ hit = true; } }
			if( hit == false ){ if( _CheckBattleTrap(s.PosX-1,s.PosY  ) == true ){ hit = true; } }
			if( hit == false ){ if( _CheckBattleTrap(s.PosX-1,s.PosY+1) == true ){ hit = true; } }
		}else if( size == eCharaSize.S3x1 ){
			if( s.Direct == eDirect.U || s.Direct == eDirect.D ){
				if( hit == false ){ if( _CheckBattleTrap(s.PosX+1,s.PosY) == true ){ hit = true; } }
				if( hit == false ){ if( _CheckBattleTrap(s.PosX  ,s.PosY) == true ){ hit = true; } }
				if( hit == false ){ if( _CheckBattleTrap(s.PosX-1,s.PosY) == true ){ hit = true; } }
			}
			if( s.Direct == eDirect.L || s.Direct == eDirect.R ){
				if( hit == false ){ if( _CheckBattleTrap(s.PosX,s.PosY+1) == true ){ hit = true; } }
				if( hit == false ){ if( _CheckBattleTrap(s.PosX,s.PosY  ) == true ){ hit = true; } }
				if( hit == false ){ if( _CheckBattleTrap(s.PosX,s.PosY-1) == true ){ hit = true; } }
			}
		}else if( size == eCharaSize.S1x3 ){
			if( s.Direct == eDirect.U || s.Direct == eDirect.D ){
				if( hit == false ){ if( _CheckBattleTrap(s.PosX,s.PosY+1) == true ){ hit = true; } }
				if( hit == false ){ if( _CheckBattleTrap(s.PosX,s.PosY  ) == true ){ hit = true; } }
				if( hit == false ){ if( _CheckBattleTrap(s.PosX,s.PosY-1) == true ){ hit = true; } }
			}
			if( s.Direct == eDirect.L || s.Direct == eDirect.R ){
				if( hit == false ){ if( _CheckBattleTrap(s.PosX+1,s.PosY) == true ){ hit = true; } }
				if( hit == false ){ if( _CheckBattleTrap(s.PosX  ,s.PosY) == true ){ hit = true; } }
				if( hit == false ){ if( _CheckBattleTrap(s.PosX-1,s.PosY) == true ){ hit = true; } }
			}
		}
		// Any other size checks no cell and reports no trap.
		return hit;
	}
	private	bool	_CheckBattleTrap( int x, int y ){
		// Players react only to map object traps and enemies only to skill traps; a cell holding a
		// character of the opposite side counts as having no trap.
		if( s.UType == eUType.PLAYE ){
			CharaInfo hit_chara = Scene_Battle_Behaviour.R.battle.GetMapChara( x, y );
			if( hit_chara != null ){
				if( hit_chara.s.UType == eUType.ENEMY ) return false;
			}

			// マップオブジェクト罠判定
			if( Scene_Battle_Behaviour.R.battle.GetMapObjectTrap(x,y) != null ){
				return true;
			}
		}else{
			CharaInfo hit_chara = Scene_Battle_Behaviour.R.battle.GetMapChara( x, y );
			if( hit_chara != null ){
				if( hit_chara.s.UType == eUType.PLAYE ) return false;
			}

			// スキル罠判定
			if( Scene_Battle_Behaviour.R.battle.GetMapSkillTrap(x,y) != null ){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Uses the same footprint as CheckBattleTrap but without stopping at the first hit, so a large
	/// character standing on two trapped cells starts two trap coroutines.
	/// </summary>
	public	void	SetBattleTrap(){
		eMoveType move_type = (eMoveType)GetParam(eCharaParam.MOVE_TYPE);
		if( move_type == eMoveType.FLOAT_ACTIVE ) return;
		if( move_type == eMoveType.FLOAT_PASSIVE ) return;

		eCharaSize size = (eCharaSize)GetParam(eCharaParam.CHARA_SIZE);
		if( size == eCharaSize.S1x1 ){
			_SetBattleTrap(s.PosX,s.PosY);
		}else if( size == eCharaSize.S3x3 ){
			_SetBattleTrap(s.PosX+1,s.PosY-1);
			_SetBattleTrap(s.PosX+1,s.PosY);
			_SetBattleTrap(s.PosX+1,s.PosY+1);
			_SetBattleTrap(s.PosX,s.PosY-1);
			_SetBattleTrap(s.PosX,s.PosY);
			_SetBattleTrap(s.PosX,s.PosY+1);
			_SetBattleTrap(s.PosX-1,s.PosY-1);
			_SetBattleTrap(s.PosX-1,s.PosY);
			_SetBattleTrap(s.PosX-1,s.PosY+1);
		}else if( size == eCharaSize.S3x1 ){
			if( s.Direct == eDirect.U || s.Direct == eDirect.D ){
				_SetBattleTrap(s.PosX+1,s.PosY);
				_SetBattleTrap(s.PosX  ,s.PosY);
				_SetBattleTrap(s.PosX-1,s.PosY);
			}
			if( s.Direct == eDirect.L || s.Direct == eDirect.R ){
				_SetBattleTrap(s.PosX,s.PosY+1);
				_SetBattleTrap(s.PosX,s.PosY  );
				_SetBattleTrap(s.PosX,s.PosY-1);
			}
		}else if( size == eCharaSize.S1x3 ){
			if( s.Direct == eDirect.U || s.Direct == eDirect.D ){
				_SetBattleTrap(s.PosX,s.PosY+1);
				_SetBattleTrap(s.PosX,s.PosY);
				_SetBattleTrap(s.PosX,s.PosY-1);
			}
			if( s.Direct == eDirect.L || s.Direct == eDirect.R ){
				_SetBattleTrap(s.PosX+1,s.PosY);
				_SetBattleTrap(s.PosX  ,s.PosY);
				_SetBattleTrap(s.PosX-1,s.PosY);
			}
		}
	}
	
	/// <summary>
	/// The trap type checked here matches _CheckBattleTrap, and each hit runs in its own coroutine
	/// hosted by the battle behaviour.
	/// </summary>
	private	void	_SetBattleTrap( int x, int y ){
		if( s.UType == eUType.PLAYE ){
			// マップオブジェクト罠判定
			if( Scene_Battle_Behaviour.R.battle.GetMapObjectTrap(x,y) != null ){
				Scene_Battle_Behaviour.R.battle.StartCoroutine(_IBattleTrap(x,y));
			}
		}else{
			// スキル罠判定
			if( Scene_Battle_Behaviour.R.battle.GetMapSkillTrap(x,y) != null ){
				Scene_Battle_Behaviour.R.battle.StartCoroutine(_IBattleTrap(x,y));
			}
		}
	}
	
	IEnumerator _IBattleTrap( int x, int y ){
		TrapBusy = true;
		// Player path: the 0.5 second wait happens only when PlayTrapEffect reports that it played
		// an effect, and FuncTrap then applies the object's trap to this character.
		MapObjectInfo pObjectTrapInfo = Scene_Battle_Behaviour.R.battle.GetMapObjectTrap(x,y);
		if( s.UType == eUType.PLAYE && pObjectTrapInfo != null ){
			float wait_time = 0;
			// エフェクトを再生するなら待つ
			if( pObjectTrapInfo.PlayTrapEffect( m_TrapEffect, this ) == true ){
				wait_time = 0.5f;
			}
			while( wait_time > 0 ){ wait_time-=Time.deltaTime; yield return null; }
			pObjectTrapInfo.FuncTrap( this );
			yield return null;
		}

		// スキル警報器はトラップの回避や破壊の判定があるので、メソッド化できない
		MapTrapInfo pSkillTrapInfo = Scene_Battle_Behaviour.R.battle.GetMapSkillTrap(x,y);
		if( s.UType == eUType.ENEMY && pSkillTrapInfo != null ){
			// With SKILL_574 or a size other than 1x1 the trap's effect still plays, but the
			// character takes no damage and shows VIEW_DESTROY_TRAP instead.
			bool trap_break = IsPassiveSkillToEquip( SkillLabel.SKILL_574_ENEMY_TRAPBREAK );
			if( GetParam( eCharaParam.CHARA_SIZE ) != (int)eCharaSize.S1x1 ){
				// 大型のキャラは罠を無視する
				trap_break = true;
			}

			// Skill label 107 takes its element and effect from the MapTrap_007 row, and the
			// damage, level and poison values from the placed trap's own data.
			if( pSkillTrapInfo.s.SkillLabel == 107 ){
				// 警報器（爆発物を置かれた場合）
				MapTrap map_trap_data = ExcelDBController.GetData( MapTrapLabel.MapTrap_007 );
				// An element not listed below leaves the physical resistance in use.
				eCharaParam regi_type = eCharaParam.REGI_PHYSICS;
				if( map_trap_data.ElementType == ElementTypeLabel.PHYSICS ) regi_type = eCharaParam.REGI_PHYSICS;
				if( map_trap_data.ElementType == ElementTypeLabel.FIRE ) regi_type = eCharaParam.REGI_FIRE;
				if( map_trap_data.ElementType == ElementTypeLabel.WATER ) regi_type = eCharaParam.REGI_WATER;
				if( map_trap_data.ElementType == ElementTypeLabel.WIND ) regi_type = eCharaParam.REGI_WIND;
				if( map_trap_data.EffectLabel != EffectLabel.NONE ){
					Vector3 pos = Scene_Battle_Behaviour.R.battle.GetMapPosition( x, y );
					float wait_time = 0;
					m_TrapEffect.LoadToPlay( map_trap_data.EffectLabel, null, pos, pos, 0, 0, 0, 0, 0, 0 );
					wait_time = 0.5f;
					while( wait_time > 0 ){
						wait_time-=Time.deltaTime; yield return null;
					}
				}
				if( trap_break == true ){
					// 罠を看破
					SetDamageView( StateLabel.VIEW_DESTROY_TRAP );
				}else{
					// Damage is paramA * (200 - resistance) / 100; with paramA 40, resistance 100
					// gives 40, 150 gives 20 and 0 gives 80. A resistance above 200 makes it
					// negative, which SetDamageView shows as VIEW_HP_DAMAGE_HEAL.
					int damage = pSkillTrapInfo.s.paramA * ( 200 - GetParam(regi_type) ) / 100;
					SystemTextLabel add_label = GetAddRegiLabel( regi_type );
					SetDamageView( StateLabel.VIEW_HP_DAMAGE,damage,false,add_label);
					// BlockGatsu is set before AddHP is applied, and DamageLv records the trap's
					// useLv.
					BlockGatsu = true;
					AddHP(-damage);
					DamageLv = pSkillTrapInfo.s.useLv; 
					
					// The poison chance comes from paramB after the character's resistance is
					// checked with no attacker; on success the poison lasts 4 turns at the trap's
					// useLv.
					int per = DF.GetBadStateRegist( null, this, pSkillTrapInfo.s.paramB, eCharaParam.BAD_POISON  );
					if( DF.CheckStatePer( this, StateLabel.BAD_POISON,per) == true ){
						SetStateParam( StateLabel.BAD_POISON, pSkillTrapInfo.s.useLv, eTurnType.TURN, 4 );
					}
				}
			}
			if( pSkillTrapInfo.s.SkillLabel == 108 ){
				// 警報器（炎）の罠
				MapTrap map_trap_data = ExcelDBController.GetData( MapTrapLabel.MapTrap_008 );
				eCharaParam regi_type = eCharaParam.REGI_PHYSICS;
				if( map_trap_data.ElementType == ElementTypeLabel.PHYSICS ) regi_type = eCharaParam.REGI_PHYSICS;
				if( map_trap_data.ElementType == ElementTypeLabel.FIRE ) regi_type = eCharaParam.REGI_FIRE;
				if( map_trap_data.ElementType == ElementTypeLabel.WATER ) regi_type = eCharaParam.REGI_WATER;
				if( map_trap_data.ElementType == ElementTypeLabel.WIND ) regi_type = eCharaParam.REGI_WIND;
				if( map_trap_data.EffectLabel != EffectLabel.NONE ){
					Vector3 pos = Scene_Battle_Behaviour.R.battle.GetMapPosition( x, y );
					float wait_time = 0;
					m_TrapEffect.LoadToPlay( map_trap_data.EffectLabel, null, pos, pos, 0, 0, 0, 0, 0, 0 );
					wait_time = 0.5f;
					while( wait_time > 0 ){
						wait_time-=Time.deltaTime; yield return null;
					}
				}
				if( trap_break == true ){
					// 罠を看破
					SetDamageView( StateLabel.VIEW_DESTROY_TRAP );
				}else{
					// Label 108 also empties the queued moves and directions and clears
					// FuncMove/FuncActv before the damage.
					m_MoveList.Clear();
					m_DirectList.Clear();
					s.FuncMove = false;
					s.FuncActv = false;

					int damage = pSkillTrapInfo.s.paramA * ( 200 - GetParam(regi_type) ) / 100;
					SystemTextLabel add_label = GetAddRegiLabel( regi_type );
					SetDamageView( StateLabel.VIEW_HP_DAMAGE,damage,false,add_label);
					BlockGatsu = true;
					AddHP(-damage);
					DamageLv = pSkillTrapInfo.s.useLv;
				}
			}
			// Label 109 applies only the resistance-scaled damage.
			if( pSkillTrapInfo.s.SkillLabel == 109 ){
				// 警報器（ツルの足止め）の罠
				MapTrap map_trap_data = ExcelDBController.GetData( MapTrapLabel.MapTrap_009 );
				eCharaParam regi_type = eCharaParam.REGI_PHYSICS;
				if( map_trap_data.ElementType == ElementTypeLabel.PHYSICS ) regi_type = eCharaParam.REGI_PHYSICS;
				if( map_trap_data.ElementType == ElementTypeLabel.FIRE ) regi_type = eCharaParam.REGI_FIRE;
				if( map_trap_data.ElementType == ElementTypeLabel.WATER ) regi_type = eCharaParam.REGI_WATER;
				if( map_trap_data.ElementType == ElementTypeLabel.WIND ) regi_type = eCharaParam.REGI_WIND;
				if( map_trap_data.EffectLabel != EffectLabel.NONE ){
					Vector3 pos = Scene_Battle_Behaviour.R.battle.GetMapPosition( x, y );
					float wait_time = 0;
					m_TrapEffect.LoadToPlay( map_trap_data.EffectLabel, null, pos, pos, 0, 0, 0, 0, 0, 0 );
					wait_time = 0.5f;
					while( wait_time > 0 ){
						wait_time-=Time.deltaTime; yield return null;
					}
				}
				if( trap_break == true ){
					// 罠を看破
					SetDamageView( StateLabel.VIEW_DESTROY_TRAP );
				}else{
					int damage = pSkillTrapInfo.s.paramA * ( 200 - GetParam(regi_type) ) / 100; 
					SystemTextLabel add_label = GetAddRegiLabel( regi_type );
					SetDamageView( StateLabel.VIEW_HP_DAMAGE,damage,false,add_label);
					BlockGatsu = true;
					AddHP(-damage);
					DamageLv = pSkillTrapInfo.s.useLv;
				}
			}
		}
		// After one frame the coroutine waits for the trap effect and for every queued or visible
		// damage number, and only then removes the skill trap and clears TrapBusy.
		yield return null;
		while( m_TrapEffect.IsAlive() ){ yield return null; }
		while( IsDamageView() ){ yield return null; }
		// Only the enemy skill-trap path removes its trap from MapTrapList; map object traps stay
		// where they are.
		if( s.UType == eUType.ENEMY && pSkillTrapInfo != null ){
			// スキル警報器は毎ターン出てくるものではないので、一回発動したら消す
			SingletonMonoBehaviour<GlobalParam>.I.MapTrapList.Remove(pSkillTrapInfo);
		}
		TrapBusy = false;
	}


	//---------------------------------------------------------------------------
	// ダメージ表示
	//---------------------------------------------------------------------------
	public	bool	IsDamageView(){
		// True while entries are queued, while the gap after the last shown entry is still
		// counting down, or while numbers are still on screen.
		if( m_DamageList.Count > 0  ) return true;
		if( m_DamageListWait > 0  ) return true;
		if( m_ActiveDamage.Count > 0  ) return true;	//数字が表示中
		return false;
	}

	public	void	SetDamageView( StateLabel state_label, int param=0, bool critical=false, SystemTextLabel add_label=SystemTextLabel.NONE ){
		State state_data = ExcelDBController.GetData( state_label );
		// Negative HP or MP damage is re-queued under the matching *_DAMAGE_HEAL label with the
		// value still negative.
		if( state_label == StateLabel.VIEW_HP_DAMAGE && param < 0 ){
			SetDamageView( StateLabel.VIEW_HP_DAMAGE_HEAL, param, critical, add_label );
			return;
		}
		if( state_label == StateLabel.VIEW_MP_DAMAGE && param < 0 ){
			SetDamageView( StateLabel.VIEW_MP_DAMAGE_HEAL, param, critical, add_label );
			return;
		}
		// These six numeric labels are queued with null text so only the number shows; every other
		// label uses the state's ViewText.
		if( state_label == StateLabel.VIEW_HP_DAMAGE ||
		    state_label == StateLabel.VIEW_HP_DAMAGE_HEAL ||
		    state_label == StateLabel.VIEW_HP_HEAL ||
		    state_label == StateLabel.VIEW_MP_DAMAGE ||
		    state_label == StateLabel.VIEW_MP_DAMAGE_HEAL ||
		    state_label == StateLabel.VIEW_MP_HEAL
		){
			m_DamageList.AddEx( new BattleDamageInfo(eDamageType.DAMAGE,(rLanguageText)null,param,state_data.Color,state_data.TextMotion,critical,state_data.NextWait,add_label) );
		}else{
			m_DamageList.AddEx( new BattleDamageInfo(eDamageType.DAMAGE,state_data.ViewText,param,state_data.Color,state_data.TextMotion,critical,state_data.NextWait,add_label) );
		}
	}
	public	void	SetExpView( int exp_param, int jp_param ){
		// Queued with a 0.0f wait, so the next entry can be released on the following update.
		m_DamageList.AddEx( new BattleDamageInfo(eDamageType.EXP, exp_param, jp_param, 0.0f));
	}
	public	void	SetMessageView( StateLabel state_label ){
		State state_data = ExcelDBController.GetData( state_label );
		// Message entries take text, colour, motion and wait from the State row and carry no
		// number.
		m_DamageList.AddEx( new BattleDamageInfo(eDamageType.TOP,state_data.ViewText,state_data.Color,state_data.TextMotion,state_data.NextWait) );
	}
	public	void	DestroyDamage(){
		// The queue and the wait are reset even when the pool manager is gone, and active numbers
		// return to the pool only while it is active and their GameObject still exists.
		m_DamageList.Clear();
		m_DamageListWait = 0;
		if( SingletonMonoBehaviour<PrefabPoolManager>.IsActive() == true ){
			for( int i = 0; i < m_ActiveDamage.Count; i ++ ){
				if( m_ActiveDamage[i].gameObject == null ) continue;
				SingletonMonoBehaviour<PrefabPoolManager>.I.Return_DamageNum( m_ActiveDamage[i].gameObject );
			}
		}
		m_ActiveDamage.Clear();
	}
	private	void	_UpdateDamage( float delta_time ){
		// ダメージ表示
		if( m_DamageListWait > 0 ) m_DamageListWait -= delta_time;
		if( m_DamageList.Count > 0 && m_DamageListWait <= 0 ){
			// The pooled object is parented to the model's billboard front object, reset to its
			// local origin, activated and moved to the last sibling so it draws above earlier
			// numbers.
			GameObject add_view = SingletonMonoBehaviour<PrefabPoolManager>.I.Rental_DamageNum( Model.GetBillBoardFrontObject().transform );
			add_view.transform.localPosition = Vector3.zero;
			add_view.SetSelfActive( true );
			add_view.transform.SetAsLastSibling();
			UIBattleDamage script = add_view.GetComponent<UIBattleDamage>();
			script.StartParam( m_DamageList[0] );
			m_DamageListWait = m_DamageList[0].waitTime;
			m_DamageList.Remove( m_DamageList[0] );
			m_ActiveDamage.AddEx( script );
		}

		// 数字表示衝撃終了
		for( int i = 0; i < m_ActiveDamage.Count; i ++ ){
			UIBattleDamage script = m_ActiveDamage[i];
			if( script.GetActive() == false ){
				// 回収
				SingletonMonoBehaviour<PrefabPoolManager>.I.Return_DamageNum( script.gameObject );
				m_ActiveDamage.Remove(script);
				i--;
			}
		}
	}

	// エフェクト再生(エフェクト終了待ちはしない)
	public	BattleEffectInfo	EffectPlay( EffectLabel effect_label, eEffecPos target_pos=eEffecPos.BASE ){
		// NONE returns null; otherwise a new effect starts at the chosen position on the model and
		// is returned without waiting for it to end.
		if( effect_label == EffectLabel.NONE ) return null;
		BattleEffectInfo pEffect = new BattleEffectInfo( eEffectTargetType.NONE );
		pEffect.LoadToPlay( effect_label, Model.transform, Vector3.zero, FindPosition(target_pos), 0, 0, 0, 0, 0, 0 );
		return pEffect;
	}
	
	private EquipLabel _GetWeaponLabel(){
		CharaEquipInfo wep = GetEquipData(eEquipSlot.WEAPON);
		// An empty weapon slot is reported as EQUIP_NOWEAPON rather than NONE, so callers
		// always get a weapon label.
		if(wep.Label4==EquipLabel.NONE) return EquipLabel.EQUIP_NOWEAPON;
		return wep.Label4;
	}
}
