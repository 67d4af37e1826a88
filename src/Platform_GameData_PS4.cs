/// <summary>
/// PS4 game data. Version strings come from BuildParam.PS4, picked by the trial flag and the
/// language. Key icons use the PS name under the KeyIconPS4 folder, and BGM and SE volumes use the
/// PS fields.
/// </summary>
public class Platform_GameData_PS4 : Platform_GameDataBase
{
    public override string GetVersion(lorriMex.rLanguageType language)
    {
        // Both branches map EN and EU to their own strings; any other language, JP included, falls
        // through to the JP string.
        if (!lorriMex.SystemDefine.I.IsTrialVersion())
        {
            // フルゲーム版

            // バージョン取得
            if (language == lorriMex.rLanguageType.EN) return BuildParam.PS4.VERSION_EN;
            if (language == lorriMex.rLanguageType.EU) return BuildParam.PS4.VERSION_EU;
            else return BuildParam.PS4.VERSION_JP;
        }
        else
        {
            // トライアル版

            // バージョン取得
            if (language == lorriMex.rLanguageType.EN) return BuildParam.PS4.VERSION_EN_TRIAL;
            if (language == lorriMex.rLanguageType.EU) return BuildParam.PS4.VERSION_EU_TRIAL;
            else return BuildParam.PS4.VERSION_JP_TRIAL;
        }
    }

    /// <summary>
    /// The two checks are complementary, so exactly one assignment runs: JP for a Japanese system
    /// language and EN for all others. EU is never set here.
    /// </summary>
    public override void InitializeLanguage()
    {
        // 日本語設定の場合日本語版
        if (UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.Japanese) lorriMex.rLanguageSettings.language = lorriMex.rLanguageType.JP;

        // 日本語設定以外の場合、英語版
        if (UnityEngine.Application.systemLanguage != UnityEngine.SystemLanguage.Japanese) lorriMex.rLanguageSettings.language = lorriMex.rLanguageType.EN;
    }

    public override string GetKeyIconEditorDirPath()
    {
        return "KeyIconPS4";
    }

    public override string GetKeyIconName(KeyIcon pKeyIconDB)
    {
        return pKeyIconDB.KeyIconNamePS;
    }

    public override float GetVolume(BGMFile pBGMFileDB)
    {
        return (pBGMFileDB.VolumePS);
    }

    public override float GetVolume(SEFile pSEFileDB)
    {
        return (pSEFileDB.VolumePS);
    }
}
