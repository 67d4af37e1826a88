/*
 * Serializable type table and record type; GetData indexes ListArray by the CharaTypeLabel's
 * integer value, or returns the first entry whose string label matches exactly, else null.
 */
using UnityEngine;
using lorriMex;

[System.Serializable]
public class CharaType_Data
{
	[SerializeField, EnumListLabel(typeof(CharaTypeLabel))]
	public CharaType[]	ListArray;
	public CharaType GetData(CharaTypeLabel id){ return ListArray[(int)id];}

	public CharaType GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; i++)
		{
			if(ListArray[i].CharaTypeLabel_string == label_name)return ListArray[i];
		}
		return null;
	}
}

[System.Serializable]
public class CharaType
{
	public CharaTypeLabel		CharaTypeLabel;
	public string	CharaTypeLabel_string;

	public rLanguageText	CharaTypeName;	


}
