using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Baum2.Editor
{
    /// <description>
    /// スプライトをSpriteLinkの命名則で差し替えるスクリプト
    /// </description>
    public class BaumSpriteLinkReplace : MonoBehaviour
    {
        //--------------------------
        // 複数優劣パスからの探索
        private List<string> m_PathFileList = new List<string>();
        public bool prefabAutoSave = true;

        // 格納するスプライトの変更されていない場合の色
        private Color m_NoneColor = new Color(1.0f, 0.0f, 1.0f, 1.0f);
        private Color m_ActiveColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        //-------------------------------------------------
        // データ管理はシーンを離れれば消えるので恒久的に残すパスを指定できる
        [HideInInspector]
        public string Baum2PrefabPath = "";
        [HideInInspector]
        public string Baum2SpritePath = "";
        [HideInInspector]
        public string SystemAtlasPath = "";

        public GameObject replaceObject = null;

        /// <summary>
        /// スプライトを差し替え
        public bool SetSpritePath(int no)
        {

            return false;
        }

        /// <summary>
        /// ファイルからスプライトを検索してパス返す
        private string GetSpritePath(string file_name)
        {
            // Stays null when no listed file matches, so callers must handle a null path.
            string hit_file_path = null;

            // The first match wins, so the order of m_PathFileList sets which path takes priority.
            for (int no = 0; no < m_PathFileList.Count; no++)
            {
                // Compares names without folder or extension, so "a.png" and "a.asset" both match
                // "a".
                string white_file = Path.GetFileNameWithoutExtension(m_PathFileList[no]);
                // Ordinal and case-sensitive. A null file_name throws here unless the list is
                // empty.
                if (file_name.Equals(white_file))
                {
                    hit_file_path = m_PathFileList[no];
                    break;
                }
            }

            return hit_file_path;
        }

        /// <summary>
        /// スプライト交換
        private bool ReplaceSprite(string messege, List<Image> imageList)
        {
            return false;
        }

        /// <summary>
        /// スプライトを差し替え
        public bool SetSpriteAllPath(int no)
        {
            return false;
        }

    }
}
