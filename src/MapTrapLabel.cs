/// <summary>
/// Trap labels numbered from 0 at NONE; trailing Num equals 10.
/// </summary>
public enum MapTrapLabel
{
	NONE,
	MapTrap_001,
	MapTrap_002,
	MapTrap_003,
	MapTrap_004,
	MapTrap_005,
	MapTrap_006,
	MapTrap_007,
	MapTrap_008,
	MapTrap_009,
	Num
}
