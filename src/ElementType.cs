/*
 * Serializable element table and record type; GetData indexes ListArray by the ElementTypeLabel's
 * integer value, so the array order must follow that enum, or returns the first exact string-label
 * match, else null.
 */
using UnityEngine;
using lorriMex;

[System.Serializable]
public class ElementType_Data
{
	[SerializeField, EnumListLabel(typeof(ElementTypeLabel))]
	public ElementType[]	ListArray;
	public ElementType GetData(ElementTypeLabel id){ return ListArray[(int)id];}

	public ElementType GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; i++)
		{
			if(ListArray[i].ElementTypeLabel_string == label_name)return ListArray[i];
		}
		return null;
	}
}

[System.Serializable]
public class ElementType
{
	public ElementTypeLabel		ElementTypeLabel;
	public string	ElementTypeLabel_string;

	public string	IconName;
	public rLanguageText	ElementTypeInfo;	


}
