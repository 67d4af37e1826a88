/// <summary>
/// Eight sort kinds, two for each of ID, POWER, MP and NAME, valued 0 to 7; MAX is 8.
/// </summary>
public enum eSkillSortType
{
	ID_1,
	ID_2,
	POWER_1,
	POWER_2,
	MP_1,
	MP_2,
	NAME_1,
	NAME_2,
	MAX,
}
