/// <summary>
/// Switch game data: language follows the system setting, and the version is chosen by the
/// TRIAL_MODE define. Key icons and volumes use the Switch-specific fields and the KeyIconSwitch
/// folder.
/// </summary>
public class Platform_GameData_Switch : Platform_GameDataBase
{
    /// <summary>
    /// Exactly one assignment runs: JP for a Japanese system language and EN otherwise.
    /// </summary>
    public override void InitializeLanguage()
    {
        // 日本語設定の場合日本語版
        if (UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.Japanese) lorriMex.rLanguageSettings.language = lorriMex.rLanguageType.JP;

        // 日本語設定以外の場合、英語版
        if (UnityEngine.Application.systemLanguage != UnityEngine.SystemLanguage.Japanese) lorriMex.rLanguageSettings.language = lorriMex.rLanguageType.EN;
    }

    public override string GetVersion(lorriMex.rLanguageType language)
    {
        // Trial is read from the TRIAL_MODE define, not from SystemDefine as on PS4. The language
        // argument is ignored, so every language gets the same string.
        if (StaticParam.isDefine("TRIAL_MODE") == true)
        {
            // バージョン取得
            return BuildParam.Switch.VERSION_TRIAL;
        }
        else
        {
            // バージョン取得
            return BuildParam.Switch.VERSION;
        }
    }

    public override string GetKeyIconEditorDirPath()
    {
        return "KeyIconSwitch";
    }

    public override string GetKeyIconName(KeyIcon pKeyIconDB)
    {
        return pKeyIconDB.KeyIconNameSwitch;
    }

    public override float GetVolume(BGMFile pBGMFileDB)
    {
        return (pBGMFileDB.VolumeSwitch);
    }

    public override float GetVolume(SEFile pSEFileDB)
    {
        return (pSEFileDB.VolumeSwitch);
    }

}
