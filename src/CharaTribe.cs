/*
 * Serializable tribe table and record type; GetData indexes ListArray by the CharaTribeLabel's
 * integer value, or returns the first entry whose string label matches exactly, else null.
 */
using UnityEngine;
using lorriMex;

[System.Serializable]
public class CharaTribe_Data
{
	[SerializeField, EnumListLabel(typeof(CharaTribeLabel))]
	public CharaTribe[]	ListArray;
	public CharaTribe GetData(CharaTribeLabel id){ return ListArray[(int)id];}

	public CharaTribe GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; i++)
		{
			if(ListArray[i].CharaTribeLabel_string == label_name)return ListArray[i];
		}
		return null;
	}
}

[System.Serializable]
public class CharaTribe
{
	public CharaTribeLabel		CharaTribeLabel;
	public string	CharaTribeLabel_string;

	public rLanguageText	CharaTribeName;	


}
