using UnityEngine;

namespace Baum2.Editor
{
    /////////////////////////////////////////////////////
    // Baum2プロジェクト環境に合わせた設定のまとめ部分
    // 定数は readonly で宣言して必ず初期化すること
    public static class Baum2Settings
    {
        // インポートの起点となるベースディレクトリ
        public static readonly string ImportDirectoryPath = "/ResourcesOrg/Baum2/Baum2Import/";

        // プレハブ化したら作成するディレクトリ名
        public static readonly string PrefabsDirectoryName = "Baum2Prefabs";
        // スプライトを格納するディレクトリ名
        public static readonly string SpritesDirectoryName = "Baum2Sprites";
        // インポートした際に作成されるフォルダ名
        public static readonly string FontDirectoryName = "Baum2Font";
        // フォントに強制的に付加する文字列
        public static readonly string TextMeshFontAddName = " SDF";

        // プレハブ化したら root のスクリプトを入れ込む
        public static readonly bool CreateRootScript = false;
        // 生データを格納したスクリプトを入れ込むとき(デフォルトなし)
        public static readonly bool CreateRawData = false;
        // TextMeshかUITextに切り替えを変更
        public static readonly TEXT_TYPE TextType = TEXT_TYPE.TEXT_MESH;
    }
}
