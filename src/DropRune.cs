/*
 * Serializable DropRune table and record type; GetData indexes ListArray by the DropRuneLabel's
 * integer value, or returns the first exact string-label match, else null; each entry holds two
 * separate arrays.
 */
using UnityEngine;
using lorriMex;

[System.Serializable]
public class DropRune_Data
{
	[SerializeField, EnumListLabel(typeof(DropRuneLabel))]
	public DropRune[]	ListArray;
	public DropRune GetData(DropRuneLabel id){ return ListArray[(int)id];}

	public DropRune GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; i++)
		{
			if(ListArray[i].DropRuneLabel_string == label_name)return ListArray[i];
		}
		return null;
	}
}

[System.Serializable]
public class DropRune
{
	public DropRuneLabel		DropRuneLabel;
	public string	DropRuneLabel_string;

	public int[]	DropRunePar;
	public RuneLabel[]	RandDropRune;
}
