/*
 * Holds the two pages of the skill detail menu under one slide animation, and chooses which page
 * to show and fill. Calling SetParam with SkillLabel.NONE slides the menu out instead. Passive
 * skills always get page 0. A page other than 0 or 1 hides both pages and fills neither.
 */
using UnityEngine;
using lorriMex;
using TMPro;

// スキル詳細メニュー
public class UISkillInfoSub : MonoBehaviour
{
	[SerializeField] private UIAnimation m_UIAnimation = null;
	[SerializeField] private UISkillInfoSub_Page1 m_Page1 = null;
	[SerializeField] private UISkillInfoSub_Page2 m_Page2 = null;

	eUIAnimation m_StartAnimation = eUIAnimation.MOVE_RIGHT_IN;
	eUIAnimation m_EndAnimation = eUIAnimation.MOVE_RIGHT_OUT;

	void Awake()
	{
		m_UIAnimation.SetTimeScaleEnable( false );
	}

	public void SetDisable()
	{
		m_UIAnimation.SetDisable();
		m_Page1.SetActive(false);
		m_Page2.SetActive(false);
	}

	/// <summary>
	/// This only stores the pair, which is used by the next StartAnimation or EndAnimation call.
	/// </summary>
	public void SetAnimationType( eUIAnimation start , eUIAnimation end )
	{
		m_StartAnimation = start;
		m_EndAnimation = end;
	}

	public void StartAnimation()
	{
		if ( m_UIAnimation.GetAnimationType() != m_StartAnimation )
		{
			m_UIAnimation.StartAnimation( m_StartAnimation , 1.0f , 1.0f , 1.0f);
		}
	}

	public void EndAnimation( )
	{
		if ( m_UIAnimation.GetAnimationType() == m_StartAnimation )
		{
			m_UIAnimation.StartAnimation( m_EndAnimation , 1.0f , 1.0f , 1.0f);
		}
	}

	public void SetParam( CharaInfo pCharaInfo , SkillLabel skill_label , int page = 0 , int select_lv = -1 )
	{
		if ( skill_label == SkillLabel.NONE )
		{
			EndAnimation();
			return;
		}

		// Passive skills are limited to page 0, which matches Page1 disabling its page button for
		// them.
		if ( SingletonMonoBehaviour<GlobalParam>.I.GetSkillFunc( skill_label ).GetDB().SkillType == SkillTypeLabel.PASSIVE )
		{
			page = 0;
		}

		m_Page1.SetActive( page == 0 ? true : false );
		m_Page2.SetActive( page == 1 ? true : false );

		if ( page == 0 )
		{
			m_Page1.SetParam( pCharaInfo , skill_label , select_lv );
		}

		if ( page == 1 )
		{
			m_Page2.SetParam( pCharaInfo , skill_label , select_lv );
		}
	}
}
