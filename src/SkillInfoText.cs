/*
 * Table of localized skill descriptions in a ScriptableObject; Skill.SkillInfoTextLabel values
 * name entries here, fetched by label index or label string.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class SkillInfoText_Data
{
	[SerializeField]
	[EnumListLabel(typeof(SkillInfoTextLabel))]
	public SkillInfoText[] ListArray;
	/// <summary>
	/// Unlike the string overload, an out-of-range label value throws instead of returning null.
	/// </summary>
	public SkillInfoText GetData(SkillInfoTextLabel id){ return(ListArray[(int)id]); }
	public SkillInfoText GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			if(ListArray[i].SkillInfoTextLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class SkillInfoText
{
	public SkillInfoTextLabel	SkillInfoTextLabel;			
	public string				SkillInfoTextLabel_string;		
	public rLanguageText		text;						// 説明
}


public class SkillInfoText_DataObject : ScriptableObject
{
	public SkillInfoText_Data Data;
	/// <summary>
	/// Fails with NullReferenceException when Data is unset.
	/// </summary>
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
