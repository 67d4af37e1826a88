/*
 * Steam game data. The language comes from the Galaxy API's current game language, and the version
 * is one Steam string for every language. Key icons use the PC name under KeyIconPC, and volumes
 * reuse the PS fields.
 */
using System;


public class Platform_GameData_Steam : Platform_GameDataBase
{
    public override void InitializeLanguage()
    {
        // Galaxy is queried only after GalaxyManager reports full initialization; before that the
        // language is set to EN.
        if (GalaxyManager.Instance.GalaxyFullyInitialized)
        {
            try
            {
                // Only "japanese" gives JP; "english" and any other string give EN. Any exception
                // from the Galaxy call is caught and also gives EN, so every path sets a language.
                string language = Galaxy.Api.GalaxyInstance.Apps().GetCurrentGameLanguage();
                switch (language)
                {
                    case "japanese":
                        lorriMex.rLanguageSettings.language = lorriMex.rLanguageType.JP;
                        break;
                    case "english":
                        lorriMex.rLanguageSettings.language = lorriMex.rLanguageType.EN;
                        break;
                    default:
                        lorriMex.rLanguageSettings.language = lorriMex.rLanguageType.EN;
                        break;
                }
            }
            catch (Exception)
            {
                lorriMex.rLanguageSettings.language = lorriMex.rLanguageType.EN;
            }
        }
        else
        {
            lorriMex.rLanguageSettings.language = lorriMex.rLanguageType.EN;
        }
    }

    public override string GetVersion(lorriMex.rLanguageType language)
    {
        // The language argument is ignored.
        return BuildParam.VERSIONN_STEAM;
    }

    public override string GetKeyIconEditorDirPath()
    {
        return "KeyIconPC";
    }

    public override string GetKeyIconName(KeyIcon pKeyIconDB)
    {
        return pKeyIconDB.KeyIconNamePC;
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
