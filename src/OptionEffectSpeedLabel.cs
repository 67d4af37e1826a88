/// <summary>
/// Values of the skill-effect and move-speed options: 0 regular, 1 simple, 2 simple for enemies only.
/// </summary>
public enum OptionEffectSpeedLabel
{
	REGULAR,
	SIMPLE,
	SIMPLE_ENEMY
}
