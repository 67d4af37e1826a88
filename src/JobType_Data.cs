using UnityEngine;

/// <summary>
/// Keeps job-type records, each a label and one localized name, in a serialized array inside a
/// ScriptableObject, looked up by JobTypeLabel index or label name.
/// </summary>
[System.Serializable]
public class JobType_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(JobTypeLabel))]
	public JobType[] ListArray;

	public JobType GetData(JobTypeLabel id)
	{
		return ListArray[(int)id];
	}
	public JobType GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			if(ListArray[i].JobTypeLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class JobType {
	public JobTypeLabel				JobTypeLabel				;			// ラベル:ジョブタイプ
	public string					JobTypeLabel_string			;			// ラベル名:ジョブタイプ
	/// <summary>
	/// Job.JobType holds a JobTypeLabel, which can be passed to JobType_Data.GetData to reach this
	/// record.
	/// </summary>
	public lorriMex.rLanguageText		JobTypeName					;			// ジョブタイプ名
}
public class JobType_DataObject : ScriptableObject {
	public JobType_Data Data;
	public int GetListArrayNum()
	{
		return Data.ListArray.Length;
	}
}
