/*
 * Tracks eased progress from 0 to 1 over a lifetime in seconds and maps it onto float, Vector2 or
 * Vector3 ranges. The caller sets a range with SetParam, which also starts playback, and then
 * calls Lerp once per frame. Lerp advances timeNow through LerpTime by the frame delta divided by
 * timeLife. GetLerpTime then applies looping and direction before handing the progress to
 * EasingLerps, and each subclass's private _Lerp turns that progress into a value between
 * startParam and endParam. Start, Stop, Pause and Reset all act on the shared timeNow and play
 * flag.
 */
using System;
namespace lorriMex
{
	using UnityEngine;

	/// <summary>
	/// パラメータ補完クラスベース
	/// </summary>
	[System.Serializable]
	public class EasingLerpBase
	{
		/// <summary>
		/// Duration in seconds; zero or less means the animation is already finished, so LerpTime
		/// reports 1.
		/// </summary>
		public float	timeLife;
		/// <summary>
		/// Normalized progress, kept within 0 to 1 by LerpTime.
		/// </summary>
		public float	timeNow;
		public EasingLerps.EasingLerpsType	easingLerpsType = EasingLerps.EasingLerpsType.Back;
		public EasingLerps.EasingInOutType	easingInOutType = EasingLerps.EasingInOutType.EaseOut;

		private bool	m_LoopFlag	= false;
		/// <summary>
		/// When set, each completed pass wraps timeNow back to the start and flips m_Reverse, so
		/// playback runs back and forth.
		/// </summary>
		private bool	m_LoopReverseFlag	= false;
		/// <summary>
		/// Direction of the current pass; while it is set, GetLerpTime evaluates the curve at 1 -
		/// timeNow. Start and Stop do not clear it.
		/// </summary>
		private bool	m_Reverse	= false;
		private bool	m_Play		= false;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EasingLerpBase()
		{
			// Initialize is virtual, so a subclass override also runs here and zeroes its start
			// and end values.
			Initialize();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public virtual void Initialize() {
			timeLife = 0.0f;
			timeNow = 0.0f;
			easingLerpsType = EasingLerps.EasingLerpsType.Back;
			easingInOutType = EasingLerps.EasingInOutType.EaseOut;
		}

		/// <summary>
		/// アニメーション中か
		/// </summary>
		/// <returns>アニメーション中かどうか</returns>
		public bool IsAnimation()
		{
			if( m_Play == false )	return	false;
			// Only progress below 1 counts as running, so a zero-length animation is never
			// reported as animating.
			if( timeLife > 0.0f && timeNow < 1.0f )	return	true;
			return	false;
		}

		public void SetLoopFlag( bool flag )
		{
			m_LoopFlag = flag;
		}

		public void SetLoopReverseFlag( bool flag )
		{
			m_LoopReverseFlag = flag;
		}

		public void Reset()
		{
			timeNow = 0.0f;
		}
		
		public void Start()
		{
			timeNow = 0.0f;
			m_Play = true;
		}

		public void Pause()
		{
			// Toggles play, so a second call resumes from the same timeNow.
			m_Play ^= true;
		}

		public void Stop()
		{
			timeNow = 0.0f;
			m_Play = false;
		}

		/// <summary>
		/// timescale_enable picks Time.deltaTime or Time.unscaledDeltaTime. For example, timeLife 2
		/// and a 0.5 second frame add 0.25 to timeNow.
		/// </summary>
		protected float LerpTime( bool timescale_enable )
		{
			if( timeLife <= 0.0f )
			{
				return	1.0f;
			}

			if( m_Play )
			{
				if( timescale_enable ) timeNow = Mathf.Clamp01( timeNow + (Time.deltaTime / timeLife) );
				if( timescale_enable == false ) timeNow = Mathf.Clamp01( timeNow + (Time.unscaledDeltaTime / timeLife) );
			}
			
			return GetLerpTime();
		}

		/// <summary>
		/// Same as the other overload, but advances by a caller-given delta, such as a fixed step.
		/// </summary>
		protected float LerpTime( float delta_time )
		{
			if( timeLife <= 0.0f )
			{
				return	1.0f;
			}

			if( m_Play )
			{
				timeNow = Mathf.Clamp01( timeNow + (delta_time / timeLife) );
			}
			return GetLerpTime();
		}

		/// <summary>
		/// 現在の割合を取得
		/// </summary>
		/// <returns>現在の割合</returns>
		public float GetLerpTime()
		{
			// LerpTime clamps timeNow to 1, so a wrap sets it to exactly 0 and the rest of that
			// frame's time is dropped. If both loop flags are set, this decrement runs first and
			// the reverse branch below never sees 1, so the direction never flips.
			if( m_LoopFlag && timeNow >= 1.0f )
			{
				--timeNow;
			}

			if( m_LoopReverseFlag && timeNow >= 1.0f )
			{
				--timeNow;
				m_Reverse = !m_Reverse;
			}

			// These checks pin the endpoints without calling the curve: in reverse, timeNow 0
			// yields 1 and timeNow 1 yields 0.
			if( m_Reverse == false && timeNow <= 0.0f ) 
			{
				return 0.0f;
			}
			if( m_Reverse && (1.0f - timeNow) <= 0.0f )
			{
				return 0.0f;
			}

			if( m_Reverse == false && timeNow >= 1.0f )
			{
				return 1.0f;
			}

			if( m_Reverse && (1.0f - timeNow) >= 1.0f )
			{
				return 1.0f;
			}

			float	result;

			if( !m_Reverse )
				result = EasingLerps.EasingLerp( easingLerpsType, easingInOutType, timeNow, 0.0f, 1.0f, 1.0f );
			else
				result = EasingLerps.EasingLerp( easingLerpsType, easingInOutType, 1.0f - timeNow, 0.0f, 1.0f, 1.0f );

			return result;
		}
	}

	/// <summary>
	/// float型値をInOut補完するクラス
	/// </summary>
	[System.Serializable]
	public class EasingLerpFloat : EasingLerpBase
	{
		public float	startParam;
		public float	endParam;

		/// <summary>
		/// パラメータセット
		/// </summary>
		/// <param name="_start">開始値</param>
		/// <param name="_end">終了値</param>
		/// <param name="_life">時間</param>
		/// <param name="_lerps">補完カーブ</param>
		/// <param name="_in_out">インアウトの指定</param>
		public void SetParam( float _start, float _end, float _life, EasingLerps.EasingLerpsType _lerps = EasingLerps.EasingLerpsType.Back, EasingLerps.EasingInOutType _in_out = EasingLerps.EasingInOutType.EaseOut )
		{
			startParam = _start;
			endParam = _end;
			timeLife = _life;
			easingLerpsType = _lerps;
			easingInOutType = _in_out;

			// Equal endpoints or a non-positive life collapse timeLife to 0, so the first Lerp
			// jumps straight to the end value.
			if( startParam == endParam || timeLife <= 0.0f ) timeLife = 0.0f;
			Start();
		}

		public override void Initialize()
		{
			startParam = 0.0f;
			endParam = 0.0f;
			base.Initialize();
		}

		/// <summary>
		/// Returns false after SetParam has collapsed timeLife to 0, as well as before any range is
		/// set.
		/// </summary>
		public bool IsSetParam()
		{
			if( timeLife > 0.0f && startParam != endParam )	return	true;
			return	false;
		}
		
		/// <summary>
		/// 現在の補完値を取得
		/// </summary>
		/// <param name="timescale_enable">タイムスケールの影響を受けるかどうか</param>
		/// <returns>現在の補完値</returns>
		public float Lerp(bool timescale_enable = true, bool reverse = false)
		{
			return _Lerp( LerpTime( timescale_enable ), reverse );
		}

		public float Lerp( float time_delta, bool reverse = false )
		{
			return _Lerp( LerpTime( time_delta ), reverse );
		}

		/// <summary>
		/// Maps progress 0 to startParam and 1 to endParam, or the opposite when reverse is true.
		/// Any progress of 1 or more returns the exact endpoint. Example: start 2, end 10 and
		/// progress 0.25 give 4; reversed, they give 10 - 8 × 0.25 = 8.
		/// </summary>
		private float _Lerp( float result, bool reverse )
		{
			if( reverse == false )
			{
				var difference	= endParam - startParam;
				
				var _result = startParam + difference * result;
				if( result >= 1.0f )
				{
					_result = endParam;
				}
				return _result;
			}
			else
			{
				var difference	= startParam - endParam;
				
				var _result = endParam + difference * result;
				if( result >= 1.0f )
				{
					_result = startParam;
				}
				return _result;
			}
		}
	}

	/// <summary>
	/// Vector2型値をInOut補完するクラス
	/// </summary>
	[System.Serializable]
	public class EasingLerpVector2 : EasingLerpBase
	{
		public Vector2	startParam;
		public Vector2	endParam;

		public void SetParam( Vector2 _start, Vector2 _end, float _life, EasingLerps.EasingLerpsType _lerps = EasingLerps.EasingLerpsType.Back, EasingLerps.EasingInOutType _in_out = EasingLerps.EasingInOutType.EaseOut )
		{
			startParam = _start;
			endParam = _end;
			timeLife = _life;
			easingLerpsType = _lerps;
			easingInOutType = _in_out;

			if( startParam == endParam || timeLife <= 0.0f ) timeLife = 0.0f;
			Start();
		}

		public override void Initialize()
		{
			startParam = Vector2.zero;
			endParam = Vector2.zero;
			base.Initialize();
		}

		public bool IsSetParam()
		{
			return timeLife > 0.0f && startParam != endParam;
		}
		
		public Vector2 Lerp(bool timescale_enable = true, bool reverse = false)
		{
			return _Lerp( LerpTime( timescale_enable ), reverse );
		}

		public Vector2 Lerp(float time_delta, bool reverse = false)
		{
			return _Lerp( LerpTime( time_delta ), reverse );
		}

		/// <summary>
		/// Same mapping as EasingLerpFloat._Lerp, applied to each component.
		/// </summary>
		private Vector2 _Lerp(float result, bool reverse)
		{
			if( reverse == false )
			{
				var difference	= endParam - startParam;
				
				var _result = startParam + difference * result;
				if(result >= 1.0f)
				{
					_result = endParam;
				}
				return _result;
			}
			else
			{
				var difference	= startParam - endParam;
				
				var _result = endParam + difference * result;
				if(result >= 1.0f)
				{
					_result = startParam;
				}
				return _result;
			}
		}
	}

	/// <summary>
	/// Vector3型値をInOut補完するクラス
	/// </summary>
	[System.Serializable]
	public class EasingLerpVector3 : EasingLerpBase
	{
		public Vector3	startParam;
		public Vector3	endParam;

		public void SetParam( Vector3 _start, Vector3 _end, float _life, EasingLerps.EasingLerpsType _lerps = EasingLerps.EasingLerpsType.Back, EasingLerps.EasingInOutType _in_out = EasingLerps.EasingInOutType.EaseOut )
		{
			startParam = _start;
			endParam = _end;
			timeLife = _life;
			easingLerpsType = _lerps;
			easingInOutType = _in_out;

			if( startParam == endParam || timeLife <= 0.0f ) timeLife = 0.0f;
			Start();
		}

		public override void Initialize()
		{
			startParam = Vector3.zero;
			endParam = Vector3.zero;
			base.Initialize();
		}

		public bool IsSetParam()
		{
			return timeLife > 0.0f && startParam != endParam;
		}
		
		public Vector3 Lerp(bool timescale_enable = true, bool reverse = false)
		{
			return _Lerp( LerpTime( timescale_enable ), reverse );
		}

		public Vector3 Lerp(float time_delta, bool reverse = false)
		{
			return _Lerp( LerpTime( time_delta ), reverse );
		}

		/// <summary>
		/// Same mapping as EasingLerpFloat._Lerp, applied to each component.
		/// </summary>
		private Vector3 _Lerp(float result, bool reverse)
		{
			if( reverse == false )
			{
				var difference	= endParam - startParam;
				
				var _result = startParam + difference * result;
				if(result >= 1.0f)
				{
					_result = endParam;
				}
				return _result;
			}
			else
			{
				var difference	= startParam - endParam;
				
				var _result = endParam + difference * result;
				if(result >= 1.0f)
				{
					_result = startParam;
				}
				return _result;
			}
		}
	}
}
