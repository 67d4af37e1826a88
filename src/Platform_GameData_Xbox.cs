/// <summary>
/// Xbox game data: language is fixed to EN and volumes reuse the PS fields. Version and key icon
/// calls keep the base null results.
/// </summary>
public class Platform_GameData_Xbox : Platform_GameDataBase
{
    public override void InitializeLanguage()
    {
        lorriMex.rLanguageSettings.language = lorriMex.rLanguageType.EN;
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
