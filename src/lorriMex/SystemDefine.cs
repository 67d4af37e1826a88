/*
 * Keeps a list of named on/off flags in a ScriptableObject asset. A static accessor loads the
 * asset named SystemDefine on first use. Lookups and updates scan the list by name and act on the
 * first entry that matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace lorriMex
{
	[System.Serializable]
	public class SystemDefineData
	{
		public string defineName;

		public bool enableFlag;

		public string onString;

		public string offString;

		public string infoString;

		public SystemDefineData(string _name,bool _flag,string _info,string _on,string _off)
		{
			defineName = _name;
			enableFlag = _flag;
			infoString = _info;
			onString = _on;
			offString = _off;
		}
	}


	[System.Serializable]
	public class SystemDefineList : ScriptableObject
	{
		public List<SystemDefineData> m_List = new List<SystemDefineData>();

		public string svnVersion;

		public bool GetSystemDefineData(string defineName)
		{
			for (int i = 0; i < m_List.Count; i++)
			{
				if (m_List[i].defineName == defineName)
				{
					return m_List[i].enableFlag;
				}
			}

			// An unknown name is logged as an error and reads as false.
			Debug.LogError("指定のSystemDefineは存在しません >> " + defineName);
			return false;
		}
		public void SetSystemDefineData(string defineName, bool flag)
		{
			for (int i = 0; i < m_List.Count; i++)
			{
				if (m_List[i].defineName == defineName)
				{
					m_List[i].enableFlag = flag;
					return;
				}
			}

			// An unknown name is logged and changes nothing.
			Debug.LogError("指定のSystemDefineは存在しません >> " + defineName);
		}

		public void Save()
		{
		}

		public bool IsTrialVersion()
		{
			// Trial mode is just the TRIAL_MODE flag, so a missing entry reads as not trial.
			if (GetSystemDefineData("TRIAL_MODE"))
			{
				return true;
			}

			return false;
		}
	}

	public static class SystemDefine
	{
		//	参照したいデータの保存先はRESOURCESフォルダに置いてください.
		static SystemDefineList m_SystemDefine;
		public static SystemDefineList I
		{
			get {
				// The asset is loaded once and cached; if the load returns null, the next access
				// tries again.
				if (m_SystemDefine == null)
				{
					m_SystemDefine = rResources.Load<SystemDefineList>("SystemDefine");
				}
				return m_SystemDefine;
			}
		}
	}
}
