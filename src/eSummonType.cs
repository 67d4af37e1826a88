/// <summary>
/// Values of the Chara and Enemy tables' SummonType (eCharaParam.SUMMON_TYPE). 1 never acts or
/// moves and gives no counter (a totem); 2 is the ordinary summoned beast, compared by number; a
/// basement is fixed in place.
/// </summary>
public enum eSummonType
{
	NONE = 0,
	TOTEM = 1,
	BASEMENT = 3,
}
