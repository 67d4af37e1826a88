using UnityEngine;

/// <summary>
/// Stores job-rank records, each a label plus an int array, in a serialized array held by a
/// ScriptableObject; records are found by JobRankLabel index or by label string.
/// </summary>
[System.Serializable]
public class JobRank_Data {
	[SerializeField]
	[lorriMex.EnumListLabel(typeof(JobRankLabel))]
	public JobRank[] ListArray;

	public JobRank GetData(JobRankLabel id)
	{
		return ListArray[(int)id];
	}
	public JobRank GetData(string label_name)
	{
		for(int i=0; i<ListArray.Length; ++i)
		{
			if(ListArray[i].JobRankLabel_string == label_name) return ListArray[i];
		}
		return null;
	}
}
[System.Serializable]
public class JobRank {
	public JobRankLabel				JobRankLabel				;			// ラベル:ジョブランク
	public string					JobRankLabel_string			;			// ラベル名:ジョブランク
	public int[]					NextJp						;			// 必要JPレート
}
public class JobRank_DataObject : ScriptableObject {
	public JobRank_Data Data;
	public int GetListArrayNum()
	{
		// Throws NullReferenceException if Data or its ListArray has not been assigned.
		return Data.ListArray.Length;
	}
}
