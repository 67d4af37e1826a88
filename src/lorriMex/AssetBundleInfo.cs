/*
 * Keeps a serialisable list of asset bundle records, each holding a name, two CRC values and a
 * size. Records can be added directly or built from those values, and looked up by name. A
 * record's file name is either its name or, when the manager flag is set, CRC1 in hex.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


namespace lorriMex
{
	///<summary>
	///AssetBundleのマニフェストに紐ずいたもの
	///</summary>
	[Serializable]
	public class AssetBundleInfo
	{
		//GUIで表示したいので、フィールドにおいて置きます

		[SerializeField]
		private List<AssetBundleRecord> records = new List<AssetBundleRecord>();

		public List<AssetBundleRecord> Records { get { return records; } }

		public AssetBundleInfo()
		{
			records.Clear();
		}

		public void AddRecord(AssetBundleRecord _record)
		{
			if (_record == null) return;
			// Contains compares by reference, because AssetBundleRecord does not override Equals.
			// A second record with the same name is still added.
			if (!records.Contains(_record) ) {
				records.Add(_record);
			}
		}

		public void AddRecord(string _name, uint _crc1, uint _crc2, long _size)
		{
			AssetBundleRecord record = new AssetBundleRecord(_name, _crc1, _crc2, _size);
			AddRecord(record);
		}


		//検索メソッド

		///<summary>
		///名前検索
		///</summary>
		public AssetBundleRecord GetRecord(string _assetBundleName)
		{
			if (string.IsNullOrEmpty(_assetBundleName))return null;
			// Returns the first exact name match. The result is null when there is no match or
			// when the name is null or empty.
			return records.Find(x => x.SName == _assetBundleName);
		}
	}

	///<summary>
	///管理リストの要素
	///</summary>
	[Serializable]
	public class AssetBundleRecord
	{
		public string SName;
		public uint CRC1;
		public uint CRC2;
		public long LSize;

		public AssetBundleRecord(string _name, uint _crc1, uint _crc2, long _size) {
			SName = _name;
			CRC1 = _crc1;
			CRC2 = _crc2;
			LSize = _size;
		}

		/// <summary>
		/// Copies the checksums and size but keeps the existing name.
		/// </summary>
		public void Update(AssetBundleRecord _record)
		{
			CRC1 = _record.CRC1;
			CRC2 = _record.CRC2;
			LSize = _record.LSize;
		}

		public string GetFileName()
		{
			if (AssetBundleSystemManager.UseFileNameToCRC)
			{
				// Formats CRC1 as lowercase hex, so a CRC1 of 255 gives "ff.asset".
				return CRC1.ToString("x") + ".asset";
			}
			else
			{
				return SName;
			}
		}
	}
}
