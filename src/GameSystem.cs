/*
 * Loads and caches UI sprites, replaces value tokens in two-language text, runs the startup
 * coroutine and filters game-pad input through one singleton. Sprites are kept in two lists: one
 * that ReleaseSpriteAtlasCache clears and one that lasts for the object's lifetime. GetSpriteAtlas
 * checks the permanent list first, then the clearable one, and only then loads. LoadStart must run
 * first: it loads the data tables and editor paths that every lookup relies on, preloads many
 * sprites into the permanent list, initializes the platform layer and finally clears m_isLoad so
 * Update starts running. Pad queries all pass through GetPadEnable, which combines a manual flag,
 * a counted timed lock and the fade state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;


using lorriMex;

public class GameSystem : SingletonMonoBehaviour<GameSystem> {
	/// <summary>
	/// Pairs a sprite with the file name it was requested under; the name is the only key the
	/// caches search on.
	/// </summary>
	public class CacheInfo
	{
		public string	file_name;
		public Sprite	sprite;

		public CacheInfo(string _file_name, Sprite _sprite)
		{
			file_name	= _file_name;
			sprite		= _sprite;
		}
	}

	/// <summary>
	/// The 1024 is only the starting capacity; both lists grow past it. This list holds sprites
	/// that ReleaseSpriteAtlasCache drops.
	/// </summary>
	List<CacheInfo> m_AtlasCacheList_Tmp          = new List<CacheInfo>(1024);
	/// <summary>
	/// Entries here are never removed by any code in this class.
	/// </summary>
	List<CacheInfo> m_AtlasCacheList_DontRelease  = new List<CacheInfo>(1024);




	/// <summary>
	/// Seconds of real time that must pass before IEnumerator_FrameWaitCheck reports that a frame
	/// should be yielded.
	/// </summary>
	private static readonly float	WAIT_TIME	   = 0.02f;


	/// <summary>
	/// Despite the name, this holds a Time.realtimeSinceStartup value: the last time the frame wait
	/// check returned true.
	/// </summary>
	float m_OldSinceLevelLoad = 0;
	//***********************************************************
	Sprite _GetSprite(List<CacheInfo> pList, string _file_name)
	{
		// A linear scan that returns the first entry whose name matches, or null. Duplicate names
		// are therefore shadowed by the earlier entry.
		for(int ii=0;ii<pList.Count;ii++)
		{
			if(pList[ii].file_name == _file_name)
			{
				return pList[ii].sprite;
			}
		}

		return	null;
	}
	
	/// <summary>
	/// Returns a cached sprite when possible and otherwise loads one. The cache key is the file
	/// name alone, so a second request with the same name but a different path gets the sprite
	/// cached first.
	/// </summary>
	public Sprite GetSpriteAtlas(string _editor_path, string _file_name)
	{
		if(string.IsNullOrEmpty(_file_name))
		{
			return  null;
		}

		// The permanent list is checked first, so a sprite that is in both lists always comes from
		// here.
		Sprite _sprite  = _GetSprite(m_AtlasCacheList_DontRelease, _file_name);

		if(_sprite != null)
		{
			return	_sprite;
		}

		_sprite = _GetSprite(m_AtlasCacheList_Tmp, _file_name);

		if(_sprite == null)
		{
			SpriteAtlas systemAtlas = null;
			// Without a common scene object the loader gets a null atlas; what it does then is up
			// to poolRes.
			if(Scene_Common_Behaviour.R != null)
			{
				systemAtlas	= Scene_Common_Behaviour.R.systemAtlas;
			}
	
			_sprite	= GlobalParam.I.poolRes.Load2SpriteAtlas( systemAtlas, _editor_path, _file_name);

			// A failed load is not cached, so the same name is retried through the loader on every
			// later call.
			if(_sprite != null)
			{
				m_AtlasCacheList_Tmp.Add(new CacheInfo(_file_name, _sprite));
			}
		}

		return	_sprite;
	}

	/// <summary>
	/// Ensures the sprite is in the permanent list. It checks only that list, so a sprite already
	/// in the temporary list is loaded again and added here as well. There is no empty-name guard,
	/// so an empty name goes to the loader as is.
	/// </summary>
	public void LoadDontReleaseSystemAtlas(string _editor_path, string _file_name)
	{
		Sprite _sprite  = _GetSprite(m_AtlasCacheList_DontRelease, _file_name);

		if(_sprite == null)
		{
			SpriteAtlas systemAtlas = null;
			if(Scene_Common_Behaviour.R != null)
			{
				systemAtlas	= Scene_Common_Behaviour.R.systemAtlas;
			}
	
			_sprite	= GlobalParam.I.poolRes.Load2SpriteAtlas( systemAtlas, _editor_path, _file_name);

			if(_sprite != null)
			{
				m_AtlasCacheList_DontRelease.Add(new CacheInfo(_file_name, _sprite));
			}
		}
	}

	/// <summary>
	/// Only the temporary references are dropped; the permanent list is kept. Any unloading of the
	/// assets themselves is left to other code such as UnloadResource.
	/// </summary>
	public void ReleaseSpriteAtlasCache()
	{
		m_AtlasCacheList_Tmp.Clear();
	}

	/// <summary>
	/// Puts the icon in the permanent list first and then reads it back through GetSpriteAtlas. The
	/// sprite is therefore found in the permanent list, and every icon fetched this way stays
	/// cached for good.
	/// </summary>
	public Sprite GetIconSprite(string icon_name)
    {
		if(string.IsNullOrEmpty(icon_name))
		{
			return null;
		}

		string		editor_path	= GlobalParam.I.GetEditorPath_Icon(icon_name);
		GameSystem.I.LoadDontReleaseSystemAtlas(editor_path, icon_name);
		return	GetSpriteAtlas(editor_path, icon_name);
	}
	/// <summary>
	/// ICON_NONE short-circuits to null; any other label is resolved to its table row's IconName
	/// and handled by the string overload.
	/// </summary>
	public Sprite GetIconSprite(BaseIconLabel icon_label)
    {

		if(icon_label == BaseIconLabel.ICON_NONE)
		{
			return  null;
		}

		string icon_name = ExcelDBController.GetData(icon_label).IconName;
		return GetIconSprite(icon_name);
	}

	/// <summary>
	/// The sprite name comes from the platform game data for the key's table row, so it can change
	/// with the current platform. An empty name returns null before any load.
	/// </summary>
	public Sprite GetKeyIconSprite(KeyIconLabel label)
	{
		KeyIcon	data		= ExcelDBController.GetData(label);
		string	icon_name	= Platform_GameData.Get().GetKeyIconName(data);
		if(string.IsNullOrEmpty(icon_name))
		{
			return null;
		}
		string	editor_path = GlobalParam.I.GetEditorPath_KeyIcon(label);
		GameSystem.I.LoadDontReleaseSystemAtlas(editor_path, icon_name);

		return	GetSpriteAtlas(editor_path, icon_name);
	}

	/// <summary>
	/// The Xbox, keyboard, PS4 and PS5 variants follow the same steps as GetKeyIconSprite, with a
	/// prefix on the name and their own editor path. For example, a base name "Btn" becomes
	/// "Xbox_Btn".
	/// </summary>
	public Sprite GetKeyIconSprite_Xbox(KeyIconLabel label)
	{
		KeyIcon	data		= ExcelDBController.GetData(label);
		string	icon_name	= "Xbox_" + Platform_GameData.Get().GetKeyIconName(data);
		if(string.IsNullOrEmpty(icon_name))
		{
			return null;
		}
		string	editor_path = GlobalParam.I.GetEditorPath_KeyIcon_Xbox(label);
		GameSystem.I.LoadDontReleaseSystemAtlas(editor_path, icon_name);

		return	GetSpriteAtlas(editor_path, icon_name);
	}

	public Sprite GetKeyIconSprite_Keyboard(KeyIconLabel label)
	{
		KeyIcon	data		= ExcelDBController.GetData(label);
		string	icon_name	= "PC_" + Platform_GameData.Get().GetKeyIconName(data);
		if(string.IsNullOrEmpty(icon_name))
		{
			return null;
		}
		string	editor_path = GlobalParam.I.GetEditorPath_KeyIcon_Keyboard(label);
		GameSystem.I.LoadDontReleaseSystemAtlas(editor_path, icon_name);

		return	GetSpriteAtlas(editor_path, icon_name);
	}

	public Sprite GetKeyIconSprite_PS4(KeyIconLabel label)
	{
		KeyIcon	data		= ExcelDBController.GetData(label);
		string	icon_name	= "PS4_" + Platform_GameData.Get().GetKeyIconName(data);
		if(string.IsNullOrEmpty(icon_name))
		{
			return null;
		}
		string	editor_path = GlobalParam.I.GetEditorPath_KeyIcon_PS4(label);
		GameSystem.I.LoadDontReleaseSystemAtlas(editor_path, icon_name);

		return	GetSpriteAtlas(editor_path, icon_name);
	}

	public Sprite GetKeyIconSprite_PS5(KeyIconLabel label)
	{
		KeyIcon	data		= ExcelDBController.GetData(label);
		string	icon_name	= "PS5_" + Platform_GameData.Get().GetKeyIconName(data);
		if(string.IsNullOrEmpty(icon_name))
		{
			return null;
		}
		string	editor_path = GlobalParam.I.GetEditorPath_KeyIcon_PS5(label);
		GameSystem.I.LoadDontReleaseSystemAtlas(editor_path, icon_name);

		return	GetSpriteAtlas(editor_path, icon_name);
	}

	#region 文言置換



	/// <summary>
	/// Writes the substituted ja and en strings into out_text. Each field is read before it is
	/// written, so out_text and in_text may be the same object. A null ja or en string makes
	/// string.Replace throw.
	/// </summary>
	public void ParamReplace(rLanguageText out_text, rLanguageText in_text , int param_a,int param_b)
	{
		out_text.ja = ParamReplace(in_text.ja, param_a, param_b );
		out_text.en = ParamReplace(in_text.en, param_a, param_b );
	}
	private string ParamReplace(string string_test, int param_a, int param_b)
	{
		// Bracket tokens take the signed value and dollar tokens take the absolute value. For
		// example, with param_a = -5, "[ValA]" becomes GetIntString(-5) and "$ValA$" becomes
		// GetIntString(5).
		string_test = string_test.Replace("[ValA]", GlobalParam.I.GetIntString(param_a));
		string_test = string_test.Replace("[ValB]", GlobalParam.I.GetIntString(param_b));
		string_test = string_test.Replace("$ValA$", GlobalParam.I.GetIntString(Mathf.Abs(param_a)));
		string_test = string_test.Replace("$ValB$", GlobalParam.I.GetIntString(Mathf.Abs(param_b)));

		return string_test;
	}

	/// <summary>
	/// Same as the two-value form with a third token pair, [ValC] and $ValC$.
	/// </summary>
	public void ParamReplace(rLanguageText out_text, rLanguageText in_text , int param_a,int param_b,int param_c)
	{
		out_text.ja = ParamReplace(in_text.ja, param_a, param_b,param_c);
		out_text.en = ParamReplace(in_text.en, param_a, param_b,param_c );
	}
	private string ParamReplace(string string_test, int param_a, int param_b, int param_c)
	{
		string_test = string_test.Replace("[ValA]", GlobalParam.I.GetIntString(param_a));
		string_test = string_test.Replace("[ValB]", GlobalParam.I.GetIntString(param_b));
		string_test = string_test.Replace("[ValC]", GlobalParam.I.GetIntString(param_c));
		string_test = string_test.Replace("$ValA$", GlobalParam.I.GetIntString(Mathf.Abs(param_a)));
		string_test = string_test.Replace("$ValB$", GlobalParam.I.GetIntString(Mathf.Abs(param_b)));
		string_test = string_test.Replace("$ValC$", GlobalParam.I.GetIntString(Mathf.Abs(param_c)));

		return string_test;
	}

	/// <summary>
	/// Same again with a fourth token pair, [ValD] and $ValD$.
	/// </summary>
	public void ParamReplace(rLanguageText out_text, rLanguageText in_text , int param_a,int param_b,int param_c,int param_d)
	{
		out_text.ja = ParamReplace(in_text.ja, param_a, param_b,param_c,param_d);
		out_text.en = ParamReplace(in_text.en, param_a, param_b,param_c,param_d );
	}
	private string ParamReplace(string string_test, int param_a, int param_b, int param_c, int param_d)
	{
		string_test = string_test.Replace("[ValA]", GlobalParam.I.GetIntString(param_a));
		string_test = string_test.Replace("[ValB]", GlobalParam.I.GetIntString(param_b));
		string_test = string_test.Replace("[ValC]", GlobalParam.I.GetIntString(param_c));
		string_test = string_test.Replace("[ValD]", GlobalParam.I.GetIntString(param_d));
		string_test = string_test.Replace("$ValA$", GlobalParam.I.GetIntString(Mathf.Abs(param_a)));
		string_test = string_test.Replace("$ValB$", GlobalParam.I.GetIntString(Mathf.Abs(param_b)));
		string_test = string_test.Replace("$ValC$", GlobalParam.I.GetIntString(Mathf.Abs(param_c)));
		string_test = string_test.Replace("$ValD$", GlobalParam.I.GetIntString(Mathf.Abs(param_d)));

		return string_test;
	}
	/// <summary>
	/// Replaces the single "[TrapNum]" token in both language strings with the formatted value.
	/// </summary>
	public void TrapReplace(rLanguageText out_text, rLanguageText in_text, int param)
	{
		out_text.ja = TrapReplace(in_text.ja, param);
		out_text.en = TrapReplace(in_text.en, param);
	}
	private string TrapReplace(string string_test, int param)
	{
		string_test = string_test.Replace("[TrapNum]", GlobalParam.I.GetIntString(param));

		return string_test;
	}


	#endregion

	#region 言語切り替え

	public void AddLaungageChangeKeyAnnounceInfo()
	{

	}

	public bool FuncLaungageChange()
	{
		return false;
	}

	#endregion

	/// <summary>
	/// A time-slicing check: it returns true at most once per 0.02 s of real time and resets the
	/// mark when it does. For example, with a mark of 1.00, a call at 1.015 returns false and a
	/// call at 1.03 returns true and moves the mark to 1.03. The first call is true once realtime
	/// passes 0.02.
	/// </summary>
	public bool IEnumerator_FrameWaitCheck()
	{
		if (Time.realtimeSinceStartup - m_OldSinceLevelLoad > WAIT_TIME)
		{
			m_OldSinceLevelLoad = Time.realtimeSinceStartup;
			return true;
		}

		return false;
	}
	/// <summary>
	/// Startup coroutine. The data tables and editor paths must load before anything else, because
	/// every GetData and GetEditorPath call after them depends on both. main_system_init adds
	/// option defaults, sound, prefab pools and the sprite preloads. m_isLoad is cleared only at
	/// the very end.
	/// </summary>
	public IEnumerator LoadStart(bool main_system_init)
	{
		if (IEnumerator_FrameWaitCheck())
		{
			yield return null;
		}

		// Loads the data tables before any GetData call.
		yield return ExcelDBController.LoadExcelData(null);

		if (IEnumerator_FrameWaitCheck())
		{
			yield return null;
		}

		// Called before the first GetEditorPath_* call in the preload loops below.
		GlobalParam.I.InitializeEditorPath();

		if (main_system_init)
		{//メインシステムの初期化

			// Fills only options still at -1, meaning unset. A row with InitParam -1 or ViewIndex
			// 0 leaves its option at -1.
			for(OptionLabel label=OptionLabel.NONE; label<(OptionLabel)23; label++)
			{
				if(StaticParam.GetOption(label) == -1)
				{
					Option	data = ExcelDBController.GetData(label);
					if(data.InitParam != -1 && data.ViewIndex != 0)
					{
						StaticParam.SetOption(label, data.InitParam);
					}
				}
			}
			// The language option gets its own step: the platform picks a language and its enum
			// value is stored, so this runs only while that option is still unset.
			if(StaticParam.GetOption(OptionLabel.OPTION_LANGUAGE) == -1)
			{
				Platform_GameData.Get().InitializeLanguage();

				StaticParam.SetOption(OptionLabel.OPTION_LANGUAGE, (int)rLanguageSettings.language);
			}

			yield return _InitializeSound();

			GlobalParam.I.InitializeColor(Scene_Common_Behaviour.R.colorList);
			yield return GlobalParam.I.InitializeSkillFunc();
			yield return GlobalParam.I.InitializeItemFunc();

			// Polls once per frame until the pool manager exists, because the Setup calls and
			// Create below need its instance.
			while (!PrefabPoolManager.IsActive())
			{
				yield return null;
			}

			PrefabPoolManager.I.Setup_BackLog();
			PrefabPoolManager.I.Setup_Bustup();
			PrefabPoolManager.I.Setup_CategoryButton();
			PrefabPoolManager.I.Setup_MapChip();
			PrefabPoolManager.I.Setup_DamageNum();

			// Create gets an empty per-item callback; completion is detected instead by polling
			// isInitialized below.
			PrefabPoolManager.I.Create((string create_name) =>
			{
			});

			while (!PrefabPoolManager.I.isInitialized())
			{
				yield return null;
			}

			string icon_atlas_name = "";
			string icon_sprite_name = "";

			// The range includes both ICON_NONE and TREASURE_BOX.
			for(BaseIconLabel i=BaseIconLabel.ICON_NONE; i<=BaseIconLabel.TREASURE_BOX; i++)
			{
				icon_sprite_name	= ExcelDBController.GetData(i).IconName;
				icon_atlas_name		= GlobalParam.I.GetEditorPath_Icon(icon_sprite_name);
				GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);
			}

			// Each preload group ends with a frame wait check, so the main thread yields whenever
			// a group took longer than WAIT_TIME.
			if(IEnumerator_FrameWaitCheck())
			{
				yield return null;
			}

			// For each key label this preloads the platform-chosen name and the four prefixed
			// variants that the GetKeyIconSprite_* methods build, each with its own editor path.
			for(KeyIconLabel i=KeyIconLabel.A; i<KeyIconLabel.Num; i++)
			{
				KeyIcon	data	= ExcelDBController.GetData(i);

				icon_sprite_name	= Platform_GameData.Get().GetKeyIconName(data);
				icon_atlas_name		= GlobalParam.I.GetEditorPath_KeyIcon(i);
				GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);

				icon_sprite_name	= "Xbox_" + Platform_GameData.Get().GetKeyIconName(data);
				icon_atlas_name		= GlobalParam.I.GetEditorPath_KeyIcon_Keyboard(i);
				GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);

				icon_sprite_name	= "PC_" + Platform_GameData.Get().GetKeyIconName(data);
				icon_atlas_name		= GlobalParam.I.GetEditorPath_KeyIcon_Keyboard(i);
				GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);

				icon_sprite_name	= "PS4_" + Platform_GameData.Get().GetKeyIconName(data);
				icon_atlas_name		= GlobalParam.I.GetEditorPath_KeyIcon_PS4(i);
				GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);

				icon_sprite_name	= "PS5_" + Platform_GameData.Get().GetKeyIconName(data);
				icon_atlas_name		= GlobalParam.I.GetEditorPath_KeyIcon_PS5(i);
				GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);
			}

			if(IEnumerator_FrameWaitCheck())
			{
				yield return null;
			}

			// Job, character and enemy entries each preload two sprites, the face image and the
			// active image, under separate editor paths.
			for(JobLabel i=JobLabel.JOB_DOG_FIGHTER; i<(JobLabel)126; i++)
			{
				icon_sprite_name	= ExcelDBController.GetData(i).FaceImage;
				icon_atlas_name		= GlobalParam.I.GetEditorPath_FaceFile(i);
				GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);

				icon_sprite_name	= ExcelDBController.GetData(i).ActiveImage;
				icon_atlas_name		= GlobalParam.I.GetEditorPath_ActiveImage(i);
				GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);
			}

			if(IEnumerator_FrameWaitCheck())
			{
				yield return null;
			}

			// The range is inclusive of CHARA_085.
			for(CharaLabel i=CharaLabel.CHARA_001; i<=CharaLabel.CHARA_085; i++)
			{
				icon_sprite_name	= ExcelDBController.GetData(i).FaceImage;
				icon_atlas_name		= GlobalParam.I.GetEditorPath_FaceFile( i );
				GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);

				icon_sprite_name	= ExcelDBController.GetData(i).ActiveImage;
				icon_atlas_name		= GlobalParam.I.GetEditorPath_ActiveImage( i );
				GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);
			}

			if(IEnumerator_FrameWaitCheck())
			{
				yield return null;
			}

			for(EnemyLabel i=EnemyLabel.ENEMY_DOG01_01; i<EnemyLabel.MAX; i++)
			{
				icon_sprite_name	= ExcelDBController.GetData(i).FaceImage;
				icon_atlas_name		= GlobalParam.I.GetEditorPath_FaceFile(i);
				GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);

				icon_sprite_name	= ExcelDBController.GetData(i).ActiveImage;
				icon_atlas_name		= GlobalParam.I.GetEditorPath_ActiveImage(i);
				GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);
			}

			if(IEnumerator_FrameWaitCheck())
			{
				yield return null;
			}

			for(SkillLabel i=SkillLabel.SKILL_001_FIGHTER_ONESWORDMASTERY; i<SkillLabel.MAX; i++)
			{
				icon_sprite_name	= ExcelDBController.GetData(i).TreeIconName;
				icon_atlas_name		= GlobalParam.I.GetEditorPath_SkillTreeIcon(i);
				GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);
			}

			if(IEnumerator_FrameWaitCheck())
			{
				yield return null;
			}

			for(WorldMapLabel i=WorldMapLabel.WORLDMAP_001; i<WorldMapLabel.Num; i++)
			{
				icon_sprite_name	= ExcelDBController.GetData(i).IconName;
				icon_atlas_name		= GlobalParam.I.GetEditorPath_WorldMapIcon(i);
				GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);
			}

			if(IEnumerator_FrameWaitCheck())
			{
				yield return null;
			}

			// These fixed UI images are added to the permanent list by explicit name and path, not
			// from the data tables.
			icon_sprite_name	= "UI_img_beastpower_fang_off";
			icon_atlas_name		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_beastpower_fang_off.png";
			GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);
			icon_sprite_name	= "UI_img_beastpower_fang_on";
			icon_atlas_name		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_beastpower_fang_on.png";
			GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);

			icon_sprite_name	= "UI_img_facebg_none_p";
			icon_atlas_name		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_facebg_none_p.png";
			GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);
			icon_sprite_name	= "UI_img_facebg_cat_p";
			icon_atlas_name		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_facebg_cat_p.png";
			GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);
			icon_sprite_name	= "UI_img_facebg_dog_p";
			icon_atlas_name		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_facebg_dog_p.png";
			GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);
			icon_sprite_name	= "UI_img_facebg_liz_p";
			icon_atlas_name		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_facebg_liz_p.png";
			GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);

			icon_sprite_name	= "UI_img_facebg_none_e";
			icon_atlas_name		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_facebg_none_e.png";
			GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);
			icon_sprite_name	= "UI_img_facebg_cat_e";
			icon_atlas_name		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_facebg_cat_e.png";
			GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);
			icon_sprite_name	= "UI_img_facebg_dog_e";
			icon_atlas_name		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_facebg_dog_e.png";
			GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);
			icon_sprite_name	= "UI_img_facebg_liz_e";
			icon_atlas_name		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_facebg_liz_e.png";
			GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);

			icon_sprite_name	= "UI_img_actwindow_player";
			icon_atlas_name		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_actwindow_player.png";
			GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);
			icon_sprite_name	= "UI_img_actwindow_enemy";
			icon_atlas_name		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_actwindow_enemy.png";
			GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);

			icon_sprite_name	= "UI_img_page_base";
			icon_atlas_name		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_page_base.png";
			GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);
			icon_sprite_name	= "UI_img_page_top";
			icon_atlas_name		= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_page_top.png";
			GameSystem.I.LoadDontReleaseSystemAtlas(icon_atlas_name, icon_sprite_name);
		}

		// Runs whether or not main_system_init is set. IsGamePadEnable stays null unless a system
		// scene object exists, in which case pad input is gated by GetPadEnable.
		PlatformInitializeParam platform_param  = new PlatformInitializeParam();
		platform_param.IsGamePadEnable			= null;
		platform_param.OnResume					= OnResume;
		platform_param.OnScreenSizeChange		= GlobalParam.I.OnNotificationModeChanged;

		if(Scene_System_Behaviour.R != null)
		{
			platform_param.IsGamePadEnable = GameSystem.I.GetPadEnable;
		}

		Platform_System.Initialize(platform_param);
		Platform_GamePad.Initialize(platform_param);

		Platform_Trophy.Initialize(platform_param);

		if(main_system_init)
		{
			// The trophy manager is initialized only on the main path, after Platform_Trophy.
			TrophyManager.Initialize();
		}

		if(IEnumerator_FrameWaitCheck())
		{
			yield return null;
		}

		// Clearing this flag lets Update start its per-frame platform work.
		m_isLoad	= false;

	}

    /// <summary>
    /// Fires on both pause and unpause, since pauseStatus is ignored. Either way the next Update
    /// re-applies the vibration setting.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
	{
		OnResume();
	}

	/// <summary>
	/// Loads the sound prefab before waiting for the sound manager, then registers every BGM and SE
	/// table row, skipping NONE. SetInitialized runs only after all rows are added.
	/// </summary>
	IEnumerator _InitializeSound()
	{
		string	name_tmp	= "SoundObject";
		string	asset_path	= "Assets/AssetBundle/sound/Prefab/SoundObject.prefab";
		Object	original	= GlobalParam.I.poolRes.Load2Data<Object>(asset_path, "sound", name_tmp, false, false);

		while (!SoundManager.IsActive())
		{
			yield return null;
		}

		SoundManager.I.Initialize(original, GlobalParam.I.audioMixer, GlobalParam.I.audioMixerGroup);

		for(int i=0; i<(int)BGMFileLabel.Num; i++)
		{
			BGMFileLabel	t	= (BGMFileLabel)i;
			if(t == BGMFileLabel.NONE)
			{
				continue;
			}

			BGMFile	file_tmp	= ExcelDBController.GetData(t);
			// FileName holds the path at index 0 and the file name at index 1. The enum's integer
			// value is used as the sound id.
			string	file_path	= file_tmp.FileName[0];
			string	file_name	= file_tmp.FileName[1];
			float	volume		= Platform_GameData.Get().GetVolume(file_tmp);
			bool	isLoop		= file_tmp.Loop;
			SoundInfo	info	= new SoundInfo(i, file_path, file_name, volume, isLoop);
			SoundManager.I.AddBGMSoundInfo(info);
		}

		for(int i=0; i<(int)SEFileLabel.MAX; i++)
		{
			SEFileLabel		t	= (SEFileLabel)i;
			if(t == SEFileLabel.NONE)
			{
				continue;
			}

			SEFile	file_tmp			= ExcelDBController.GetData(t);
			string	file_path			= file_tmp.path;
			float	volume				= Platform_GameData.Get().GetVolume(file_tmp);
			// SE entries are always registered as non-looping and with no separate file name.
			bool	isLoop				= false;
			bool	isMultipleAfter		= file_tmp.MultipleAfter;
			bool	isSEMultipleSkip	= file_tmp.MultipleSkip;
			SoundInfo	info = new SoundInfo(i, file_path, null, volume, isLoop, isMultipleAfter, isSEMultipleSkip);
			SoundManager.I.AddSESoundInfo(info);
		}

		SoundManager.I.SetInitialized();
	}

	// デバイス毎のコントローラ設定用変数を破棄
	protected override void OnSelfDestroy()
	{
		// Releases the platform pad state when this singleton is destroyed.
		Platform_GamePad.OnDestroy();
	}


	bool				m_PadEnable = true;

	/// <summary>
	/// True from construction until LoadStart finishes; Update does nothing while it is set.
	/// </summary>
	bool				m_isLoad = true;

	public  bool		isLoad
	{
		get
		{
			return m_isLoad;
		}
	}
	////パッド判定のON OFF切り替え
	public void			SetPadEnable(bool flag)
	{
		m_PadEnable = flag;
	}
	/// <summary>
	/// Without a system scene object, the result is just m_PadEnable.
	/// </summary>
	public bool			GetPadEnable()
	{
		// Input is blocked during a fade or while the screen stays faded out, whatever
		// m_PadEnable holds.
		if(Scene_System_Behaviour.R != null)
		{
			if(Scene_System_Behaviour.R.isFade() == true)
			{
				return	false;
			}

			if(Scene_System_Behaviour.R.GetState() != eFadeState.None)
			{
				return	false;
			}
		}

		return m_PadEnable;
	}

	//PadFlagの初期化
	public void			PressFlagInit()
	{
		// With no platform pad the call does nothing.
		Platform_GamePadBase	bs	= Platform_GamePad.Get();

		if(bs != null)
		{
			bs.PressFlagInit();
		}
	}

	/// <summary>
	/// Disables pad input for wait_time seconds of unscaled time, so a zero time scale does not
	/// extend the lock.
	/// </summary>
	public void PressFlagInitWait(float wait_time)
	{
		StartCoroutine( _PressFlagInitWait(wait_time));
	}
	/// <summary>
	/// The number of timed locks still running, and the flag value to restore when that number
	/// falls back to zero.
	/// </summary>
	int		m_PadLockCount	= 0;
	bool	m_PadLockBefore	= true;
	IEnumerator _PressFlagInitWait(float wait_time)
	{
		// The flag from before the first overlapping wait is restored after the last one ends. If
		// SetPadEnable is called during the wait, that value is overwritten when the wait ends.
		bool	before_flag	= (m_PadLockCount == 0) ? m_PadEnable : m_PadLockBefore;
		m_PadLockBefore		= before_flag;
		m_PadLockCount++;
		m_PadEnable			= false;

		// A zero or negative wait_time skips the loop, so the lock ends inside StartCoroutine's
		// first step.
		while(wait_time > 0)
		{
			wait_time -= Time.unscaledDeltaTime;
			yield return null;
		}

		m_PadLockCount--;
		if(m_PadLockCount == 0)
		{
			m_PadEnable			= before_flag;
		}
	}

	/// <summary>
	/// The eKeyConfig overloads resolve the entry to an rPad through DF.GetKeyPad and delegate to
	/// the rPad overload.
	/// </summary>
	public bool         GetPad_Trigger(eKeyConfig key_config)
	{
		rPad	cfg = DF.GetKeyPad(key_config);
		return GetPad_Trigger(cfg);
	}

	public bool			GetPad_Trigger(rPad button)
	{
		Platform_GamePadBase	bs	= Platform_GamePad.Get();

		// Trigger, repeat and press queries return false while GetPadEnable is false or no pad
		// exists.
		if(GetPadEnable() == false)
		{
			return	false;
		}

		return	(bs != null &&  bs.IsTrigger(button));
	}

	public bool			GetPad_Repeat(eKeyConfig key_config)
	{
		rPad	cfg = DF.GetKeyPad(key_config);
		return GetPad_Repeat(cfg);
	}

	public bool			GetPad_Repeat(rPad button)
	{
		Platform_GamePadBase	bs	= Platform_GamePad.Get();

		if(GetPadEnable() == false)
		{
			return	false;
		}

		return	(bs != null && bs.IsRepeat(button));
	}

	public void		SetRrepeatStartTime(eKeyConfig key_config ,float set_time)
	{
		rPad	cfg = DF.GetKeyPad(key_config);
		SetRrepeatStartTime(cfg, set_time);
	}

	/// <summary>
	/// Unlike the queries, the repeat timing setters forward to the pad even while input is
	/// disabled.
	/// </summary>
	public void		SetRrepeatStartTime(rPad button ,float set_time)
	{
		Platform_GamePadBase	bs	= Platform_GamePad.Get();

		if(bs != null)
		{
			bs.SetRrepeatStartTime(button, set_time);
		}
	}

	public void	SetRepeatTime(eKeyConfig key_config ,float set_time)
	{
		rPad	cfg = DF.GetKeyPad(key_config);
		SetRepeatTime(cfg, set_time);
	}

	public void SetRepeatTime(rPad button ,float set_time)
	{
		Platform_GamePadBase	bs	= Platform_GamePad.Get();

		if(bs != null)
		{
			bs.SetRepeatTime(button, set_time);
		}
	}

	public bool GetPad_Press(eKeyConfig key_config)
	{
		rPad	cfg = DF.GetKeyPad(key_config);
		return GetPad_Press(cfg);
	}

	public bool GetPad_Press(rPad button)
	{
		Platform_GamePadBase	bs	= Platform_GamePad.Get();

		if(GetPadEnable() == false)
		{
			return	false;
		}

		return	(bs != null && bs.IsPress(button));
	}

	/// <summary>
	/// Returns Vector2.zero when there is no pad or input is disabled, so callers always get a
	/// vector.
	/// </summary>
	public Vector2		GetStickL()
	{
		Platform_GamePadBase	bs	= Platform_GamePad.Get();

		if(bs == null)
		{
			return	Vector2.zero;
		}

		if(GetPadEnable() == false)
		{
			return	Vector2.zero;
		}

		return	bs.GetStickL();
	}

	public Vector2		GetStickR()
	{
		Platform_GamePadBase	bs	= Platform_GamePad.Get();

		if(bs == null)
		{
			return	Vector2.zero;
		}

		if(GetPadEnable() == false)
		{
			return	Vector2.zero;
		}

		return	bs.GetStickR();
	}

	/// <summary>
	/// Only marks the flag; Update does the actual work on its next frame.
	/// </summary>
	void	OnResume()
	{
		if(IsActive())
		{
			I.SetResume(true);
		}
	}

	public void	SetAppQualityLevel()
	{
	}
	/// <summary>
	/// Applies the first quality level whose name matches exactly, with expensive changes applied.
	/// An unknown name changes nothing.
	/// </summary>
	void _SetQualityLevel(string quality_name)
	{
		for(int i=0; i<QualitySettings.names.Length; i++)
		{
			if(QualitySettings.names[i] == quality_name)
			{
				QualitySettings.SetQualityLevel(i, true);

				return;
			}
		}
	}

	float					m_VibrationStartTime = 0.0f;
	float					m_VibrationTime = 0.0f;
	bool					m_Resume = false;
	bool					m_TitleReturn = false;

	public  bool			isTitleReturn
	{
		get
		{
			return m_TitleReturn;
		}
	}

	/// <summary>
	/// Does nothing until LoadStart completes, then advances the platform layer, the vibration
	/// timer, trophies and the play-time counter once per frame.
	/// </summary>
	void Update()
	{
		if(isLoad == true)
		{
			return;
		}

		Platform_System.UpdateFrame();
		Platform_GamePad.UpdateFrame();

		if(m_VibrationTime > 0.0f)
		{
			// Example: SetVibration(0.5) at unscaled time 10 updates vibration through 10.5. The
			// first frame after that stops it and zeroes the duration, so StopVibration is called
			// once.
			if(Time.unscaledTime - m_VibrationStartTime <= m_VibrationTime)
			{
				Platform_GamePad.UpdateVibration();
			}
			else
			{
				m_VibrationTime	= 0.0f;
				Platform_GamePad.StopVibration();
			}
		}

		TrophyManager.TrophyUpdate();

		if (m_Resume == true)
		{
			// Vibration is re-enabled after a resume exactly when OPTION_VIB is 0. Play time is
			// not advanced on that frame.
			Platform_GamePad.SetVibrationSetting( StaticParam.GetOption(OptionLabel.OPTION_VIB) == 0 );
			m_Resume = false;
		}
		else
		{
			// A negative PlayTime is left alone, which keeps the counter stopped. Unscaled time
			// keeps it counting when the time scale is zero.
			if( GlobalParam.IsActive() && GlobalParam.I.s.PlayTime >= 0.0f)
			{
				GlobalParam.I.s.PlayTime += Time.unscaledDeltaTime;
			}
		}
	}

	public void		SetResume(bool flag)
	{
		m_Resume		= flag;
	}
	
	/// <summary>
	/// Unloads unused assets first and all asset bundles after that, then runs a full garbage
	/// collection. A frame is yielded between the steps.
	/// </summary>
	public IEnumerator UnloadResource()
    {
		yield return lorriMex.rResources.UnloadUnusedAssets();

		yield return null;

		AssetBundleSystemManager.UnloadAssetBundleAll();

		yield return null;

		System.GC.Collect();

		yield return null;
	}

	/// <summary>
	/// A zero or negative time keeps Update's vibration branch from running, so no UpdateVibration
	/// or StopVibration call follows from this call.
	/// </summary>
	public void SetVibration(float time_float)
    {
		m_VibrationStartTime	= Time.unscaledTime;
		m_VibrationTime			= time_float;
	}
}
