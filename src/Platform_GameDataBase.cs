/// <summary>
/// Base for per-platform game data: language setup, version string, key icon folder and name, and
/// BGM/SE volume. Its defaults do nothing, return null, or return 0.
/// </summary>
public class Platform_GameDataBase
{
    public virtual void InitializeLanguage()
    {
    }

    public virtual string GetVersion(lorriMex.rLanguageType language)
    {
        return null;
    }

    public virtual string GetKeyIconEditorDirPath()
    {
        return null;
    }

    public virtual string GetKeyIconName(KeyIcon pKeyIconDB)
    {
        return null;
    }

    public virtual float GetVolume(BGMFile pBGMFileDB)
    {
        return 0.0f;
    }

    public virtual float GetVolume(SEFile pSEFileDB)
    {
        return 0.0f;
    }
}
