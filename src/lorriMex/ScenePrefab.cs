using UnityEngine;

namespace lorriMex
{
  // シーンプレハブを読み込んで生成.
  public class ScenePrefab : MonoBehaviour
  {
  }
}
