/*
 * Serializable ending-image table and record type; GetData indexes ListArray by the
 * EndingImageLabel's integer value, or returns the first exact string-label match, else null; each
 * entry holds a list of file names.
 */
using UnityEngine;
using lorriMex;

[System.Serializable]
public class EndingImage_Data
{
	[SerializeField, EnumListLabel(typeof(EndingImageLabel))]
	public EndingImage[]	ListArray;
	public EndingImage GetData(EndingImageLabel id){ return ListArray[(int)id];}

	public EndingImage GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; i++)
		{
			if(ListArray[i].EndingImageLabel_string == label_name)return ListArray[i];
		}
		return null;
	}
}

[System.Serializable]
public class EndingImage
{
	public EndingImageLabel		EndingImageLabel;
	public string	EndingImageLabel_string;

	public string[]		FileName;
}
