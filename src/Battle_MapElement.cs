/*
 * Represents map-side objects of a battle. MapEventInfo pairs a saved event record (editor ID and
 * open state) with a prefab model that it loads, positions, opens, tints and blinks. MapInfo
 * describes one grid cell with its units, movement and targeting marks and per-direction arrow
 * entries, and SaveDataEvent is the copyable saved part of an event. MapEventInfo keeps its
 * coordinates and open flag even while no model exists, and its model-facing calls do nothing when
 * Model is null. Blinking needs SelectBlinkStart followed by repeated Update_Color calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

[System.Serializable]
public class MapEventInfo
{
	/// <summary>
	/// Saved state of this event: the constructor stores the editor ID here, and SetOpen and
	/// CreateObject keep its open flag current.
	/// </summary>
	public SaveDataEvent s = new SaveDataEvent();

	//一意なラベル
	public MapEventLabel label;
	//X配置
	public int x;
	//Y配置
	public int y;

	public bool ui_open;

	//プレハブのモデル
	public MapObjectModelController Model;

	public bool colorSetIgnore;
	private bool m_BlinkEnable;
	private readonly string EVENT_ICON = "UI_img_mapicon01";
	private readonly string EVENT_ICON_EDITOR = "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_mapicon01.png";

	public MapEventInfo(int _editor_id, MapEventLabel _label)
	{
		s.MapEditorID = _editor_id;
		label = _label;
	}

	public void CreateObject(Transform parent, bool open_flag = false)
	{
		// Removes any earlier model first, so calling this again replaces the model rather than
		// duplicating it.
		Destroy();

		string prefab_name = ExcelDBController.GetData(label).PrefabName;
		// The open flag is saved even when the label has no prefab and no model is created.
		s.open = open_flag;
		if (string.IsNullOrEmpty(prefab_name))
		{
			return;
		}

		string err_str = lorriMex.SingletonMonoBehaviour<GlobalParam>.I.GetEditorPath_MapEventPrefab(label);

		// Loads the prefab from the map_common bundle through the resource pool, passing the
		// editor prefab path alongside the prefab name.
		GameObject obj = GlobalParam.I.poolRes.Load2Create(err_str, "map_common", prefab_name, parent, false);

		Model = obj.GetComponent<MapObjectModelController>();

		Model.Initialize(80f, EVENT_ICON, EVENT_ICON_EDITOR, KeyIconLabel.NONE);

		//初期状態の開閉フラグ反映
		SetOpen(open_flag, false);
	}

	public void SetPosition(int _x, int _y, eDirect _direct)
	{
		//更新
		x = _x;
		y = _y;

		if (Model == null)
		{
			return;
		}


		Scene_Battle_Behaviour.R.battle.GetMapData(x, y);

		// Moves the model to the world position of cell (x, y), then turns it about the Y axis by
		// the angle for the given direction.
		Vector3 pos = Scene_Battle_Behaviour.R.battle.GetMapPosition(x, y);

		Model.transform.position = pos;

		//向き設定
		float rad = DF.GetDirectRot(_direct);
		lorriMex.RLib.SetLocalEulerAngles(Model.gameObject, 0, rad, 0);
	}

	public void SetOpen(bool flag, bool animation)
	{
		s.open = flag;

		if (Model != null)
		{
			Model.SetOpen(flag, animation);
		}

	}

	public void Destroy()
	{
		if (Model != null)
		{
			Model.Destroy();
			GameObject.Destroy(Model.gameObject);
			Model = null;
		}
	}

	//発光させる
	public void SelectBlinkStart()
	{
		m_BlinkEnable = true;
	}
	//発光を止める
	public void SelectBlinkStop()
	{
		// Restores highlight power 1 before stopping, so the model is not left at the blink level
		// the last Update_Color applied.
		SetHighlightColorPower(1);
		m_BlinkEnable = false;
	}

	public void Update_Color()
	{
		//発光チェック
		if (m_BlinkEnable == true && Scene_Battle_Behaviour.R != null)
		{

			// Runs only while blinking is on and a battle scene exists. The strength comes from
			// the battle, not from this event.
			float param = Scene_Battle_Behaviour.R.battle.GetMapBlinkParam();
			SetHighlightColorPower(param);
		}
	}

	public void SetUIOpen(bool flag)
	{
		if (Model != null)
		{
			Model.SetUIOpen(flag);
		}
	}

	public void SetMapColor(float param)
	{
		// colorSetIgnore lets an event keep its own color when the map is tinted.
		if (Model != null && colorSetIgnore == false)
		{
			Model.SetMapColor(param);
		}
	}

	public void SetHighlightColorPower(float param)
	{
		if (Model != null)
		{
			Model.SetHighlightColorPower(param);
		}
	}
}



/// <summary>
/// Saved part of a map event. Initialize resets nothing, and CreateCopy copies both fields.
/// </summary>
[System.Serializable]
public class SaveDataEvent : SaveDataBase
{
	public int MapEditorID;

	public bool open;

	public override void Initialize()
	{

	}

	//コピー作成
	public SaveDataEvent CreateCopy(SaveDataEvent pRet = null)
	{
		if (pRet == null)
		{
			pRet = new SaveDataEvent();
		}

		pRet.MapEditorID = MapEditorID;
		pRet.open = open;
		return pRet;
	}
}



/// <summary>
/// One map cell: its coordinates, heights, the unit on it and any multi-cell unit covering it, its
/// map chip, and per-turn movement, attack and skill range marks.
/// </summary>
public class MapInfo
{
	//自身の座標
	public int x;
	public int y;

	public Vector2Int pos;

	public bool HitFlag;


	public int HeightTop10;

	public int CharaHeightTop10;
	public int CharaHeightBottom10;

	public bool CharaMoveFlag;
	public int CharaNoTop;


	//ユニット配置
	public CharaInfo pUnit;
	//マルチサイズユニット配置
	public CharaInfo pBig;


	public eUType ZocType;

	//マップチップ情報
	public MapChip pMapChip;

	public int AddLenMax;


	//初期配置方向
	public eDirect initDirect = eDirect.D;

	public bool MoveEnable;
	public bool MoveStopEnable;
	public int MoveCheck;
	public int MoveCost;
	public bool MoveBlock;
	public bool JumpSkip;
	public bool AtkTargetEnable;
	public bool AtkTargetIgnore;
	//攻撃レンジ
	public int AtkLen;
	public int SkillLen;
	public bool SkillLenTargetEnable;
	public int SkillRange;
	public bool SkillRangeTargetEnable;


	public List<MapInfoArrow> ArrowInfoList = new List<MapInfoArrow>(256);
	public int ChipInitPos;


	public bool AIParamSet;

	public float AIScore;

	//コンストラクタ
	public MapInfo()
	{
		pMapChip = new MapChip();
		pMapChip.MapChipLabel = MapChipLabel.NONE;

		ArrowInfoList.Clear();
	}

	public CharaInfo GetCharaInfo(bool kabaware_check = true)
	{
		//憑依チェック
		if (pUnit != null && pUnit.pKabaware != null)
		{
			// With the check on, a unit whose Kabaware flag is set reports its pKabaware unit
			// instead of itself. Otherwise pUnit comes first, then pBig, then null.
			if (pUnit.Kabaware && kabaware_check != false)
			{
				return pUnit.pKabaware;
			}
		}

		//本体
		if (pUnit != null) { return pUnit; }
		if (pBig != null) { return pBig; }

		return null;
	}


	//マスからエフェクト発動
	public void EffectPlay(EffectLabel effect_label, float add_y = 0.1f)
	{
		if (effect_label == EffectLabel.NONE) return;

		Vector3 pos = Scene_Battle_Behaviour.R.battle.GetMapPosition(x, y);
		// Raises the effect slightly above the cell surface, by 0.1 unless the caller passes
		// another offset.
		pos.y += add_y;

		BattleEffectInfo pBattleEffectInfo = new BattleEffectInfo(eEffectTargetType.NONE);
		pBattleEffectInfo.LoadToPlay(effect_label, null, Vector3.zero, pos, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
	}

	public MapInfoArrow GetMapInfoArrow(int pos)
	{
		// Linear search that returns the first arrow whose direction matches pos, or null if none
		// matches.
		for (int i = 0; i < ArrowInfoList.Count; i++)
		{
			if (ArrowInfoList[i].pos == pos) { return ArrowInfoList[i]; }
		}
		return null;
	}
}




/// <summary>
/// Arrow entry for one direction from a cell, with bow and gun flags.
/// </summary>
[System.Serializable]
public class MapInfoArrow
{
	//何方向の矢印か
	public int pos;

	public bool bow;
	public bool gun;
}
