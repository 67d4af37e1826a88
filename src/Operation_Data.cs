using UnityEngine;


/// <summary>
/// Keeps operation records in a serialized array inside a ScriptableObject; each record has an
/// icon, three localized names, three int arrays, a localized description and a list of ItemLabel
/// values, and is reached by OperationLabel index or label name.
/// </summary>
[System.Serializable]
public class Operation_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(OperationLabel))]
	public Operation[] ListArray;

	public Operation GetData(OperationLabel id)
	{
		return ListArray[(int)id];
	}
	public Operation GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			if(ListArray[i].OperationLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class Operation {
	public OperationLabel			OperationLabel				;			// ラベル:オペレーション
	public string					OperationLabel_string		;			// ラベル名:オペレーション
	public string					IconName					;			// アイコン
	public lorriMex.rLanguageText		OperationNameI				;			// 名前I
	public lorriMex.rLanguageText		OperationNameII				;			// 名前II
	public lorriMex.rLanguageText		OperationNameIII			;			// 名前III
	/// <summary>
	/// ParamA, ParamB and ParamC are independent arrays; this class does not require matching
	/// lengths.
	/// </summary>
	public int[]					ParamA						;			// ParamA
	public int[]					ParamB						;			// ParamB
	public int[]					ParamC						;			// ParamC
	public lorriMex.rLanguageText		OperationInfo				;			// 説明文
	public ItemLabel[]				OpenItem					;			// 解放アイテム
}
public class Operation_DataObject : ScriptableObject {
	public Operation_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
