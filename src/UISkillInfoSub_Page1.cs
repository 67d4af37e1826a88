/*
 * Fills the first page of the skill detail menu: type, element, reach, area, power and MP cost.
 * Each value is coloured by how it changes between the character's current level and a picked
 * level. A help text is built with the picked level's parameters filled in. Both levels become
 * indexes into the skill's per-level tables. Passive skills show only their type and disable page
 * switching. The help text is built in one reused language text buffer.
 */
using UnityEngine;
using TMPro;
using lorriMex;

// スキル詳細メニュー
// ページ1
public class UISkillInfoSub_Page1 : MonoBehaviour
{
	[SerializeField] private UISkillInfo_Child[] m_Child = new UISkillInfo_Child[(int)eSkillInfo1Label.MAX];
	[SerializeField] private CanvasGroup m_CanvasGroup = null;
	[SerializeField] private UIChangePage_Button m_ChangePageButton = null;
	[SerializeField] private TextMeshProUGUI m_TextHelp = null;
	/// <summary>
	/// This buffer is reused across calls. ParamReplace and the trap replacements write into it
	/// before it is shown.
	/// </summary>
	rLanguageText m_LanguageText = new rLanguageText();

	void Awake()
	{
		m_ChangePageButton.Initialize( 2 );
	}

	public void SetActive( bool flag)
	{
		m_CanvasGroup.alpha = flag ? 1 : 0;
	}

	public void SetParam(CharaInfo pCharaInfo , SkillLabel skill_label , int select_lv = -1)
	{
		SetActive( true );
		Skill pSkillDB = SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc(skill_label).GetDB();
		CharaSkillInfo pCharaSkillInfo = pCharaInfo.GetCharaSkillInfo( skill_label );
		int before_lv = 0;

		if ( pCharaSkillInfo != null )
		{
			before_lv = pCharaSkillInfo.GetLv();
		}

		// next_lv is the picked level minus one, or the current level when nothing is picked. With
		// no pick, every value compares equal and shows in base colour. Example: a pick of 3 gives
		// index 2.
		int next_lv = before_lv;
		if ( select_lv != -1 )
		{
			next_lv = select_lv - 1;
		}

		// Both indexes are clamped to 0 before they are used as table indexes.
		if ( before_lv < 0 ) before_lv = 0;
		if ( next_lv < 0 ) next_lv = 0;

		m_ChangePageButton.SetSelect( (int)eSkillInfo_PageLabel.PAGE_1 );
		m_ChangePageButton.SetEnable( pSkillDB.SkillType != SkillTypeLabel.PASSIVE );

		if ( pSkillDB.SkillType == SkillTypeLabel.PASSIVE )
		{
			m_Child[(int)eSkillInfo1Label.TYPE].SetParam(SystemTextLabel.TXT_INFO_LABEL_TYPE , ExcelDBController.GetData( pSkillDB.SkillType ).SkillTypeInfo );
			m_Child[(int)eSkillInfo1Label.ELEMENT].SetParam(SystemTextLabel.TXT_INFO_LABEL_ELEMENT , SystemTextLabel.TXT_COMMON_NONE_ONE );
			m_Child[(int)eSkillInfo1Label.RANGE].SetParam(SystemTextLabel.TXT_INFO_LABEL_RANGE , SystemTextLabel.TXT_COMMON_NONE_ONE );
			m_Child[(int)eSkillInfo1Label.AREA].SetParam(SystemTextLabel.TXT_INFO_LABEL_AREA , SystemTextLabel.TXT_COMMON_NONE_ONE );
			m_Child[(int)eSkillInfo1Label.POW].SetParam(SystemTextLabel.TXT_INFO_LABEL_POW , SystemTextLabel.TXT_COMMON_NONE_ONE );
			m_Child[(int)eSkillInfo1Label.USEMP].SetParam(SystemTextLabel.TXT_INFO_LABEL_USEMP , SystemTextLabel.TXT_COMMON_NONE_ONE );
		}
		else
		{
			m_Child[(int)eSkillInfo1Label.TYPE].SetParam(SystemTextLabel.TXT_INFO_LABEL_TYPE , ExcelDBController.GetData( pSkillDB.SkillType ).SkillTypeInfo );
			m_Child[(int)eSkillInfo1Label.ELEMENT].SetParam(SystemTextLabel.TXT_INFO_LABEL_ELEMENT , ExcelDBController.GetData( pSkillDB.ElementType ).ElementTypeInfo );

			// When the Japanese entry of the fixed reach text is not empty, that text replaces the
			// computed reach. Only the Japanese entry decides this.
			if ( !string.IsNullOrEmpty( pSkillDB.LenText.ja ) )
			{
				m_Child[(int)eSkillInfo1Label.RANGE].SetParam(SystemTextLabel.TXT_INFO_LABEL_RANGE , pSkillDB.LenText );
			}
			else
			{
				int before_len_min = pSkillDB.LenMin[before_lv];
				int next_len_min = pSkillDB.LenMin[next_lv];
				int before_len_max = pSkillDB.LenMax[before_lv];
				int next_len_max = pSkillDB.LenMax[next_lv];
				{
					// 範囲とLV
					SkillFuncBase pSkillFunc = SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc( skill_label );
					// SetLv changes the shared skill function, which is left at next_lv
					// afterwards. An override of 0 or more replaces the table value for that
					// level.
					pSkillFunc.SetLv( before_lv );
					if (pSkillFunc.GetOverride_LenMin() >= 0) before_len_min = pSkillFunc.GetOverride_LenMin();
					if (pSkillFunc.GetOverride_LenMax() >= 0) before_len_max = pSkillFunc.GetOverride_LenMax();

					pSkillFunc.SetLv( next_lv );
					if (pSkillFunc.GetOverride_LenMin() >= 0) next_len_min = pSkillFunc.GetOverride_LenMin();
					if (pSkillFunc.GetOverride_LenMax() >= 0) next_len_max = pSkillFunc.GetOverride_LenMax();
				}

				// The colour follows the change in the minimum, unless the maximum also changed;
				// then the maximum's colour wins.
				SetColorLabel set_color = this.GetUpDownColor( before_len_min , next_len_min);
				if ( GetUpDownColor( before_len_max , next_len_max) != SetColorLabel.COLOR_TXT_BASE)
				{
					set_color = GetUpDownColor( before_len_max , next_len_max);
				}
				m_Child[(int)eSkillInfo1Label.RANGE].SetParamLen(SystemTextLabel.TXT_INFO_LABEL_RANGE , pSkillDB.LenType , next_len_min , next_len_max , set_color );
			}

			if ( !string.IsNullOrEmpty( pSkillDB.RangeText.ja ) )
			{
				m_Child[(int)eSkillInfo1Label.AREA].SetParam(SystemTextLabel.TXT_INFO_LABEL_AREA , pSkillDB.RangeText );
			}
			else
			{
				int before_rng = pSkillDB.Range[before_lv];
				int next_rng = pSkillDB.Range[next_lv];
				m_Child[(int)eSkillInfo1Label.AREA].SetParamRng(SystemTextLabel.TXT_INFO_LABEL_AREA , pSkillDB.RangeType , next_rng , GetUpDownColor( before_rng , next_rng ) );
			}

			// Whether power is shown at all depends only on the value at the current level.
			if ( pSkillDB.Power[before_lv] <= 0 )
			{
				m_Child[(int)eSkillInfo1Label.POW].SetParam(SystemTextLabel.TXT_INFO_LABEL_POW , SystemTextLabel.TXT_COMMON_NONE_ONE);
			}
			else
			{
				int before_power = pSkillDB.Power[before_lv];
				int next_power = pSkillDB.Power[next_lv];
				m_Child[(int)eSkillInfo1Label.POW].SetParam(SystemTextLabel.TXT_INFO_LABEL_POW , SingletonMonoBehaviour<GlobalParam>.I.GetIntString(next_power) , GetUpDownColor( before_power , next_power));
			}

			// Ordinary skills show the MP cost the character reports at both levels. A special
			// skill passes its SpecialSkill value instead.
			if ( pSkillDB.SpecialSkill <= 0 )
			{
				int before_mp = pCharaInfo.GetUseMP( skill_label , before_lv );
				int next_mp = pCharaInfo.GetUseMP( skill_label , next_lv );
				m_Child[(int)eSkillInfo1Label.USEMP].SetParam(SystemTextLabel.TXT_INFO_LABEL_USEMP , SingletonMonoBehaviour<GlobalParam>.I.GetIntString(next_mp) , GetUpDownColor( before_mp , next_mp ) );
			}
			else
			{
				m_Child[(int)eSkillInfo1Label.USEMP].SetSpecialParam(SystemTextLabel.TXT_INFO_LABEL_USEMP , pSkillDB.SpecialSkill);
			}
		}

		// (3)TextHelp
		SkillInfoText pExcelTextDB = ExcelDBController.GetData( pSkillDB.SkillInfoTextLabel[next_lv] );
		// The help text and its four parameters all come from the next_lv entries, so the text
		// describes the picked level.
		SingletonMonoBehaviour<GameSystem>.I.ParamReplace( m_LanguageText , pExcelTextDB.text , pSkillDB.ParamA[next_lv] , pSkillDB.ParamB[next_lv] , pSkillDB.ParamC[next_lv] , pSkillDB.ParamD[next_lv]);
		// 特殊処理
		if ( pSkillDB.SkillLabel == SkillLabel.SKILL_107_YAEGER_POISONTRAP ) SingletonMonoBehaviour<GameSystem>.I.TrapReplace(m_LanguageText , m_LanguageText , pCharaInfo.s.TrapUse_Poison);
		// Each trap skill also gets the character's matching trap use count written into the
		// buffer in place, as the poison trap line does.
		if ( pSkillDB.SkillLabel == SkillLabel.SKILL_108_YAEGER_TIGERTRAP ) SingletonMonoBehaviour<GameSystem>.I.TrapReplace(m_LanguageText , m_LanguageText , pCharaInfo.s.TrapUse_Tiger);
		if ( pSkillDB.SkillLabel == SkillLabel.SKILL_109_YAEGER_MINETRAP ) SingletonMonoBehaviour<GameSystem>.I.TrapReplace(m_LanguageText , m_LanguageText , pCharaInfo.s.TrapUse_Mine);

		WrappingText.SetLanguageText( m_TextHelp , m_LanguageText , true );
	}

	// 数字の大小を比較して色を返す。
	public SetColorLabel GetUpDownColor( int param1 , int param2)
	{
		// Compares param2 to param1: a rise gives red, a fall gives blue, and no change gives
		// base. Example: 3 to 5 is red and 5 to 3 is blue.
		if ( param2 > param1 )
		{
			return SetColorLabel.COLOR_TXT_RED;
		}

		if ( param2 < param1 )
		{
			return SetColorLabel.COLOR_TXT_BLUE;
		}

		return SetColorLabel.COLOR_TXT_BASE;
	}
}
