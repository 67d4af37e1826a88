/*
 * Holds save files and settings read across the game. InitializeSave must run first: it sets up
 * the platform save layer, loads the system file and creates the slot file objects. The option and
 * key config accessors index system.Data directly, so they depend on that call. Debug values come
 * from the system file's debug array but are used only when GetDebugEnable is true, which it is
 * not as written, so the time scales, render rate and antialiasing use their defaults.
 */
using UnityEngine;
using lorriMex;
using UnityEngine.Rendering.Universal;

public class StaticParam
{
    //=================================================
    //●セーブ情報
    //=================================================
    public static lorriMex.SaveFileData<SaveDataSyatem> system = null;		//システム
	public static lorriMex.SaveFileData<SaveDataSlotSet>[] slot = null;		//スロット

    public static int loadNum = 0;

    //=================================================
    //●言語設定
    //=================================================
    //ビルドの言語設定を返します。
    static public lorriMex.rLanguageType GetBuildLanguage()
    {
        // EN is checked before EU, so a build with both defines reports EN; with neither define
        // the build is JP.
        if(SystemDefine.I.GetSystemDefineData("ONLY_LANGUAGE_EN")    == true)   { return lorriMex.rLanguageType.EN; }
        if(SystemDefine.I.GetSystemDefineData("ONLY_LANGUAGE_EU")    == true)   { return lorriMex.rLanguageType.EU; }
        return lorriMex.rLanguageType.JP;
    }

    //=================================================
    //●セーブ
    //=================================================
    //セーブ情報の初期化
    //※スロットやシステムにかかわらず、セーブ機能はもろもろ初められせておく
    static public void InitializeSave()
    {
        Platform_SaveLoad.Initialize();

        //システム
        system = new SaveFileData<SaveDataSyatem>("system");
        // Only the system file is loaded here; the slot files are created but not loaded.
        system.Load(false);

		//スロット
		slot = new SaveFileData<SaveDataSlotSet>[110];
		for(int i=0; i<slot.Length; i++)
		{
			// Names are numbered from 1 and zero-padded to three digits: index 0 is slot001 and
			// the last of the 110 is slot110.
			slot[i] = new SaveFileData<SaveDataSlotSet>("slot" + (i+1).ToString("000"));
		}
    }
    
    //セーブ情報の破棄
    static void _OnDestroySave()
    {
        Platform_SaveLoad.OnDestroy();
    }

    //=================================================
    //●デバッグ
    //=================================================
    //基準時間に対するタイムスケール（デバッグ）
    public static float GetBaseTimeScale()
    {
        int param = 0;
        if(GetDebugEnable() == true)
        {
            param = system.Data.Dbg_Param[(int)eDebugSave.TIME_SCALE];
        }

        // Zero or negative means unset and gives normal speed. Otherwise the stored value counts
        // tenths, so 15 gives 1.5.
        if(param <= 0)
        {
            return 1.0f;
        }

        return (float)param / 10;
    }

    //AIの基準タイムスケール（デバッグ）
    public static float GetAITimeScale()
    {
        int param = 0;
        if(GetDebugEnable() == true)
        {
            param = system.Data.Dbg_Param[(int)eDebugSave.AI_TIME_SCALE];
        }

        // Unset gives 2.0 rather than 1.0; a stored 5 gives 0.5.
        if(param <= 0)
        {
            return 2.0f;
        }

        return (float)param / 10;
    }

    //3Dマップのサンプリングレートの取得
    public static float Get3DMapSumplingRate()
    {
        float rate = 1.0f;
        // Returns full rate before the save is ready.
        if(system == null || system.Data == null)
        {
            return rate;
        }

        if(StaticParam.GetDebugEnable() == true)
        {
            rate = (float)system.Data.Dbg_Param[(int)eDebugSave.MAP_RENDER_RATE] / 10;
        }
        // Clamped to the range 0.1 to 1.0: a stored 0 gives 0.1 and a stored 25 gives 1.0. With
        // debug off the rate stays 1.0.
        if(rate < 0.1f)
        {
            return 0.1f;
        }
        if(rate > 1.0f)
        {
            return 1.0f;
        }
        return rate;
    }

    //アンチエイリアシングの設定
    public static void SetCameraAntialiasing(Camera set_camera)
    {
        if(set_camera == null)
        {
            return;
        }

        UniversalAdditionalCameraData urpCamera = set_camera.GetComponent<UniversalAdditionalCameraData>();
        if(urpCamera == null)
        {
            return;
        }
        // 3 selects low-quality SMAA when no debug value applies.
        int param = 3;
        if(GetDebugEnable() == true)
        {
            param = system.Data.Dbg_Param[(int)eDebugSave.ANTI_ALIASING]; //デバッグ用
        }

        //オプションで指定されている場合は強制的にOffになる
        if(StaticParam.GetOption(OptionLabel.OPTION_SMAA) == (int)OptionSwitchLabel.ON)
        {
            param = 0;
        }

        // Values 0 to 3 each set a mode and a quality; any other debug value leaves the camera's
        // existing settings.
        if(param == 0)
        {
            //Off
            urpCamera.antialiasing    = AntialiasingMode.None;
            urpCamera.antialiasingQuality    = AntialiasingQuality.Low;
        }
        if(param == 1)
        {
            //FXAA
            urpCamera.antialiasing    = AntialiasingMode.FastApproximateAntialiasing;
            urpCamera.antialiasingQuality    = AntialiasingQuality.Low;
        }
        if(param == 2)
        {
            //SMAA HIGH
            urpCamera.antialiasing    = AntialiasingMode.SubpixelMorphologicalAntiAliasing;
            urpCamera.antialiasingQuality    = AntialiasingQuality.High;
        }
        if(param == 3)
        {
            //SMAA LOW
            urpCamera.antialiasing    = AntialiasingMode.SubpixelMorphologicalAntiAliasing;
            urpCamera.antialiasingQuality    = AntialiasingQuality.Low;
        }
    }

    //デバッグパラメータ取得_引数違い
    public static int GetDebugParam(eDebugSave label, int default_param)
    {
        // Ignores the label and returns the default as given.
        return default_param;
    }

    //デバッグパラメータ取得
    public static int GetDebugParam(eDebugSave label)
    {
        // Returns 0 instead of indexing when the save is not ready or the label lies past the
        // array.
        if(system == null || system.Data == null || (int)label >= system.Data.Dbg_Param.Length)
        {
            return 0;
        }
        
        return system.Data.Dbg_Param[(int)label];   
    }

    //デバッグフラグ取得
    public static bool GetDebugEnable()
    {
        return false;
    }

    //デバッグフラグ取得
    public static bool GetDebugEnable(eDebugSave label)
    {

        // With debug off, DEBUG_VIEW_DISABLE alone reports true and every other label reports
        // false.
        if((GetDebugEnable() == false) && label == eDebugSave.DEBUG_VIEW_DISABLE)
        {
            return true;
        }

        if(GetDebugEnable() == false)
        {
            return false;
        }

        return (GetDebugParam(label) == (int)eDebugNO.YES);
    }

    //キャラ毎のデバッグフラグ取得
    public static bool GetDebugCharaEnable(eDebugSave label, CharaInfo pChara)
    {
        if(GetDebugEnable() == false)
        {
            return false;
        }

        int param  = GetDebugParam(label);

        // NO and YES decide for all characters. CHARA matches player-side characters, ENEMY
        // matches enemy-side ones, and a null character matches neither.
        if(param == (int)eDebugChara.NO) {return false;}
        if(param == (int)eDebugChara.YES) {return true;}

        if(pChara == null) {return false;}

        if((param == (int)eDebugChara.CHARA) && (pChara.s.UType == eUType.PLAYE))
        {
            return true;
        }

        if((param == (int)eDebugChara.ENEMY) && (pChara.s.UType == eUType.ENEMY))
        {
            return true;
        }
        return false;       
    }

    //デバッグセット
    public static void SetDebug(eDebugSave label, int param)
    {
        // Out-of-range labels are ignored; this expects system to be loaded already.
        if((int)label >= StaticParam.system.Data.Dbg_Param.Length)
        {
            return;
        }

        system.Data.Dbg_Param[(int)label] = param;
    }

    //オプション取得
    public static int GetOption(OptionLabel label)
    {
        // Has no range or null check, so it needs InitializeSave to have run and a label inside
        // the option array.
        return system.Data.option[(int)label];
    }

    //オプションセット
    public static void SetOption(OptionLabel label, int param)
    {
        system.Data.option[(int)label] = param;
    }

    //キーコンフィグ取得
    public static int GetKeyConfig(eKeyConfig label)
    {
        // Like the option accessors, this indexes the loaded system data directly.
        return system.Data.keyConfig[(int)label];
    }

    //キーコンフィグセット
    public static void SetKeyConfig(eKeyConfig label, int param)
    {
        system.Data.keyConfig[(int)label] = param;
    }

	//静的データの破棄
    public static void OnDestroy()
    {
        _OnDestroySave();
    }

    //スクリーンサイズをセーブ
    public static Vector2Int ScreenSize = Vector2Int.zero;
    public static void SaveScreenSize()
    {
        // Overwrites the stored size with the current screen dimensions in place.
        ScreenSize.x = Screen.width;
        ScreenSize.y = Screen.height;
    }

    // システム定義のデータを取得
    public static SystemDefineList define = null;
    public static bool isDefine(string label)
    {
        // The define list is loaded from resources on the first call and cached in the static
        // field for later calls.
        if(define == null)
        {
            define = rResources.Load<SystemDefineList>("SystemDefine");
        }

        return define.GetSystemDefineData(label);
    }
}
