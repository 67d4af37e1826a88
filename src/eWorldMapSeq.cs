/// <summary>
/// Eighteen sequence steps valued 0 to 17 with no count member; Init is 0 and the default.
/// </summary>
public enum eWorldMapSeq
{
	Init,
	Popup,
	Scp,
	Idle,
	Menu,
	MenuChara,
	MenuCustom,
	MenuItem,
	MenuShop,
	MenuForce,
	MenuFreeBattle,
	MenuSave,
	MenuLoad,
	MenuOption,
	MenuManual,
	MenuKeyConfig,
	MenuTrophy,
	MenuDebug,
}
