namespace lorriMex
{
	/// <summary>
	/// 共通の数値
	/// </summary>
	public static class rLibValue
	{
		public const int COMMON_100		= 100;
		public const int COMMON_200		= 200;
		public const int COMMON_999999	= 999999;
	}
}
