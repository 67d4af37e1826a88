/*
 * Table of skill categories, each with localized info text and a Negative flag, held in a
 * ScriptableObject; Skill.SkillType values resolve here.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using System;

[System.Serializable]
public class SkillType_Data
{
	[SerializeField]
	[EnumListLabel(typeof(SkillTypeLabel))]
	public SkillType[] ListArray;
	public SkillType GetData(SkillTypeLabel id){ return(ListArray[(int)id]); }
	public SkillType GetData(string label_name)
	{
		for(int i = 0; i < ListArray.Length; i++){
			// Returns the first match in array order, or null if no label string equals
			// label_name.
			if(ListArray[i].SkillTypeLabel_string == label_name){ return(ListArray[i]); }
		}
		return(null);
	}
}

[System.Serializable]
public class SkillType
{
	public SkillTypeLabel	SkillTypeLabel;			
	public string			SkillTypeLabel_string;	
	public rLanguageText	SkillTypeInfo;
	public bool				Negative;				// プラス効果じゃない
}


public class SkillType_DataObject : ScriptableObject
{
	public SkillType_Data Data;
	public int GetListArrayNum(){ return(Data.ListArray.Length); }
}
