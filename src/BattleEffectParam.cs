// 魔法アニメーション用エフェクト情報
public class BattleEffectParam
{
	public eCameraPos		CameraPos;
	public eCameraZoom		CameraZoom;
	public bool				WeaponView;

	public bool				AttackEffectView;		// 攻撃演出をONにするかどうか

	public AnimeTypeLabel		AnimeType;
	/// <summary>
	/// Needs setting whenever AttackEffectView is true.
	/// </summary>
	public eEffectStartType		AnimeWait;				// アニメーションを発生させる攻撃タイミング（攻撃演出をONにするならここも設定する事）

	public float			AnimeTime;

	public bool				MissSkip;	// 回避を含む繰り返し攻撃のアニメーション短縮を拒否するかどうか（trueなら拒否）

	/// <summary>
	/// SetParam fills every field from one row of a Skill or an Item, selected by no.
	/// </summary>
	public EffectLabel		Effect;
	public eEffectTargetType		EffectPos;	// 移動とか
	public float			EffectSpeed;	// 移動とか
	/// <summary>
	/// Set to -1 for the preparation step (no == 0).
	/// </summary>
	public float			EffectDamage;	// 特殊なダメージ演出

	public float			EndWaitTime;

	//----

	// セットアップ（Skill）
	public void SetParam( Skill pSkillDB, int no )
	{
		// 最後の一撃
		if( no == -1 )
		{
			// カメラ位置
			CameraPos			= pSkillDB.SimpleCameraPos;
			CameraZoom			= pSkillDB.SimpleCameraZoom;
			WeaponView			= pSkillDB.SimpleWeaponView;
			// AttackEffectView is read from the data only for regular hits; both special steps
			// force it to false.
			AttackEffectView	= false;

			// 演出
			AnimeType		= pSkillDB.SimpleAnime;
			AnimeWait		= pSkillDB.SimpleAnimeWait;

			AnimeTime				= pSkillDB.SimpleAnimeTime;

			MissSkip				= pSkillDB.SimpleMissSkip;

			// エフェクト
			Effect		= pSkillDB.SimpleEffect;
			EffectPos	= pSkillDB.SimpleEffectPos;
			// The Simple and Pre columns carry no speed, so the effect speed is forced to 0.
			EffectSpeed	= 0.0f;	// エフェクトスピードは無らしい
			EffectDamage= pSkillDB.SimpleEffectDamage;

			EndWaitTime		= pSkillDB.SimpleEffectTime;
		}
		// 攻撃前準備
		else if( no == 0 )
		{
			// カメラ位置
			CameraPos			= pSkillDB.PreCameraPos;
			CameraZoom			= pSkillDB.PreCameraZoom;
			WeaponView			= pSkillDB.PreWeaponView;
			AttackEffectView	= false;	// 無

			// 演出
			AnimeType		= pSkillDB.PreAnime;
			AnimeWait		= pSkillDB.PreAnimeWait;

			AnimeTime		= pSkillDB.PreAnimeTime;

			// The preparation step never takes MissSkip from the data.
			MissSkip		= false;	// 残念属性はなし

			// エフェクト
			Effect		= pSkillDB.PreEffect;
			EffectPos	= pSkillDB.PreEffectPos;
			EffectSpeed	= 0.0f;	// エフェクトスピードは無らしい
			// -1 is stored here as a marker value instead of a damage setting.
			EffectDamage= -1.0f;	// ここには入れない

			EndWaitTime		= pSkillDB.PreEffectTime;
		}
		// 通常攻撃
		else
		{
			// カメラ位置
			CameraPos			= pSkillDB.CameraPos[no-1];
			// Array index no-1, so no = 1 reads element 0. The value must lie between 1 and the
			// array length, or the lookup throws.
			CameraZoom			= pSkillDB.CameraZoom[no-1];
			WeaponView			= pSkillDB.WeaponView[no-1];
			AttackEffectView	= pSkillDB.AttackEffectView[no-1];

			// 演出
			AnimeType		= pSkillDB.Anime[no-1];
			AnimeWait		= pSkillDB.AnimeWait[no-1];

			AnimeTime		= pSkillDB.AnimeTime[no-1];

			MissSkip				= pSkillDB.MissSkip[no-1];

			// エフェクト
			Effect		= pSkillDB.Effect[no-1];
			EffectPos	= pSkillDB.EffectPos[no-1];
			EffectSpeed	= pSkillDB.EffectSpeed[no-1];
			EffectDamage= pSkillDB.EffectDamage[no-1];

			EndWaitTime		= pSkillDB.EndWait[no-1];
		}
	}

	// セットアップ（Item）
	public void SetParam( Item pItemDB, int no )
	{
		// 最後の一撃
		if( no == -1 )
		{
			// カメラ位置
			CameraPos			= pItemDB.SimpleCameraPos;
			CameraZoom			= pItemDB.SimpleCameraZoom;
			WeaponView			= pItemDB.SimpleWeaponView;
			AttackEffectView	= false;

			// 演出
			AnimeType		= pItemDB.SimpleAnime;
			AnimeWait		= pItemDB.SimpleAnimeWait;

			AnimeTime				= pItemDB.SimpleAnimeTime;

			MissSkip				= pItemDB.SimpleMissSkip;

			// エフェクト
			Effect		= pItemDB.SimpleEffect;
			EffectPos	= pItemDB.SimpleEffectPos;
			EffectSpeed	= 0.0f;	// エフェクトスピードは無らしい
			EffectDamage= pItemDB.SimpleEffectDamage;

			EndWaitTime		= pItemDB.SimpleEffectTime;
		}
		// 攻撃前準備
		else if( no == 0 )
		{
			// カメラ位置
			CameraPos			= pItemDB.PreCameraPos;
			CameraZoom			= pItemDB.PreCameraZoom;
			WeaponView			= pItemDB.PreWeaponView;
			AttackEffectView	= false;	// 無

			// 演出
			AnimeType		= pItemDB.PreAnime;
			AnimeWait		= pItemDB.PreAnimeWait;

			AnimeTime		= pItemDB.PreAnimeTime;

			MissSkip		= false;	// 残念属性はなし

			// エフェクト
			Effect		= pItemDB.PreEffect;
			EffectPos	= pItemDB.PreEffectPos;
			EffectSpeed	= 0.0f;	// エフェクトスピードは無らしい
			// Matches the Skill overload: the preparation step always gets -1.
			EffectDamage= -1.0f;	// ここには入れない

			EndWaitTime		= pItemDB.PreEffectTime;
		}
		// 通常攻撃
		else
		{
			// カメラ位置
			CameraPos			= pItemDB.CameraPos[no-1];
			// no = 2 reads element 1 of each Item array.
			CameraZoom			= pItemDB.CameraZoom[no-1];
			WeaponView			= pItemDB.WeaponView[no-1];
			AttackEffectView	= pItemDB.AttackEffectView[no-1];

			// 演出
			AnimeType		= pItemDB.Anime[no-1];
			AnimeWait		= pItemDB.AnimeWait[no-1];

			AnimeTime		= pItemDB.AnimeTime[no-1];

			MissSkip				= pItemDB.MissSkip[no-1];

			// エフェクト
			Effect		= pItemDB.Effect[no-1];
			EffectPos	= pItemDB.EffectPos[no-1];
			EffectSpeed	= pItemDB.EffectSpeed[no-1];
			EffectDamage= pItemDB.EffectDamage[no-1];

			EndWaitTime		= pItemDB.EndWait[no-1];
		}
	}
}
