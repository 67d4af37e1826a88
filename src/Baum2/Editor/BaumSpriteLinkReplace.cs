/*
 * Swaps the sprites of every Image under replaceObject, inactive ones included, for PNG files
 * whose name without extension equals the Image's object name. SetSpritePath and SetSpriteAllPath
 * fill the shared m_PathFileList from one or both configured directories. ReplaceSprite then
 * matches each Image against that list in order, so the first matching file wins, and files from
 * the selected path are listed first.
 */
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
            // 番号で探索するパスを選ぶ(0:Baum2SpritePath 1:SystemAtlasPath)
            string[] path_list = { Baum2SpritePath, SystemAtlasPath };
            // The list is shared between calls, so it is cleared first; otherwise files left from
            // an earlier directory could still match.
            m_PathFileList.Clear();
            // no must be 0 or 1; any other value is out of range for path_list and throws.
            AddPathFile(path_list[no]);

            return ReplaceSprite(path_list[no], new List<Image>(replaceObject.GetComponentsInChildren<Image>(true)));
        }

        /// <summary>
        /// パス以下のスプライトファイルを探索リストに追加(無いパスは飛ばす)
        private void AddPathFile(string path)
        {
            if (Directory.Exists(path))
            {
                m_PathFileList.AddRange(Directory.GetFiles(path, "*.png", SearchOption.AllDirectories));
            }
        }

        /// <summary>
        /// ファイルからスプライトを検索してパス返す
        private string GetSpritePath(string file_name)
        {
            string hit_file_path = null;

            for (int no = 0; no < m_PathFileList.Count; no++)
            {
                string white_file = Path.GetFileNameWithoutExtension(m_PathFileList[no]);
                // The match is exact and case-sensitive: an Image named btn_ok matches a file
                // btn_ok.png but not Btn_OK.png.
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
            int replace_count = 0;
            for (int no = 0; no < imageList.Count; no++)
            {
                // 命名則: イメージのオブジェクト名と同じファイル名のスプライト
                string sprite_path = GetSpritePath(imageList[no].name);
                Sprite sprite = null;
                if (sprite_path != null)
                {
                    // The 2x2 size is only a placeholder; LoadImage resizes the texture to the
                    // file's real dimensions.
                    Texture2D texture = new Texture2D(2, 2);
                    if (texture.LoadImage(File.ReadAllBytes(sprite_path)))
                    {
                        sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    }
                }

                if (sprite == null)
                {
                    // An Image with no matching or unreadable file keeps its old sprite and is
                    // tinted magenta, so missing sprites stand out.
                    imageList[no].color = m_NoneColor;
                    continue;
                }
                imageList[no].sprite = sprite;
                imageList[no].color = m_ActiveColor;
                replace_count++;
            }

            Debug.Log(messege + " : " + replace_count + "/" + imageList.Count);
            // Returns true when at least one Image was replaced; the log reads, for example, path
            // : 3/5.
            return replace_count > 0;
        }

        /// <summary>
        /// スプライトを差し替え
        public bool SetSpriteAllPath(int no)
        {
            // 番号のパスを優先し、残りのパスを順に探索
            string[] path_list = { Baum2SpritePath, SystemAtlasPath };
            m_PathFileList.Clear();
            // The chosen path is added first, so when both directories hold a same-named file, the
            // file from this path wins.
            AddPathFile(path_list[no]);
            for (int i = 0; i < path_list.Length; i++)
            {
                if (i != no)
                {
                    AddPathFile(path_list[i]);
                }
            }

            return ReplaceSprite(path_list[no], new List<Image>(replaceObject.GetComponentsInChildren<Image>(true)));
        }

    }
}
