using System.Collections.Generic;

namespace lorriMex
{
  /// <summary>
  /// プールしたファイル1つ分 (Pool_Resources).
  /// </summary>
  [System.Serializable]
  public class PoolInfo
  {
    // ファイル名
    public string filePath;
    // 読み込んだデータ
    public UnityEngine.Object pData;
    // Clearで削除しない
    public bool dontDestroy;
    // AudioClip (Clearで UnloadAudioData する)
    public bool soundFile;
  }

  /// <summary>
  /// AssetBundle 1つ分のプール (Pool_Resources).
  /// </summary>
  [System.Serializable]
  public class PoolList
  {
    public string AssetBundleName;
    public List<PoolInfo> List = new List<PoolInfo>();
  }
}
