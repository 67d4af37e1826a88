namespace lorriMex
{
	/// <summary>
	/// UIアニメーションタイプ
	/// </summary>
	public enum eUIAnimation
	{
		/// <summary>
		/// NONE is 0, the default when no animation is set.
		/// </summary>
		NONE,
		MOVE_LEFT_IN,
		MOVE_LEFT_OUT,
		MOVE_RIGHT_IN,
		MOVE_RIGHT_OUT,
		MOVE_UP_IN,
		MOVE_UP_OUT,
		MOVE_DOWN_IN,
		MOVE_DOWN_OUT,
		SCALE_IN,
		SCALE_OUT,
		/// <summary>
		/// 上に動きながら縮小
		/// </summary>
		SCALE_OUT_UP,
		/// <summary>
		/// ALPHA_IN is 12, following SCALE_OUT_UP at 11.
		/// </summary>
		ALPHA_IN,
		ALPHA_OUT,
		/// <summary>
		/// 下に動く
		/// </summary>
		MOVE_DOWN,
		/// <summary>
		/// 上に動く
		/// </summary>
		MOVE_UP,
		/// <summary>
		/// 左に動く
		/// </summary>
		MOVE_LEFT_REV,
		/// <summary>
		/// 右に動く
		/// </summary>
		MOVE_RIGHT_REV,
		/// <summary>
		/// 機能性ウインドウアニメーション開始
		/// </summary>
		FUNC_WINDOW_IN,
		/// <summary>
		/// 矢印アイドル
		/// </summary>
		ARROR_IDLE,
	}
}
