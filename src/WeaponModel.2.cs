using System;

/// <summary>
/// Serializable so Unity can store and edit it inside data tables.
/// </summary>
[Serializable]
public class WeaponModel
{
	public WeaponModelLabel WeaponModelLabel;
	/// <summary>
	/// Text form of the label, kept alongside the enum.
	/// </summary>
	public string WeaponModelLabel_string;
	public string DirName;
	public string FileName;
	public string ArrowFileName;
	public string SubFileName;
}
