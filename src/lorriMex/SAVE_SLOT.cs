namespace lorriMex
{
	/// <summary>
	/// セーブスロット.
	/// 0..98 が通常スロット、SLOT_MAX(99) が中断セーブ、BATTLE_LOAD_0..9(100..109) がオートセーブ.
	/// </summary>
	public enum SAVE_SLOT
	{
		SLOT			= 0,
		SLOT_MAX		= 99,
		BATTLE_LOAD_0	= 100,
		BATTLE_LOAD_9	= 109,
		/// <summary>
		/// The slot count (StaticParam.slot holds 110), also used for "no slot".
		/// </summary>
		MAX				= 110,
	}
}
