/*
 * A MonoBehaviour that draws the jump arc between two map cells as a quadratic Bezier made of
 * spawned marker objects. Start spawns dummyCount trail dots and four larger markers. Each frame,
 * once the battle map is loaded, both cells exist and their HeightTop10 differ, SetJump computes
 * the control point P1 and the timing, and ViewJump lays out the dots and writes display values
 * into the Inspector fields. UpdateJump then moves P3 along the curve over out_AllTime in a loop.
 * Cells of equal height draw nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

public class LineThrowTest : MonoBehaviour
{

	[SerializeField]	private	GameObject				dummyPointPrefab;
	[SerializeField]	private	Transform				dummyPointParent;
	[SerializeField]	private	int						dummyCount		= 20;
	[SerializeField]	private	int						viewCount		= 20;
	[SerializeField]	private	Vector2Int				startPos		;
	[SerializeField]	private	Vector2Int				targetPos		;
	[SerializeField]	private	float					out_DeltaTimeScale		= 1.0f;			//	処理時間倍.
	[SerializeField]	private	float					out_P1Ratio				= 0.7f;			//	P1。
	[SerializeField]	private	float					out_P1Add;							//	P1 高さ足し.
	[SerializeField]	private	float					out_JumpHeightAbs;					//	ジャンプ高さ.
	[SerializeField]	private	float					out_AllTime;						//	総移動時間.
	[SerializeField]	private	float					out_TopTime;						//	移動速度ピーク ratio.
	[SerializeField]	private	float					view_maxHeight;						//	表示上の最大Ｙ.
	[SerializeField]	private	float					view_maxHeightRatio;				//	表示上の最大Ｙの時のratio.
	[SerializeField]	private	float					view_maxHeightMathRatio;			//	表示上の最大Ｙになる計算上のratio.
	[SerializeField]	private	float					view_secondHeight;					//	表示上の２個目のY座標.
	[SerializeField]	private	int						viewNum;

	/// <summary>
	/// Step in curve parameter between trail dots before scaling by out_DeltaTimeScale.
	/// </summary>
	private	float											secInterval			= 0.033333335f;
	private	List<GameObject>							m_SphereList		= new List<GameObject>();
	private	float											m_SphereSize		= 0.4f;
	private	GameObject										m_SphereP0;
	private	GameObject										m_SphereP1;
	private	GameObject										m_SphereP2;
	private	GameObject										m_SphereP3;

	/// <summary>
	/// Height differences at or below this value use a plain midpoint arc; ratio in SetJump counts
	/// from here.
	/// </summary>
	float							JUMP_WAIT_HEIGHT			= 20.0f;				//	この差が開いている時は普通の放物線を作ります.
	float							JUMP_HEIGHT_MAX				= 70.0f;				//	ジャンプの高さ差がこの値で埋まると最大値.
	float							JUMP_DELTA_TIME_SCALE_MIN	= 0.3f;					//	全体の時間が短くなる最大値.
	float							JUMP_RATIO_MIN				= 0.3f;					//	P1の位置探索割合　最小値 どのくらい上部.

	float							JUMP_HEIGHT_RATIO_SUB_FRAME	= 0.065f;				//	上昇・下降最高点補正割合　最小値.

	float							JUMP_UP_PI_BASE				= 1.5f;					//	上昇線の最高点差　P1にかけてます.
	float							JUMP_UP_PI_ADD_MAX			= 0.7f;					//	最高設置の差分　上昇上　上限値.

	float							JUMP_DOWN_PI_BASE			= 0.3f;					//	下降線の最高点差　P1にかけてます.
	float							JUMP_DOWN_PI_ADD_MAX		= 0.4f;					//	最高設置の差分　下降線　上限値.

	private	Vector3							m_vec3StartPos;
	private	Vector3							m_vec3TargetPos;
	private	Vector3							m_vec3P1Pos;


	private	void	Start()
	{
		// Update checks the same two references, so it never touches markers that were not
		// spawned.
		if( dummyPointParent == null )
		{
			return;
		}
		if( dummyPointPrefab == null )
		{
			return;
		}

		dummyPointParent.transform.position		= transform.position;


		//	ドット.
		for( int i  = 0; i  < dummyCount; i ++ )
		{
			m_SphereList.Add( GameObject.Instantiate( dummyPointPrefab, dummyPointParent ) );
		}
		//	基点１.
		m_SphereP0					= GameObject.Instantiate( dummyPointPrefab, dummyPointParent );
		m_SphereP0.transform.localScale		= new Vector3( m_SphereSize, m_SphereSize, m_SphereSize );
		m_SphereP0.name				= "P0";
		//	基点２.
		m_SphereP1					= GameObject.Instantiate( dummyPointPrefab, dummyPointParent );
		m_SphereP1.transform.localScale		= new Vector3( m_SphereSize, m_SphereSize, m_SphereSize );
		m_SphereP1.name				= "P1";
		//	基点３.
		m_SphereP2					= GameObject.Instantiate( dummyPointPrefab, dummyPointParent );
		m_SphereP2.transform.localScale		= new Vector3( m_SphereSize, m_SphereSize, m_SphereSize );
		m_SphereP2.name				= "P2";
		//	進行点.
		m_SphereP3					= GameObject.Instantiate( dummyPointPrefab, dummyPointParent );
		m_SphereP3.transform.localScale		= new Vector3( m_SphereSize, m_SphereSize, m_SphereSize );
		m_SphereP3.name				= "P3";

	}

	private	float		m_UpdateTime;

	private	void	Update()
	{
		if( dummyPointParent == null )
		{
			return;
		}
		if( dummyPointPrefab == null )
		{
			return;
		}
		if( Scene_Battle_Behaviour.R == null )
		{
			return;
		}
		if( !Scene_Battle_Behaviour.R.battle.MapLoadEnd() )
		{
			return;
		}
		MapInfo		mapStart			= Scene_Battle_Behaviour.R.battle.GetMapData( startPos.x, startPos.y );
		MapInfo		mapTarget			= Scene_Battle_Behaviour.R.battle.GetMapData( targetPos.x, targetPos.y );

		if( mapStart == null )
		{
			return;
		}
		if( mapTarget == null )
		{
			return;
		}
		// Equal heights match neither branch, so nothing is updated that frame.
		if( mapStart.HeightTop10 < mapTarget.HeightTop10 )
		{
			UpdateJump( 1, mapStart, mapTarget );
		}
		if( mapStart.HeightTop10 > mapTarget.HeightTop10 )
		{
			UpdateJump( -1, mapStart, mapTarget );
		}
	}

	//	ジャンプ準備設定.
	private	void	SetJump( int up_down, MapInfo mapStart, MapInfo mapTarget )
	{
		m_vec3StartPos		= Scene_Battle_Behaviour.R.battle.GetMapPosition( startPos.x, startPos.y );
		m_vec3TargetPos		= Scene_Battle_Behaviour.R.battle.GetMapPosition( targetPos.x, targetPos.y );

		out_JumpHeightAbs	= Mathf.Abs(mapStart.HeightTop10 - mapTarget.HeightTop10);

		// Example: a difference of 55 gives (55 - 20) / 70 = 0.5; the value is not clamped, so
		// differences above 90 give a ratio above 1.
		float						ratio			= ( out_JumpHeightAbs - JUMP_WAIT_HEIGHT ) / JUMP_HEIGHT_MAX;

		// Small differences put P1 at the midpoint of start and target, raised by 1.
		if( out_JumpHeightAbs <= JUMP_WAIT_HEIGHT )
		{
			//	通常の高さのみの上昇.
			out_P1Add		= 1.0f;
			m_vec3P1Pos		= ( m_vec3TargetPos + m_vec3StartPos ) * 0.5f;
			m_vec3P1Pos.y	+= out_P1Add;

		}else{
			//	上昇.
			if( up_down == 1 )
			{
				// Going up with ratio 0.5: P1Ratio 0.7 - 0.15 = 0.55 of the way, peak 1.5 + 0.35 =
				// 1.85 above the target.
				out_P1Ratio			= 0.7f     -   ( ratio * JUMP_RATIO_MIN );
				out_P1Add			= ( JUMP_UP_PI_BASE) + ( ratio * JUMP_UP_PI_ADD_MAX );
				m_vec3P1Pos			= ( m_vec3TargetPos - m_vec3StartPos ) * out_P1Ratio + m_vec3StartPos;			//	目標地点の目の前に最高地点を作る.
				m_vec3P1Pos.y		= m_vec3TargetPos.y + out_P1Add ;
			}
			//	下降.
			if( up_down == -1 )
			{
				// Going down: P1 sits 0.3 of the way along, 0.3 + ratio × 0.4 above the start (0.5
				// at ratio 0.5).
				out_P1Ratio			= ( JUMP_RATIO_MIN );
				out_P1Add			= ( JUMP_DOWN_PI_BASE ) + ( ratio * JUMP_DOWN_PI_ADD_MAX );
				m_vec3P1Pos			= ( m_vec3TargetPos - m_vec3StartPos ) * out_P1Ratio + m_vec3StartPos;			//	目標地点の目の前に最高地点を作る.
				m_vec3P1Pos.y		= m_vec3StartPos.y + out_P1Add;
			}

		}


		if( out_JumpHeightAbs <= JUMP_WAIT_HEIGHT )
		{
			out_DeltaTimeScale		= 1.0f;					//	処理速度倍率.
			out_AllTime				= DF.WALK_NORMAL;		//	総移動時間 秒.
			out_TopTime				= out_AllTime * 0.5f;	//	移動速度ピーク.
		}else{
			// With ratio 0.5 the scale is 0.85, so the total time is WALK_NORMAL / 0.85 and the
			// peak falls 0.065 before the end.
			out_DeltaTimeScale		= 1.0f - ( ratio * JUMP_DELTA_TIME_SCALE_MIN );			//	処理状況を遅くします.
			out_AllTime				= DF.WALK_NORMAL / out_DeltaTimeScale;					//	総移動時間 秒.
			out_TopTime				= out_AllTime - ( JUMP_HEIGHT_RATIO_SUB_FRAME );		//	移動速度ピーク.
		}

	}

	private	void	ViewJump()
	{
		// Fraction of the total time at which the speed peak falls.
		view_maxHeightMathRatio		= out_TopTime/ out_AllTime;
		view_maxHeight				= 0;
		view_maxHeightRatio			= 0;
		view_secondHeight			= 0;
		viewNum						= 0;

		for( int i = 0; i < dummyCount; i ++ )
		{
			// Dot i sits at parameter i × secInterval × scale, clamped to 1; dots that reach 1 are
			// hidden below.
			float		dot				= ( i * secInterval * out_DeltaTimeScale );
			if( dot >= 1.0f )dot = 1.0f;

			if( m_SphereList.Count > i )
			{
				m_SphereList[i].transform.position	= Bezier.CalcLerpPoint( m_vec3StartPos, m_vec3P1Pos, m_vec3TargetPos, dot );
				RLib.SetSelfActive( m_SphereList[i], i < viewCount && dot < 1.0f );
				if( i < viewCount && dot < 1.0f )
				{
					// Height is measured from the target, so the maximum is the arc's overshoot
					// above the landing cell.
					float		height			= m_SphereList[i].transform.position.y - m_vec3TargetPos.y;
					if( view_maxHeight < height )
					{
						view_maxHeight		= height;
						view_maxHeightRatio	= dot;
					}
					viewNum				++;

					// The second dot's height is measured from the start, showing the initial
					// rise.
					if( i == 1 )
					{
						view_secondHeight		= m_SphereList[i].transform.position.y - m_vec3StartPos.y;
					}

				}
			}
		}

		m_SphereP0.transform.position	= m_vec3StartPos;
		m_SphereP1.transform.position	= m_vec3P1Pos;
		m_SphereP2.transform.position	= m_vec3TargetPos;
	}

	//	ジャンプのアップデート.
	private	void	UpdateJump( int up_down, MapInfo mapStart, MapInfo mapTarget )
	{
		SetJump( up_down, mapStart, mapTarget );

		ViewJump();

		// The remainder after subtracting out_AllTime keeps the loop continuous instead of
		// snapping to 0.
		m_UpdateTime				+= Time.deltaTime;
		if( m_UpdateTime > out_AllTime )
			m_UpdateTime			-= out_AllTime;

		// m_UpdateTime / out_AllTime gives P3's place along the same curve the dots trace.
		m_SphereP3.transform.position			= Bezier.CalcLerpPoint( m_vec3StartPos, m_vec3P1Pos, m_vec3TargetPos, m_UpdateTime / out_AllTime );
	}

}
