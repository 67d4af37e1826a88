namespace lorriMex
{
	/// <summary>
	/// 文字列連結の起点. Sbt.i + "Assets/AssetBundle/..." のように先頭に置く.
	/// </summary>
	public static class Sbt
	{
		/// <summary>
		/// Empty, so a path written after it keeps its "Assets/..." form.
		/// </summary>
		public static readonly string i = string.Empty;
	}
}
