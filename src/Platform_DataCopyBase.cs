/*
 * Copies platform publish data between project folders. AssetBundleCopy is the hook each platform
 * overrides, and Copy_Dir is the helper that the Steam and Xbox overrides call.
 * GetTrialAssetBundleIgnoreList hands out a name list that lives in one shared field.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

using System;

public class Platform_DataCopyBase
{
    /// <summary>
    /// One list reused by every call to GetTrialAssetBundleIgnoreList. The method returns this same
    /// instance, so a list a caller still holds changes when the method runs again.
    /// </summary>
    private List<string> m_IgnoreList = new List<string>();

    /// <summary>
    /// The default does nothing; platforms with no extra data to copy keep this empty body.
    /// </summary>
    public virtual void AssetBundleCopy()
    {
        return;
    }

    public virtual List<string> GetTrialAssetBundleIgnoreList()
    {
        // Clearing first keeps names from an earlier call out of the result. List.Remove drops
        // only the first match and returns false without error when the name is absent, so the
        // repeated names below raise no exception.
        m_IgnoreList.Clear();

        m_IgnoreList.Remove("map002");
        m_IgnoreList.Remove("map007");
        m_IgnoreList.Remove("map017");
        m_IgnoreList.Remove("chara3d_001");
        m_IgnoreList.Remove("chara3d_002");
        m_IgnoreList.Remove("chara3d_006");
        m_IgnoreList.Remove("chara3d_007");
        m_IgnoreList.Remove("chara3d_009");
        m_IgnoreList.Remove("chara3d_019");
        m_IgnoreList.Remove("chara3d_035");
        m_IgnoreList.Remove("chara3d_100");
        m_IgnoreList.Remove("chara3d_106");
        m_IgnoreList.Remove("chara3d_200");

        m_IgnoreList.Remove("chara3d_212");
        m_IgnoreList.Remove("map029");

        m_IgnoreList.Remove("chara3d_019");
        m_IgnoreList.Remove("chara3d_021");
        m_IgnoreList.Remove("map002");
        m_IgnoreList.Remove("map020");

        m_IgnoreList.Remove("chara3d_006");
        m_IgnoreList.Remove("chara3d_007");
        m_IgnoreList.Remove("chara3d_009");
        m_IgnoreList.Remove("chara3d_019");
        m_IgnoreList.Remove("chara3d_200");
        m_IgnoreList.Remove("chara3d_206");
        m_IgnoreList.Remove("chara3d_212");

        m_IgnoreList.Remove("map002");
        m_IgnoreList.Remove("chara3d_006");
        m_IgnoreList.Remove("chara3d_009");
        m_IgnoreList.Remove("chara3d_019");
        m_IgnoreList.Remove("map015");
        m_IgnoreList.Remove("map029");

        m_IgnoreList.Remove("chara3d_006");
        m_IgnoreList.Remove("chara3d_007");
        m_IgnoreList.Remove("chara3d_009");
        m_IgnoreList.Remove("chara3d_019");
        m_IgnoreList.Remove("chara3d_021");
        m_IgnoreList.Remove("chara3d_100");
        m_IgnoreList.Remove("chara3d_106");
        m_IgnoreList.Remove("chara3d_112");
        m_IgnoreList.Remove("chara3d_200");
        m_IgnoreList.Remove("chara3d_212");
        m_IgnoreList.Remove("map002");
        m_IgnoreList.Remove("map029");

        m_IgnoreList.Remove("chara3d_006");
        m_IgnoreList.Remove("chara3d_009");
        m_IgnoreList.Remove("chara3d_019");
        m_IgnoreList.Remove("chara3d_021");
        m_IgnoreList.Remove("chara3d_024");
        m_IgnoreList.Remove("chara3d_033");
        m_IgnoreList.Remove("chara3d_034");
        m_IgnoreList.Remove("chara3d_035");

        m_IgnoreList.Remove("chara3d_200");
        m_IgnoreList.Remove("chara3d_201");
        m_IgnoreList.Remove("chara3d_202");
        m_IgnoreList.Remove("chara3d_203");
        m_IgnoreList.Remove("chara3d_204");
        m_IgnoreList.Remove("chara3d_205");
        m_IgnoreList.Remove("chara3d_206");
        m_IgnoreList.Remove("chara3d_207");
        m_IgnoreList.Remove("chara3d_208");
        m_IgnoreList.Remove("chara3d_209");
        m_IgnoreList.Remove("chara3d_210");
        m_IgnoreList.Remove("chara3d_211");
        m_IgnoreList.Remove("chara3d_212");
        m_IgnoreList.Remove("chara3d_213");
        m_IgnoreList.Remove("chara3d_214");
        m_IgnoreList.Remove("chara3d_215");
        m_IgnoreList.Remove("chara3d_216");
        m_IgnoreList.Remove("chara3d_217");
        m_IgnoreList.Remove("chara3d_218");
        m_IgnoreList.Remove("chara3d_219");
        m_IgnoreList.Remove("chara3d_220");
        m_IgnoreList.Remove("chara3d_221");
        m_IgnoreList.Remove("chara3d_222");
        m_IgnoreList.Remove("chara3d_223");

        return m_IgnoreList;
    }

    protected void Copy_Dir(string src , string dst)
    {
        // Copies only the files directly inside src, not subfolders, each to the same name in dst
        // with overwrite on. A file is skipped when ".meta" appears anywhere in its name, so
        // "a.png.meta" and "b.metadata" are both left out. dst must already exist, since File.Copy
        // does not create folders, and a failing copy throws and stops the loop part way.
        foreach (string new_path in System.IO.Directory.GetFiles(src))
        {
            if (System.IO.Path.GetFileName(new_path).IndexOf(".meta") == -1)
            {
                // Logs each copy to the Unity console, for example "copy <src>/a.png To
                // <dst>/a.png".
                Debug.Log("copy " + new_path + " To " + Path.Combine(dst, Path.GetFileName(new_path)));
                File.Copy(new_path, Path.Combine(dst, Path.GetFileName(new_path)), true);
            }
        }
    }
}
