/*
 * Serializable ending-text table and record type; GetData indexes ListArray by the
 * EndingTextLabel's integer value, or returns the first exact string-label match, else null; each
 * entry holds one rLanguageText.
 */
using UnityEngine;
using lorriMex;

[System.Serializable]
public class EndingText_Data
{
	[SerializeField, EnumListLabel(typeof(EndingTextLabel))]
	public EndingText[]	ListArray;
	public EndingText GetData(EndingTextLabel id){ return ListArray[(int)id];}

	public EndingText GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; i++)
		{
			if(ListArray[i].EndingTextLabel_string == label_name)return ListArray[i];
		}
		return null;
	}
}

[System.Serializable]
public class EndingText
{
	public EndingTextLabel		EndingTextLabel;
	public string	EndingTextLabel_string;

	public rLanguageText	text;	
}
