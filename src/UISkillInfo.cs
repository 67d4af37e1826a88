/*
 * Drives an animated panel showing a skill's name, the character's skill level against the skill's
 * maximum, and the training cost. When a level is being picked, it also shows that level with
 * arrows. SetParam starts the slide-in every time it fills the panel. A select_lv of -1 means no
 * level is being picked.
 */
using UnityEngine;
using lorriMex;
using TMPro;

public class UISkillInfo : MonoBehaviour
{
	[SerializeField] private UIAnimation m_UIAnimation = null;
	[SerializeField] private TextMeshProUGUI m_TextName = null;

	[Header("▼ SlvGroup")]
	[SerializeField] private TextMeshProUGUI m_TextSlvLabel = null;
	[SerializeField] private TextMeshProUGUI m_TextSlvNow = null;
	[SerializeField] private TextMeshProUGUI m_TextSlvMax = null;

	[Header("▼ TrainingGroup")]
	[SerializeField] private TextMeshProUGUI m_TextTraningLabel = null;
	[SerializeField] private TextMeshProUGUI m_TextTraningNum = null;

	[Header("▼ CountGroup")]
	[SerializeField] private CanvasGroup m_CanvasCount = null;
	[SerializeField] private TextMeshProUGUI m_TextCountNum = null;
	[SerializeField] private UnityEngine.UI.Image m_ImageL = null;
	[SerializeField] private UnityEngine.UI.Image m_ImageR = null;

	eUIAnimation m_StartAnimation = eUIAnimation.MOVE_RIGHT_IN;
	eUIAnimation m_EndAnimation = eUIAnimation.MOVE_RIGHT_OUT;

	void Awake()
	{
		m_UIAnimation.SetTimeScaleEnable(false);
	}

	public void SetDisable()
	{
		m_UIAnimation.SetDisable();
	}

	public void StartAnimation()
	{
		// Both methods check the current animation first. A repeated StartAnimation does not
		// restart the slide-in, and EndAnimation plays the slide-out only while the slide-in is
		// the current animation.
		if ( m_UIAnimation.GetAnimationType() != m_StartAnimation)
		{
			m_UIAnimation.StartAnimation(m_StartAnimation , 1.0f , 1.0f , 1.0f);
		}
	}

	public void EndAnimation()
	{
		if ( m_UIAnimation.GetAnimationType() == m_StartAnimation )
		{
			m_UIAnimation.StartAnimation(m_EndAnimation , 1.0f , 1.0f , 1.0f);
		}
	}

	public void SetParam( CharaInfo pCharaInfo , SkillLabel skill_label , int select_lv = -1)
	{
		StartAnimation();

		// (1)名前
		Skill pSkillDB = SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc( skill_label ).GetDB();
		// A special skill (SpecialSkill above 0) shows grey lock text in place of its name until
		// beast power is open.
		if ( pSkillDB.SpecialSkill <= 0 || SingletonMonoBehaviour<GlobalParam>.I.GetBeastPowerOpen() )
		{
			WrappingText.SetLanguageText( m_TextName , SingletonMonoBehaviour<GlobalParam>.I.GetSkillName( skill_label ) , SetColorLabel.COLOR_TXT_WHITE , true);
		}
		else
		if ( !SingletonMonoBehaviour<GlobalParam>.I.GetBeastPowerOpen() )
		{
			WrappingText.SetLanguageText( m_TextName , SystemTextLabel.TXT_CHILD_NAME_OPERATION_LOCK , SetColorLabel.COLOR_TXT_GRAY , true);
		}

		// (2)スキルLV
		WrappingText.SetLanguageText( m_TextSlvLabel , SystemTextLabel.TXT_INFO_LABEL_SKILLLV , true);

		CharaSkillInfo pCharaSkillInfo = pCharaInfo.GetCharaSkillInfo( skill_label );

		// The current level is shown in base colour when nothing is picked, when the pick equals
		// the current level, or when the skill is unlearned and the pick is 0 or below. Any other
		// pick is shown in red.
		if ( select_lv == -1 || ( pCharaSkillInfo != null && select_lv == pCharaSkillInfo.Lv4 ) || ( pCharaSkillInfo == null && select_lv <= 0 ) )
		{
			int skill_lv = 0;

			if ( pCharaSkillInfo != null )
			{
				skill_lv = pCharaSkillInfo.Lv4;
			}

			WrappingText.SetNum( m_TextSlvNow , skill_lv , SetColorLabel.COLOR_TXT_BASE , true);
		}
		else
		{
			WrappingText.SetNum( m_TextSlvNow , select_lv , SetColorLabel.COLOR_TXT_RED , true);
		}

		WrappingText.SetNum( m_TextSlvMax , pSkillDB.Master , true);

		// (3)修行料
		WrappingText.SetLanguageText( m_TextTraningLabel , SystemTextLabel.TXT_INFO_LABEL_TRAINING , true);

		int training = pCharaInfo.GetSkillUpgradeCost( skill_label , select_lv );

		if ( training > 0 )
		{
			// N0 formats the cost with group separators and no decimals, then adds the money
			// suffix. The cost turns red only while a level is picked and only when it exceeds the
			// money held.
			WrappingText.SetTextEx( m_TextTraningNum , training.ToString("N0") + DF.LIST_MONEY_G , true);
			WrappingText.SetColor( m_TextTraningNum , SetColorLabel.COLOR_TXT_BASE);

			if ( select_lv != -1 )
			{
				if ( training > SingletonMonoBehaviour<GlobalParam>.I.s.Mony )
				{
					WrappingText.SetColor( m_TextTraningNum , SetColorLabel.COLOR_TXT_RED);
				}
			}
		}
		else
		{
			WrappingText.SetLanguageText( m_TextTraningNum , SystemTextLabel.TXT_COMMON_NONE_ONE , SetColorLabel.COLOR_TXT_GRAY , true);
		}

		m_CanvasCount.alpha = ( select_lv == -1 ) ? 0 : 1;

		if ( select_lv != -1 )
		{
			WrappingText.SetNum( m_TextCountNum , select_lv , true);
		}

		m_ImageL.enabled = false;
		m_ImageR.enabled = false;

		if ( select_lv != -1 )
		{
			int before_lv = 1;

			if ( pCharaSkillInfo != null )
			{
				before_lv = pCharaSkillInfo.Lv4;
			}

			// The left arrow shows when the pick is above the current level, which counts as 1 for
			// an unlearned skill. The right arrow shows while the pick is below the skill's
			// maximum. Example: with level 2 and maximum 5, a pick of 3 shows both arrows and a
			// pick of 5 shows only the left one.
			m_ImageL.enabled = (select_lv > before_lv) ? true : false;
			m_ImageR.enabled = (select_lv < pSkillDB.Master) ? true : false;
		}
	}
}
