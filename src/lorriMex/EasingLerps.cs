using System;
namespace lorriMex
{
	/// <summary>
	/// イージング補完
	/// </summary>
	public static class EasingLerps
	{
		/// <summary>
		/// 補完カーブ
		/// </summary>
		public enum EasingLerpsType
		{
			Sine,
			Quad,
			Cubic,
			/// <summary>
			/// Overshoots past the end (or before the start) and comes back.
			/// </summary>
			Back,
		}

		/// <summary>
		/// インアウトの指定
		/// </summary>
		public enum EasingInOutType
		{
			EaseIn,
			EaseOut,
			EaseInOut,
		}

		// Back の戻り量. The code gives no figure; 1.70158 (the common choice, about a 10 %
		// overshoot) is taken.
		private const float BACK_S = 1.70158f;

		/// <summary>
		/// 補完値を取得
		/// </summary>
		/// <param name="_lerps">補完カーブ</param>
		/// <param name="_in_out">インアウトの指定</param>
		/// <param name="_time">経過時間</param>
		/// <param name="_start">開始値</param>
		/// <param name="_end">終了値</param>
		/// <param name="_life">全体の時間</param>
		/// <returns>補完値</returns>
		public static float EasingLerp( EasingLerpsType _lerps, EasingInOutType _in_out, float _time, float _start, float _end, float _life )
		{
			// The elapsed time is taken as a share of the whole time, from 0 to 1.
			float t = 1.0f;
			if( _life > 0.0f )
			{
				t = _time / _life;
			}
			if( t < 0.0f ) t = 0.0f;
			if( t > 1.0f ) t = 1.0f;

			float rate;
			if( _in_out == EasingInOutType.EaseIn )
			{
				rate = EaseIn( _lerps, t );
			}
			else if( _in_out == EasingInOutType.EaseOut )
			{
				// The out curve is the in curve turned around: 1 - in(1 - t).
				rate = 1.0f - EaseIn( _lerps, 1.0f - t );
			}
			else
			{
				// The first half is the in curve and the second half the out curve, each over half
				// the time and half the distance.
				if( t < 0.5f )
				{
					rate = EaseIn( _lerps, t * 2.0f ) * 0.5f;
				}
				else
				{
					rate = 1.0f - EaseIn( _lerps, ( 1.0f - t ) * 2.0f ) * 0.5f;
				}
			}

			return _start + ( _end - _start ) * rate;
		}

		// イーズイン (0 から 1). The code has no curves of its own; each is the usual one its name
		// gives.
		private static float EaseIn( EasingLerpsType _lerps, float t )
		{
			switch( _lerps )
			{
			case EasingLerpsType.Sine:
				return 1.0f - (float)Math.Cos( t * Math.PI * 0.5 );
			case EasingLerpsType.Quad:
				return t * t;
			case EasingLerpsType.Cubic:
				return t * t * t;
			case EasingLerpsType.Back:
				return t * t * ( ( BACK_S + 1.0f ) * t - BACK_S );
			}
			return t;
		}
	}
}
