/// <summary>
/// 各プラットフォームの入稿情報
///   テスト毎にbuildのversionが違うので、BuildParamはプロジェクトで管理する
/// </summary>
public class BuildParam
{
    //================================================
    // PC
    //================================================
    public static readonly string VERSIONN_STEAM = "1.00";

    // アセット保存ディレクトリ名
    public static readonly string ASSET_DIR_NAME = "Steam"; //Steam以下には同じプラットフォーム間で同名のディレクトリを作る必要がある


    //================================================
    // PS4
    //================================================
    public class PS4
    {
        // アセット
        public static readonly int ASSET_BUNDLE_VERSION = 100;

        // PARAM.SFO
        public static readonly string backgroundImagePath = "Assets/PublishData/PS4/Image/pic0.png";
        /// <summary>
        /// The voice-recognition .sig and .xml files sit in the same folder and are declared as a
        /// pair, so moving one means updating both paths.
        /// </summary>
        public static readonly string pronunciationSIGPath = "Assets/PublishData/PS4/Voicerecognition/voicerecognition.sig";
        public static readonly string pronunciationXMLPath = "Assets/PublishData/PS4/Voicerecognition/voicerecognition.xml";
        /// <summary>
        /// Shared by all PS4 regions and trial builds, since no per-region company field is
        /// declared in this class.
        /// </summary>
        public static readonly string companyName = "PRIRITEC";
        /// <summary>
        /// Ends with a slash, so it names a folder rather than a file, the same form as the
        /// multi-language icon and startup folder paths below.
        /// </summary>
        public static readonly string paramSFXPath = "Assets/PublishData/PS4/ParamSFX/";
        /// <summary>
        /// One limit applies to every PS4 region and to trial builds, because no region or trial
        /// variant of this value is declared.
        /// </summary>
        public static readonly int playerPrefsMaxSize = 10240;
        /// <summary>
        /// A region-neutral folder; trial builds have their own counterpart in
        /// multiLanguageIconPath_Trial.
        /// </summary>
        public static readonly string multiLanguageIconPath = "Assets/PublishData/PS4/Image/MultiLanguageIcon/";
        /// <summary>
        /// A region-neutral folder; trial builds use multiLanguageStartupPath_Trial instead.
        /// </summary>
        public static readonly string multiLanguageStartupPath = "Assets/PublishData/PS4/Image/MultiLanguageStartup/";

        // PARAM.SFO 日本モード
        // PARAM.SFO(通常版)
        public static readonly string VERSION_JP = "1.01";
        /// <summary>
        /// Matches VERSION_JP in two-digit form: "1.01" becomes "01.01", so the two values have to
        /// change together.
        /// </summary>
        public static readonly string appVersion_jp = "01.01"; //進捗/証明/体験版/findComplete.bat/D4615SPEC.xml/<Description>
        /// <summary>
        /// This value differs from appVersion_jp, so the two are kept as separate settings rather
        /// than derived from each other.
        /// </summary>
        public static readonly string masterVersion_jp = "01.00"; //進捗/証明/体験版/findComplete.bat/D4615SPEC.xml/<Version>
        /// <summary>
        /// The same string opens the package file name in patchPkgPath_jp, so a change here has to
        /// be mirrored there.
        /// </summary>
        public static readonly string contentID_jp = "JP0013-CUSA39742_00-JP0CROSST0000PS4";
        /// <summary>
        /// The same text is repeated in saveDataTitle_jp below. They are separate fields, so
        /// editing one does not update the other.
        /// </summary>
        public static readonly string productName_jp = "クロステイルズ";
        /// <summary>
        /// Parental level and age rating are set per region: 5 and 12 here, 4 and 10 for EN, and 3
        /// and 7 for EU.
        /// </summary>
        public static readonly int parentalLevel_jp = 5;
        public static readonly int npAgeRating_jp = 12;
        /// <summary>
        /// One trophy pack file serves all three PS4 regions; the _en and _eu fields name the same
        /// path.
        /// </summary>
        public static readonly string npTrophyPackPath_jp = "Assets/PublishData/PS4/Trophy/trophy.trp";
        /// <summary>
        /// Title data is split into per-region subfolders (jp, en, eu) under Nptitle.
        /// </summary>
        public static readonly string npTitleDatPath_jp = "Assets/PublishData/PS4/Nptitle/jp/nptitle.dat";
        /// <summary>
        /// All JP startup, save-data and icon images come from Image/jp. EN uses the same file
        /// names under Image/en, so switching region only changes the folder.
        /// </summary>
        public static readonly string startupImagePath_jp = "Assets/PublishData/PS4/Image/jp/pic1.png";
        public static readonly string saveDataImagePath_jp = "Assets/PublishData/PS4/Image/jp/SaveIcon.png";
        public static readonly string gameIconImagePath_jp = "Assets/PublishData/PS4/Image/jp/icon0.png";
        public static readonly string saveDataTitle_jp = "クロステイルズ";
        /// <summary>
        /// The save-data description shown for JP. EN has an English counterpart in
        /// saveDataDetail_en.
        /// </summary>
        public static readonly string saveDataDetail_jp = "セーブデータ";
        // PARAM.SFO(パッチ版)
        public static readonly string patchPkgPath_jp = "PS4_PKG/Jp/1.00/JP0013-CUSA39742_00-JP0CROSST0000PS4-A0100-V0102.pkg";
        public static readonly string patchLatestPkgPath_jp = "";
        /// <summary>
        /// Change info is taken from the 1.01 folder, matching VERSION_JP, while the patch base
        /// package above comes from the 1.00 folder.
        /// </summary>
        public static readonly string patchChangeinfoPath_jp = "PS4_PKG/Jp/1.01/Changeinfo";
        // PARAM.CPC
        public static readonly string passCode_jp = "PASSCODE_PLACEHOLDER";

        // PARAM.SFO 海外モード
        // PARAM.SFO(通常版)
        public static readonly string VERSION_EN = "1.00";
        /// <summary>
        /// Zero-padded like the JP value: VERSION_EN "1.00" gives "01.00".
        /// </summary>
        public static readonly string appVersion_en = "01.00";
        public static readonly string masterVersion_en = "01.00";
        /// <summary>
        /// Each region carries its own content ID, distinct from contentID_jp.
        /// </summary>
        public static readonly string contentID_en = "UP2500-CUSA40564_00-US0CROSST0000PS4";
        /// <summary>
        /// The English product name, repeated as saveDataTitle_en.
        /// </summary>
        public static readonly string productName_en = "Cross Tails";
        public static readonly int parentalLevel_en = 4;
        public static readonly int npAgeRating_en = 10;
        /// <summary>
        /// The same trophy pack file as the JP and EU fields.
        /// </summary>
        public static readonly string npTrophyPackPath_en = "Assets/PublishData/PS4/Trophy/trophy.trp";
        /// <summary>
        /// EN title data comes from the en subfolder, parallel to jp.
        /// </summary>
        public static readonly string npTitleDatPath_en = "Assets/PublishData/PS4/Nptitle/en/nptitle.dat";
        /// <summary>
        /// EN images mirror the JP set under Image/en with identical file names.
        /// </summary>
        public static readonly string startupImagePath_en = "Assets/PublishData/PS4/Image/en/pic1.png";
        public static readonly string saveDataImagePath_en = "Assets/PublishData/PS4/Image/en/SaveIcon.png";
        public static readonly string gameIconImagePath_en = "Assets/PublishData/PS4/Image/en/icon0.png";
        public static readonly string saveDataTitle_en = "Cross Tails";
        /// <summary>
        /// The English counterpart of saveDataDetail_jp.
        /// </summary>
        public static readonly string saveDataDetail_en = "SaveData";
        // PARAM.SFO(パッチ版)
        public static readonly string patchPkgPath_en = "";
        public static readonly string patchLatestPkgPath_en = "";
        public static readonly string patchChangeinfoPath_en = "";
        // PARAM.CPC
        public static readonly string passCode_en = "PASSCODE_PLACEHOLDER";

        // PARAM.SFO 欧州モード
        // PARAM.SFO(通常版)
        public static readonly string VERSION_EU = "1.00";
        /// <summary>
        /// As in the other regions, app and master versions take the two-digit form of VERSION_EU.
        /// </summary>
        public static readonly string appVersion_eu = "01.00";
        public static readonly string masterVersion_eu = "01.00";
        /// <summary>
        /// Unlike JP and EN, the EU block declares no product name, image or save-data fields, so
        /// those have no _eu counterpart in this class.
        /// </summary>
        public static readonly string contentID_eu = "EP2363-CUSA40565_00-EU0CROSST0000PS4";
        public static readonly int parentalLevel_eu = 3;
        public static readonly int npAgeRating_eu = 7;
        /// <summary>
        /// Shares the single trophy pack file with JP and EN.
        /// </summary>
        public static readonly string npTrophyPackPath_eu = "Assets/PublishData/PS4/Trophy/trophy.trp";
        /// <summary>
        /// EU title data sits in the eu subfolder.
        /// </summary>
        public static readonly string npTitleDatPath_eu = "Assets/PublishData/PS4/Nptitle/eu/nptitle.dat";
        // PARAM.SFO(パッチ版)
        public static readonly string patchPkgPath_eu = "";
        public static readonly string patchLatestPkgPath_eu = "";
        public static readonly string patchChangeinfoPath_eu = "";
        // PARAM.CPC
        public static readonly string passCode_eu = "PASSCODE_PLACEHOLDER";


        //--------------------------------
        //体験版
        //--------------------------------
        // 多言語アイコンパス-体験版
        public static readonly string multiLanguageIconPath_Trial = "Assets/PublishData/PS4/Image/MultiLanguageIconTrial/";
        // 多言語スタートアップ-体験版
        public static readonly string multiLanguageStartupPath_Trial = "Assets/PublishData/PS4/Image/MultiLanguageStartupTrial/";

        // PARAM.SFO 日本モード-体験版
        // PARAM.SFO(通常版)
        public static readonly string VERSION_JP_TRIAL = "1.01T";
        /// <summary>
        /// Holds the same 01.01 as the full JP build even though VERSION_JP_TRIAL ends in T. The T
        /// appears only in the VERSION_ strings, never in these two-digit fields.
        /// </summary>
        public static readonly string appVersion_jp_Trial = "01.01"; //進捗/証明/体験版/findComplete.bat/D4615SPEC.xml/<Description>
        public static readonly string masterVersion_jp_Trial = "01.00"; //進捗/証明/体験版/findComplete.bat/D4615SPEC.xml/<Version>
        /// <summary>
        /// This ID differs from contentID_jp. The trial patch package name below starts with this
        /// same string, so the two have to be changed together.
        /// </summary>
        public static readonly string contentID_jp_Trial = "JP0013-CUSA43263_00-JP0CROSST000DPS4";
        /// <summary>
        /// The full product name with a trial suffix; saveDataTitle_jp_Trial repeats it.
        /// </summary>
        public static readonly string productName_jp_Trial = "クロステイルズ 体験版";
        /// <summary>
        /// Trial title data and images use jp_trial subfolders, parallel to the jp folders of the
        /// full build.
        /// </summary>
        public static readonly string npTitleDatPath_jp_Trial = "Assets/PublishData/PS4/Nptitle/jp_trial/nptitle.dat";
        public static readonly string startupImagePath_jp_Trial = "Assets/PublishData/PS4/Image/jp_trial/pic1.png";
        public static readonly string saveDataImagePath_jp_Trial = "Assets/PublishData/PS4/Image/jp_trial/SaveIcon.png";
        public static readonly string gameIconImagePath_jp_Trial = "Assets/PublishData/PS4/Image/jp_trial/icon0.png";
        /// <summary>
        /// No trial save-data detail field is declared, unlike saveDataDetail_jp in the full build.
        /// </summary>
        public static readonly string saveDataTitle_jp_Trial = "クロステイルズ 体験版";
        // PARAM.SFO(パッチ版)
        public static readonly string patchPkgPath_jp_Trial = "PS4_PKG/Jp_Trial/1.00/JP0013-CUSA43263_00-JP0CROSST000DPS4-A0100-V0100.pkg";
        public static readonly string patchLatestPkgPath_jp_Trial = "";
        /// <summary>
        /// Change info again comes from the 1.01 folder, while the trial base package comes from
        /// 1.00, the same layout as the full JP build.
        /// </summary>
        public static readonly string patchChangeinfoPath_jp_Trial = "PS4_PKG/Jp_Trial/1.01/Changeinfo";
        // PARAM.CPC
        public static readonly string passCode_jp_Trial = "PASSCODE_PLACEHOLDER";

        // PARAM.SFO 海外モード-体験版
        // PARAM.SFO(通常版)
        public static readonly string VERSION_EN_TRIAL = "1.00T";
        /// <summary>
        /// The two-digit form of VERSION_EN_TRIAL without its trailing T. None of the three trial
        /// blocks declares a parental level, age rating or trophy pack field.
        /// </summary>
        public static readonly string appVersion_en_Trial = "01.00";
        public static readonly string masterVersion_en_Trial = "01.00";
        /// <summary>
        /// The EN trial has its own content ID, distinct from contentID_en.
        /// </summary>
        public static readonly string contentID_en_Trial = "UP2500-CUSA43264_00-US0CROSST000DPS4";
        /// <summary>
        /// The English trial name, repeated as saveDataTitle_en_Trial.
        /// </summary>
        public static readonly string productName_en_Trial = "Cross Tails Demo";
        /// <summary>
        /// EN trial title data and images use en_trial subfolders with the same file names as the
        /// full EN build.
        /// </summary>
        public static readonly string npTitleDatPath_en_Trial = "Assets/PublishData/PS4/Nptitle/en_trial/nptitle.dat";
        public static readonly string startupImagePath_en_Trial = "Assets/PublishData/PS4/Image/en_trial/pic1.png";
        public static readonly string saveDataImagePath_en_Trial = "Assets/PublishData/PS4/Image/en_trial/SaveIcon.png";
        public static readonly string gameIconImagePath_en_Trial = "Assets/PublishData/PS4/Image/en_trial/icon0.png";
        public static readonly string saveDataTitle_en_Trial = "Cross Tails Demo";
        // PARAM.SFO(パッチ版)
        public static readonly string patchPkgPath_en_Trial = "";
        public static readonly string patchLatestPkgPath_en_Trial = "";
        public static readonly string patchChangeinfoPath_en_Trial = "";
        // PARAM.CPC
        public static readonly string passCode_en_Trial = "PASSCODE_PLACEHOLDER";

        // PARAM.SFO 欧州モード-体験版
        // PARAM.SFO(通常版)
        public static readonly string VERSION_EU_TRIAL = "1.00T";
        /// <summary>
        /// The two-digit form of VERSION_EU_TRIAL without the T.
        /// </summary>
        public static readonly string appVersion_eu_Trial = "01.00";
        public static readonly string masterVersion_eu_Trial = "01.00";
        /// <summary>
        /// Like the full EU block, the EU trial declares only IDs, versions, title data, patch
        /// fields and pass code, with no name or image fields.
        /// </summary>
        public static readonly string contentID_eu_Trial = "EP2363-CUSA43265_00-EU0CROSST000DPS4";
        /// <summary>
        /// EU trial title data sits in the eu_trial subfolder.
        /// </summary>
        public static readonly string npTitleDatPath_eu_Trial = "Assets/PublishData/PS4/Nptitle/eu_trial/nptitle.dat";
        // PARAM.SFO(パッチ版)
        public static readonly string patchPkgPath_eu_Trial = "";
        public static readonly string patchLatestPkgPath_eu_Trial = "";
        public static readonly string patchChangeinfoPath_eu_Trial = "";
        // PARAM.CPC
        public static readonly string passCode_eu_Trial = "PASSCODE_PLACEHOLDER";
    }


    //================================================
    // PS5
    //================================================
    public class PS5
    {
        // アセット
        public static readonly int ASSET_BUNDLE_VERSION = 100;

        // param.json
        public static readonly string backgroundImagePath = "Assets/PublishData/PS5/pic0.png";
        /// <summary>
        /// A single trophy pack path with no region suffix, unlike the per-region PS4 fields.
        /// </summary>
        public static readonly string npTrophyPackPath = "Assets/PublishData/PS5/trophy.trp";
        /// <summary>
        /// Holds the same value as the PS4 company name; the two are separate fields.
        /// </summary>
        public static readonly string companyName = "PRIRITEC";

        // param.json 日本モード
        // PARAM.SFO(通常版)
        public static readonly string VERSION_JP = "1.00";
        /// <summary>
        /// The two-digit form of VERSION_JP for PS5: "1.00" gives "01.00".
        /// </summary>
        public static readonly string appVersion_jp = "01.00";
        public static readonly string masterVersion_jp = "01.00";
        public static readonly string contentID_jp = "JP0714-CUSA25322_00-6330501574360641";
        /// <summary>
        /// The JP product name, repeated in saveDataTitle_jp.
        /// </summary>
        public static readonly string productName_jp = "クロステイルズ";
        /// <summary>
        /// Same parental level and age rating as PS4 JP (5 and 12).
        /// </summary>
        public static readonly int parentalLevel_jp = 5;
        public static readonly int npAgeRating_jp = 12;
        /// <summary>
        /// PS5 files sit directly in per-region folders such as jp and en, without the Nptitle or
        /// Image subfolders used for PS4.
        /// </summary>
        public static readonly string npTitleDatPath_jp = "Assets/PublishData/PS5/jp/nptitle.dat";
        public static readonly string startupImagePath_jp = "Assets/PublishData/PS5/jp/pic1.png";
        public static readonly string saveDataImagePath_jp = "Assets/PublishData/PS5/jp/SaveIcon.png";
        public static readonly string gameIconImagePath_jp = "Assets/PublishData/PS5/jp/icon0.png";
        /// <summary>
        /// This is the only param.json path declared here. It lies in the jp folder but has no
        /// region suffix.
        /// </summary>
        public static readonly string paramFilePath = "Assets/PublishData/PS5/jp/param.json";
        public static readonly string saveDataTitle_jp = "クロステイルズ";
        public static readonly string saveDataDetail_jp = "セーブデータ";
        // PARAM.SFO(パッチ版)
        public static readonly string patchPkgPath_jp = "";
        public static readonly string patchLatestPkgPath_jp = "";
        public static readonly string patchChangeinfoPath_jp = "";

        // param.json 海外モード
        // PARAM.SFO(通常版)
        public static readonly string VERSION_EN = "1.00";
        /// <summary>
        /// The two-digit form of VERSION_EN.
        /// </summary>
        public static readonly string appVersion_en = "01.00";
        public static readonly string masterVersion_en = "01.00";
        public static readonly string contentID_en = "UP2011-CUSA14595_00-MWINGS0000000000";
        /// <summary>
        /// The English product name, repeated in saveDataTitle_en.
        /// </summary>
        public static readonly string productName_en = "Cross Tails";
        public static readonly int parentalLevel_en = 4;
        public static readonly int npAgeRating_en = 10;
        /// <summary>
        /// EN title data and images come from the en folder and use the same file names as jp.
        /// </summary>
        public static readonly string npTitleDatPath_en = "Assets/PublishData/PS5/en/nptitle.dat";
        public static readonly string startupImagePath_en = "Assets/PublishData/PS5/en/pic1.png";
        public static readonly string saveDataImagePath_en = "Assets/PublishData/PS5/en/SaveIcon.png";
        public static readonly string gameIconImagePath_en = "Assets/PublishData/PS5/en/icon0.png";
        public static readonly string saveDataTitle_en = "Cross Tails";
        public static readonly string saveDataDetail_en = "SaveData";
        // PARAM.SFO(パッチ版)
        public static readonly string patchPkgPath_en = "";
        public static readonly string patchLatestPkgPath_en = "";
        public static readonly string patchChangeinfoPath_en = "";

        // param.json 欧州モード
        // PARAM.SFO(通常版)
        public static readonly string VERSION_EU = "1.00";
        /// <summary>
        /// The PS5 EU block, like the PS4 one, declares no product name, image or save-data fields.
        /// </summary>
        public static readonly string appVersion_eu = "01.00";
        public static readonly string masterVersion_eu = "01.00";
        public static readonly string contentID_eu = "UP2011-CUSA14595_00-MWINGS0000000000";
        public static readonly int parentalLevel_eu = 4;
        public static readonly int npAgeRating_eu = 10;
        public static readonly string npTitleDatPath_eu = "Assets/PublishData/PS4/Nptitle/eu/nptitle.dat";
        // PARAM.SFO(パッチ版)
        public static readonly string patchPkgPath_eu = "";
        public static readonly string patchLatestPkgPath_eu = "";
        public static readonly string patchChangeinfoPath_eu = "";
    }

    //================================================
    // Switch
    //================================================
    public class Switch
    {
        // KEMCO会社名
        public static readonly string COMPANY_NAME = "PRIRITEC";

        // 共通 - application.nsp
        public static readonly int SAVE_DATA_SIZE = 32;

        //--------------------------------
        // 最新ビルド
        //--------------------------------
        // バージョン
        public static readonly string VERSION = "1.01";

        /// <summary>
        /// Stored as a string with a 0x prefix. The same 16 hex digits, without the prefix, appear
        /// in the LEGAL_PATH file name below, so both must change together.
        /// </summary>
        public static readonly string APPLICATION_ID = "0x01001d401a2a0000"; // アプリケーションID [16 hex]
        /// <summary>
        /// Held as a string, not a number; the trial build's counterpart is "0".
        /// </summary>
        public static readonly string RELEASE_VERSION = "1"; // アプリケーションバージョン


        // 共通 - アセットバンドル
        public static readonly string LEGAL_PATH = @"Assets\PublishData\Switch\Slim\Normal\legal_info_01001d401a2a0000_c5ea.zip";


        // -----
        // 日本
        public static readonly string APP_NAME_JP = "クロステイルズ";
        /// <summary>
        /// The Japanese icon is a .bmp under Image; the trial icons use the parallel Image_trial
        /// folder with the same file names.
        /// </summary>
        public static readonly string ICON_NAME_JP = "Assets/PublishData/Switch/Image/icon_japanese.bmp";

        // 海外
        public static readonly string APP_NAME_EN = "Cross Tails";
        /// <summary>
        /// The English app name pairs with the worldwide icon file.
        /// </summary>
        public static readonly string ICON_NAME_EN = "Assets/PublishData/Switch/Image/icon_worldwide.bmp";



        //--------------------------------
        // 体験版ビルド
        //--------------------------------
        // バージョン
        public static readonly string VERSION_TRIAL = "1.00T";

        /// <summary>
        /// A different ID from APPLICATION_ID. Its digits without 0x reappear in the
        /// LEGAL_PATH_TRIAL file name.
        /// </summary>
        public static readonly string APPLICATION_ID_TRIAL = "0x0100d9d01b420000";          // アプリケーションID [16 hex]
        /// <summary>
        /// A string like RELEASE_VERSION, set to "0" for the trial.
        /// </summary>
        public static readonly string RELEASE_VERSION_TRIAL = "0";              // アプリケーションバージョン

        // 共通 - アセットバンドル
        public static readonly string LEGAL_PATH_TRIAL = @"Assets\PublishData\Switch\Slim\Trial\legal_info_0100d9d01b420000_c5ea.zip";


        // -----
        // 日本
        public static readonly string APP_NAME_TRIAL_JP = "クロステイルズ 体験版";
        /// <summary>
        /// The Japanese trial icon, with the same file name as the full build's icon but in
        /// Image_trial.
        /// </summary>
        public static readonly string ICON_NAME_TRIAL_JP = "Assets/PublishData/Switch/Image_trial/icon_japanese.bmp";


        // 海外
        public static readonly string APP_NAME_TRIAL_EN = "Cross Tails Demo";
        /// <summary>
        /// The worldwide trial icon, in Image_trial.
        /// </summary>
        public static readonly string ICON_NAME_TRIAL_EN = "Assets/PublishData/Switch/Image_trial/icon_worldwide.bmp";



        // レーティング総合パラメータ
        // (IARコンテンツ情報(詳細)の一番先頭のIARコードの情報配列の番号順になります。)
        //	CERO					 = 12
        //	USK					 = 15
        //	PEGI					 = 12
        //	PEGIPortugal 			 = 10
        //	PEGIBBFC				 = 12
        //	Russia					 = 12
        //	ESRB					 =  7
        //	ClassInd				 =  7
        //	ACB_Brazil2018			 =  7
        //	OFLCNewZealand_12 	 = 12
        //	OFLCAustralia_M		 =  8
        //	OFLCAustralia_MA15	 =  8
        //	Unsupported			 = -1
        public static readonly int[] RATING_PARAM = new int[]
        {
            12,	// CERO
            15,	// USK
            12,	// PEGI
            10,	// PEGIPortugal
            12,	// PEGIBBFC
            12,	// Russia
             7,	// ESRB
             7,	// ClassInd
             7,	// ACB_Brazil2018
            12,	// OFLCNewZealand_12
             8,	// OFLCAustralia_M
             8,	// OFLCAustralia_MA15
            -1	// Unsupported
        };
    }
}
