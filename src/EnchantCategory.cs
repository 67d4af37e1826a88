/*
 * Serializable enchant-category table and record type; GetData indexes ListArray by the
 * EnchantCategoryLabel's integer value, which throws when the value is out of range, or returns
 * the first exact string-label match, else null.
 */
using UnityEngine;
using lorriMex;

[System.Serializable]
public class EnchantCategory_Data
{
	[SerializeField, EnumListLabel(typeof(EnchantCategoryLabel))]
	public EnchantCategory[]	ListArray;
	public EnchantCategory GetData(EnchantCategoryLabel id){ return ListArray[(int)id];}

	public EnchantCategory GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; i++)
		{
			if(ListArray[i].EnchantCategoryLabel_string == label_name)return ListArray[i];
		}
		return null;
	}
}

[System.Serializable]
public class EnchantCategory
{
	public EnchantCategoryLabel		EnchantCategoryLabel;
	public string	EnchantCategoryLabel_string;

	public rLanguageText	TypeName;	

	public bool Duplication;//重ねがけ可能かどうか
}
