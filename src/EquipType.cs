/*
 * Serializable equipment-type table and record type; GetData indexes ListArray by the
 * EquipTypeLabel's integer value, or returns the first exact string-label match, else null; each
 * entry carries two rLanguageText values.
 */
using UnityEngine;
using lorriMex;

[System.Serializable]
public class EquipType_Data
{
	[SerializeField, EnumListLabel(typeof(EquipTypeLabel))]
	public EquipType[]	ListArray;
	public EquipType GetData(EquipTypeLabel id){ return ListArray[(int)id];}

	public EquipType GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; i++)
		{
			if(ListArray[i].EquipTypeLabel_string == label_name)return ListArray[i];
		}
		return null;
	}
}

[System.Serializable]
public class EquipType
{
	public EquipTypeLabel		EquipTypeLabel;
	public string	EquipTypeLabel_string;

	public rLanguageText	TypeName;	

	public rLanguageText	ListLabelName;	//リストで表示させるラベル

}
