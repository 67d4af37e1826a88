using lorriMex;
using System.Collections.Generic;
using UnityEngine;

// 開始待機付きのバトルエフェクト
public class BattleEffectInfo
{
	//========================.

	// エフェクト情報
	public	GameObject		go;

	// エフェクトパーティクル
	public	ParticleSystem	topParticle;

	// 移動ありのエフェクト
	public	bool			isMove;
	//----

	// エフェクトラベル
	private	EffectLabel		m_EffectLabel;

	// 待機時間
	private	float			m_LifeDelay;

	// 有効時間
	private	float			m_LifeTime;

	//========================.

	// ArrowPath
	private	Battle_ArrowPath		m_ArrowPath = new Battle_ArrowPath();

	// パーティクル郡
	private	List<ParticleSystem>	m_Particles = new List<ParticleSystem>();

	//=============================.
	// 生存チェック

	public BattleEffectInfo( eEffectTargetType target_type )
	{
		// Only these four target types start out flagged as moving; Load, Play and LoadToPlay
		// clear the flag again and only IMove sets it back to true.
		isMove = (target_type == eEffectTargetType.P_E || target_type == eEffectTargetType.PR_E || target_type == eEffectTargetType.PR_EB1 || target_type == eEffectTargetType.E_P);
	}

	// 生存チェック
	public bool IsAlive()
	{
		// エフェクトラベル無しならfalse
		if( m_EffectLabel == EffectLabel.NONE ){ return false; }

		// 待機時間中ならtrue
		if( m_LifeDelay > 0.0f ){ return true; }

		// アニメーションオブジェクトがnullならfalse
		if( go == null ){ return false; }

		// アニメーションパーティクルオブジェクトがnullならfalse
		if( topParticle == null ){ return false; }

		// Passing true also checks child particle systems, so the effect counts as alive until
		// every child has finished.
		return topParticle.IsAlive( true );
	}

	//=============================.
	// ロード

	// ロード
	public void Load( EffectLabel effect_label )
	{
		// 初期位置で出てしまうのを回避
		isMove = false;

		// エフェクトデータ
		Effect pEffectDB = ExcelDBController.GetData( effect_label );
		if( pEffectDB == null )
		{
			// Only logs: execution continues and the FileName read below dereferences the missing
			// entry.
			Debug.LogError( "不明なエフェクトです [" + effect_label.ToString() + "]" );
		}

		// パス
		string resource_name = pEffectDB.FileName;
		string path			= GlobalParam.I.GetEditorPath_EffectPrefab( effect_label );

		// エフェクト読み込み
		go = GlobalParam.I.poolRes.Load2Create( path, "effect", resource_name );
		if( go == null ){ Debug.LogError( "EffectLoadError [" + effect_label.ToString() + "] = " + resource_name ); }

		//----------.
		// ラベル記録
		m_EffectLabel = effect_label;

		// The particle system must sit on the prefab root; Stop and Play below use it without a
		// null check.
		topParticle = go.GetComponent<ParticleSystem>();

		m_Particles.Clear();
		// GetComponentsInChildren includes the root's own ParticleSystem, so the root is also in
		// m_Particles.
		ParticleSystem[] pAllParticle = go.GetComponentsInChildren<ParticleSystem>();
		if( pAllParticle != null )
		{
			for( int i = 0; i < pAllParticle.Length; i++ )
			{
				m_Particles.Add( pAllParticle[i] );
			}
		}

		// 停止
		topParticle.Stop( true );
	}

	//=============================.
	// 座標操作

	// レイヤー設定
	public void SetLayer( string layer_name )
	{
		if( go == null ){ Debug.LogError( "GameObject が null です" ); }

		// レイヤー変更（UI）
		RLib.SetLayer( go, layer_name );
	}

	// 座標操作
	public void SetPos( Transform parent, Vector3 local_position = default(Vector3), Vector3 init_position = default(Vector3) )
	{
		if( go == null ){ Debug.LogError( "GameObject が null です" ); }

		// エフェクトデータ
		Effect pEffectDB = ExcelDBController.GetData( m_EffectLabel );
		if( pEffectDB == null )
		{
			Debug.LogError( "不明なエフェクトです [" + m_EffectLabel.ToString() + "]" );
		}

		// Without a parent, or when the effect data disables parenting, the effect is placed in
		// world space at init_position and local_position is ignored.
		if( parent == null || pEffectDB.UseParent == false )
		{
			// 初期化
			go.transform.position = init_position;
		}
		else
		{
			// 子供にする（向きと大きさが変わるらしい）
			go.transform.SetParent( parent, false );
			// SetParent with worldPositionStays false keeps local values, so the parent's rotation
			// and scale now apply to the effect.
			go.transform.localPosition = local_position;
		}
	}

	// 向きの設定
	public void SetDirect( eDirect set_direct )
	{
		if( go == null ){ return; }

		// 向きを設定する必要あり
		Vector3 effect_angle = go.transform.localEulerAngles;
		// Turns the effect to face the opposite way from the direction's rotation, e.g. a
		// direction of 90 gives a y angle of -90.
		effect_angle.y = DF.GetDirectRot( set_direct ) - 180.0f;
		go.transform.localEulerAngles = effect_angle;
	}

	//----

	// 再生（gameObject も destroy する）
	public void Play
	(
		bool	auto_destroy = false,
		bool	play_se = false,		// SE再生

		float	_QuakeDelay			= 0.0f,	// 振動開始までの待機時間（.5f = 0.5秒待つ）
		float	_QuakeTime			= 0.0f,	// 振動する時間（.5f = 0.5秒間振動する）
		float	_QuakeXMin			= 0.0f,	// X軸の101.×××座標　への　最小ブレ幅（% 3.0f なら 3 %）
		float	_QuakeXMax			= 0.0f,	// X軸の101.×××座標　への　最大ブレ幅（% 3.0f なら 3 %）
		float	_QuakeYMin			= 0.0f,	// Y軸の101.×××座標　への　最小ブレ幅（% 3.0f なら 3 %）
		float	_QuakeYMax			= 0.0f,	// Y軸の101.×××座標　への　最大ブレ幅（% 3.0f なら 3 %）
		float	_QuakeSetTiming		= 0.0f,	// 振動座標設定タイミング（.5f なら 0.5秒経過後から振動が止まるまでの間で座標設定する）
		float	_QuakeCameraSpeed	= 0.0f,	// 振動座標入力速度（小数を省いた数値を入れる　例）1.5f なら本来は 15 が入力されてる）
		float	_QuakeAttenuation	= 0.0f	// 減衰率（小数を省いた数値を入れる　例）1.5f なら本来は 15 が入力されてる）
	)
	{
		// 座標がおかしくて出てしまうのを回避
		isMove = false;

		if( go == null ){ Debug.LogError( "GameObject が null です" ); }
		if( topParticle == null ){ Debug.LogError( "ParticleSystem が null です" ); }

		// エフェクトデータ
		Effect pEffectDB = ExcelDBController.GetData( m_EffectLabel );
		if( pEffectDB == null )
		{
			Debug.LogError( "不明なエフェクトです [" + m_EffectLabel.ToString() + "]" );
		}

		//===================.
		// 自動破棄

		if( auto_destroy == true )
		{
			// 寿命
			m_LifeTime = 10.0f;
			// A LifeTime of zero or less in the effect data falls back to the 10 second default.
			if( pEffectDB.LifeTime > 0.0f ){ m_LifeTime = pEffectDB.LifeTime; }

			// 設定
			GameObject.Destroy( go, m_LifeTime );
		}

		//===================.
		// 開始

		// 全て再生
		for( int i = 0; i < m_Particles.Count; i++ )
		{
			// 自動再生の場合のみ
			if( m_Particles[i].main.playOnAwake == true )
			{
				// Play(false) starts only this system; children flagged playOnAwake are handled by
				// their own loop entries.
				m_Particles[i].Play( false );
			}
		}

		//===================.
		// SE 再生

		if( SoundManager.IsActive() == true && play_se == true )
		{
			// SE は最大３つ
			for( int i = 0; i < 3; i++ )
			{
				// 有効な SE 持ちなら
				if( pEffectDB.SE[i] != SEFileLabel.NONE )
				{
					// SE 再生
					SoundManager.I.PlaySE( (int)pEffectDB.SE[i], true, pEffectDB.SEDelay[i] );
				}
			}
		}

		//===================.
		// 振動
		if( play_se == true && Scene_Battle_Behaviour.R != null && Scene_Battle_Behaviour.R.mapCamera != null )
		{
			// The coroutine runs on the battle scene behaviour, so destroying the effect object
			// does not stop the shake.
			Scene_Battle_Behaviour.R.StartCoroutine
			(
				_SetQuake
				(
					m_EffectLabel,
					
					_QuakeDelay,		// 振動開始までの待機時間（.5f = 0.5秒待つ）
					_QuakeTime,			// 振動する時間（.5f = 0.5秒間振動する）
					_QuakeXMin,			// X軸の101.×××座標　への　最小ブレ幅（% 3.0f なら 3 %）
					_QuakeXMax,			// X軸の101.×××座標　への　最大ブレ幅（% 3.0f なら 3 %）
					_QuakeYMin,			// Y軸の101.×××座標　への　最小ブレ幅（% 3.0f なら 3 %）
					_QuakeYMax,			// Y軸の101.×××座標　への　最大ブレ幅（% 3.0f なら 3 %）
					_QuakeSetTiming,	// 振動座標設定タイミング（.5f なら 0.5秒経過後から振動が止まるまでの間で座標設定する）
					_QuakeCameraSpeed,	// 振動座標入力速度（小数を省いた数値を入れる　例）1.5f なら本来は 15 が入力されてる）
					_QuakeAttenuation	// 減衰率（小数を省いた数値を入れる　例）1.5f なら本来は 15 が入力されてる）
				)
			);
		}
	}

	// 振動の設定
	private System.Collections.IEnumerator _SetQuake
	(
		EffectLabel	effect_label,

		float	_QuakeDelay			= 0.0f,	// 振動開始までの待機時間（.5f = 0.5秒待つ）
		float	_QuakeTime			= 0.0f,	// 振動する時間（.5f = 0.5秒間振動する）
		float	_QuakeXMin			= 0.0f,	// X軸の101.×××座標　への　最小ブレ幅（% 3.0f なら 3 %）
		float	_QuakeXMax			= 0.0f,	// X軸の101.×××座標　への　最大ブレ幅（% 3.0f なら 3 %）
		float	_QuakeYMin			= 0.0f,	// Y軸の101.×××座標　への　最小ブレ幅（% 3.0f なら 3 %）
		float	_QuakeYMax			= 0.0f,	// Y軸の101.×××座標　への　最大ブレ幅（% 3.0f なら 3 %）
		float	_QuakeSetTiming		= 0.0f,	// 振動座標設定タイミング（.5f なら 0.5秒経過後から振動が止まるまでの間で座標設定する）
		float	_QuakeCameraSpeed	= 0.0f,	// 振動座標入力速度（小数を省いた数値を入れる　例）1.5f なら本来は 15 が入力されてる）
		float	_QuakeAttenuation	= 0.0f	// 減衰率（小数を省いた数値を入れる　例）1.5f なら本来は 15 が入力されてる）
	)
	{
		// エフェクトデータ
		Effect pEffectDB = ExcelDBController.GetData( effect_label );

		//----

		if( _QuakeTime <= 0.0f )
		{
			// エフェクトに設定されてる値の取得
			// 通常はこっち（または cs で刺さってるエフェクトの個別設定）
			_QuakeDelay			= pEffectDB.QuakeDelay;		// 振動開始までの待機時間（.5f = 0.5秒待つ）
			// A caller-given quake time of zero or less makes all nine values come from the effect
			// data; caller values are used only when the caller's time is positive.
			_QuakeTime			= pEffectDB.QuakeTime;		// 振動する時間（.5f = 0.5秒間振動する）
			_QuakeXMin			= pEffectDB.QuakeXMin;		// X軸の101.×××座標　への　最小ブレ幅（% 3.0f なら 3 %）
			_QuakeXMax			= pEffectDB.QuakeXMax;		// X軸の101.×××座標　への　最大ブレ幅（% 3.0f なら 3 %）
			_QuakeYMin			= pEffectDB.QuakeYMin;		// Y軸の101.×××座標　への　最小ブレ幅（% 3.0f なら 3 %）
			_QuakeYMax			= pEffectDB.QuakeYMax;		// Y軸の101.×××座標　への　最大ブレ幅（% 3.0f なら 3 %）
			_QuakeSetTiming		= pEffectDB.QuakeSetTiming;	// 振動座標設定タイミング（.5f なら 0.5秒経過後から振動が止まるまでの間で座標設定する）
			_QuakeCameraSpeed	= pEffectDB.QuakeCameraSpeed;	// 振動座標入力速度（小数を省いた数値を入れる　例）1.5f なら本来は 15 が入力されてる）
			_QuakeAttenuation	= pEffectDB.QuakeAttenuation;	// 減衰率（小数を省いた数値を入れる　例）1.5f なら本来は 15 が入力されてる）
		}

		//----

		if( _QuakeTime <= 0.0f )
		{
			// With no positive quake time in either source, no shake is started.
			yield break;
		}

		while( _QuakeDelay > 0.0f )
		{
			// The delay counts down in scaled time, so a pause or slow motion stretches it.
			_QuakeDelay -= Time.deltaTime;
			yield return null;	// 待つ
		}

		bool isInCamera = true;

		// The shake is started only once, after the delay; the camera then runs it for the given
		// duration.
		Scene_Battle_Behaviour.R.mapCamera.SetQuake( _QuakeTime, _QuakeXMin, _QuakeXMax, _QuakeYMin, _QuakeYMax, _QuakeSetTiming, _QuakeCameraSpeed, _QuakeAttenuation, isInCamera);
	}

	//----

	// 移動以外のエフェクトの設定
	public System.Collections.IEnumerator LoadToPlay( EffectLabel effect_label, float life_delay, System.Action load_callback )
	{
		// 座標がおかしくて出てしまうのを回避
		isMove = false;

		m_LifeDelay = life_delay;
		// IsAlive reports true while this countdown runs, even though nothing is loaded yet.
		while( m_LifeDelay > 0.0f )
		{
			m_LifeDelay -= Time.deltaTime;
			yield return null;	// 待つ
		}

		// 座標は移動しない
		LoadToPlay( effect_label, null, Vector3.zero, Vector3.zero, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f );

		// コールバック
		load_callback?.Invoke();
	}

	//----

	// 読み込んで座標設定して再生
	public void LoadToPlay
	(
		EffectLabel		effect_label,
		Transform		parent,			// 親にする
		Vector3			local_position,	// 親にした際の初期座標（親にしない場合は使われない）

		Vector3			init_position,	// 初期座標（親にしない場合はこれになる）

		float	_QuakeDelay			= 0.0f,	// 振動開始までの待機時間（.5f = 0.5秒待つ）
		float	_QuakeTime			= 0.0f,	// 振動する時間（.5f = 0.5秒間振動する）
		float	_QuakeXMin			= 0.0f,	// X軸の101.×××座標　への　最小ブレ幅（% 3.0f なら 3 %）
		float	_QuakeXMax			= 0.0f,	// X軸の101.×××座標　への　最大ブレ幅（% 3.0f なら 3 %）
		float	_QuakeYMin			= 0.0f,	// Y軸の101.×××座標　への　最小ブレ幅（% 3.0f なら 3 %）
		float	_QuakeYMax			= 0.0f,	// Y軸の101.×××座標　への　最大ブレ幅（% 3.0f なら 3 %）
		float	_QuakeSetTiming		= 0.0f,	// 振動座標設定タイミング（.5f なら 0.5秒経過後から振動が止まるまでの間で座標設定する）
		float	_QuakeCameraSpeed	= 0.0f,	// 振動座標入力速度（小数を省いた数値を入れる　例）1.5f なら本来は 15 が入力されてる）
		float	_QuakeAttenuation	= 0.0f	// 減衰率（小数を省いた数値を入れる　例）1.5f なら本来は 15 が入力されてる）
	)
	{
		// 読み込み
		Load( effect_label );

		// 座標設定
		SetPos( parent, local_position, init_position );

		// 再生
		Play( true, true,	_QuakeDelay, _QuakeTime, _QuakeXMin, _QuakeXMax, _QuakeYMin, _QuakeYMax, _QuakeSetTiming, _QuakeCameraSpeed, _QuakeAttenuation );
	}

	// 弾丸の進行
	public System.Collections.IEnumerator IMove( Vector3 start_position, Vector3 target_position, float move_speed )
	{
		// アニメーション開始
		isMove = true;

		// No object means Load was not called or the effect was already destroyed; the flag is
		// cleared so nothing waits on it.
		if( go == null ){ isMove = false; yield break; }

		// エフェクトデータ
		Effect pEffectDB = ExcelDBController.GetData( m_EffectLabel );

		// 移動セット
		m_ArrowPath.SetTarget( start_position, target_position, pEffectDB.ThrowAngle, move_speed, DF.ARROW_ADD_Y_MAX_BOW );
		// Waits one frame after setting the target before the first move step.
		yield return null;

		// 進行
		while( m_ArrowPath.MoveUpdate( go.transform, true ) == false )
		{
			yield return null;	// 待つ
		}

		// 破棄
		Destroy();

		// アニメーション終了
		isMove = false;
	}

	// 破棄
	public void Destroy()
	{
		if( go != null )
		{
			GameObject.Destroy( go );
		}

		// nullを代入
		go = null;
		// The label is reset to NONE last so IsAlive returns false from now on.
		topParticle = null;
		m_Particles.Clear();
		m_EffectLabel = EffectLabel.NONE;
		m_LifeDelay = 0.0f;
	}
}
