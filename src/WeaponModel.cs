/*
 * Weapon model table keyed by WeaponModelLabel, holding a directory name and three file-name
 * strings per entry, with lookup by label index or label string.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class WeaponModel_Data
{
	[SerializeField]
	[EnumListLabel(typeof(WeaponModelLabel))]
	public WeaponModel[] ListArray;
	public WeaponModel GetData(WeaponModelLabel id){ return(ListArray[(int)id]); }
	public WeaponModel GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			if(ListArray[i].WeaponModelLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

/// <summary>
/// This is the same attribute as System.Serializable, reached through the System using directive.
/// </summary>
[Serializable]
public class WeaponModel
{
	public WeaponModelLabel WeaponModelLabel;
	public string WeaponModelLabel_string;
	public string DirName;
	public string FileName;
	public string ArrowFileName;
	public string SubFileName;
}
