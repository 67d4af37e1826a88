/// <summary>
/// Slot of an item's two damage entries (DamageParam, DamageTarget and the DamageInfo pair).
/// </summary>
public enum eItemSlotNo
{
	SLOT_1,
	SLOT_2,
}
