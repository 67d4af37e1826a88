/// <summary>
/// Enemy labels, numbered implicitly from NONE = 0. ENEMY_DOG01_01 is the first enemy.
/// </summary>
public enum EnemyLabel
{
	NONE,
	ENEMY_DOG01_01,
	ENEMY_CAT01_01,
	ENEMY_CAT01_02,
	ENEMY_DF29_02,
	/// <summary>
	/// MAX is the label count, counting NONE, and sizes the arrays indexed by enemy.
	/// </summary>
	MAX
}
