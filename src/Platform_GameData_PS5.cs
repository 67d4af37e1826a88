/// <summary>
/// PS5 game data: language comes from the build setting and versions from BuildParam.PS5 with no
/// trial split. Key icons and volumes reuse the KeyIconPS4 folder and the PS fields.
/// </summary>
public class Platform_GameData_PS5 : Platform_GameDataBase
{
    public override string GetVersion(lorriMex.rLanguageType language)
    {
        // EN and EU get their own strings; any other value falls through to the JP string.
        if (language == lorriMex.rLanguageType.EN) return BuildParam.PS5.VERSION_EN;
        if (language == lorriMex.rLanguageType.EU) return BuildParam.PS5.VERSION_EU;
        else return BuildParam.PS5.VERSION_JP;
    }

    public override void InitializeLanguage()
    {
        lorriMex.rLanguageSettings.language = StaticParam.GetBuildLanguage();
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
