namespace lorriMex
{
    public static class rLanguageSettings
    {
        /// <summary>
        /// Process-wide mutable setting, defaulting to Japanese.
        /// </summary>
        public static rLanguageType language = rLanguageType.JP;
    }


	/// <summary>
	/// 言語、リージョンタイプ
	/// </summary>
	public enum rLanguageType
	{
		/// <summary>
		/// 日本語 Japan
		/// </summary>
		JP,

		/// <summary>
		/// 英語
		/// </summary>
		EN,

		/// <summary>
		/// Europe
		/// </summary>
		EU,

		/// <summary>
		/// NONE is 3, placed after EU, so it is not the default; an unset field reads as JP.
		/// </summary>
		NONE,
	}
}
