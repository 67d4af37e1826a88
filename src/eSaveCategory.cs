/// <summary>
/// Tabs of the save/load list (UISaveLoad.GetCategory): GAME lists the manual save slots, AUTO the
/// battle auto saves; MAX is the number of tabs.
/// </summary>
public enum eSaveCategory
{
	GAME,
	AUTO,
	MAX,
}
