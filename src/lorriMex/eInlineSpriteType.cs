namespace lorriMex
{
	/// <summary>
	/// インラインスプライト画像のタイプ
	/// </summary>
	public enum eInlineSpriteType
	{
		/// <summary>
		/// KEY_BOARD is 0; MAX is 5, the count of members before it.
		/// </summary>
		KEY_BOARD,
		SWITCH,
		PS4,
		PS5,
		XBOX,
		MAX,
	}
}
