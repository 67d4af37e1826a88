/*
 * Drives one character's HP bar. SetActive stores a flag that gates SetParam and SetAlpha, then
 * plays the alpha-in or alpha-out animation. SetParam draws the HP gauge, with a second layer that
 * previews pending damage or healing. It also sets the AI icon and one number chosen by the
 * HpBarView setting. Awake hides the bar, so it stays hidden until SetActive(true) is called.
 */
using lorriMex;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Battle_HpBar : MonoBehaviour
{
	[SerializeField]	private	UIAnimation		m_UIAnimation;

	[SerializeField]	private	Image			m_ImageNumIcon;
	[SerializeField]	private	Image			m_ImageAIIcon;
	[SerializeField]	private	TextMeshProUGUI	m_TextNum;		// 表示する数値
	[SerializeField]	private	UIGauge			m_GuageHp;
	[SerializeField]	private	TextMeshProUGUI	m_TextActive;	// 行動済みのマーキング
	[SerializeField]	private	TextMeshProUGUI	m_TextGroup;
	[SerializeField]	private	TextMeshProUGUI	m_TextRange;

	private	eUIAnimation	m_StartAnimation = eUIAnimation.ALPHA_IN;
	private	eUIAnimation	m_EndAnimation = eUIAnimation.ALPHA_OUT;

	private	bool			m_Enable = false;

	private void Awake()
	{
		// Turns off time scaling for this UI animation.
		m_UIAnimation.SetTimeScaleEnable( false );

		// 非表示に
		SetDisable();
	}

	// 非表示に（これ呼ぶだけだと Animator 切れないので同時に SetActive(false) 呼んで）
	public void SetDisable()
	{
		m_UIAnimation.SetDisable();

		m_TextActive.enabled = false;
		m_TextGroup.enabled = false;
		m_TextRange.enabled = false;
	}


	public void SetParam( CharaInfo pChara, int max_hate )
	{
		// OFFなら抜ける
		if( m_Enable == false ){ return; }

		//--------.
		// Hp表示

		// 最大体力
		int max_hp = pChara.GetParam( eCharaParam.HP );

		// Hp 色
		if( pChara.s.UType == eUType.PLAYE ){ m_GuageHp.SetColor( 0, SetColorLabel.COLOR_GAUGE_BLUE	); }
		if( pChara.s.UType == eUType.ENEMY ){ m_GuageHp.SetColor( 0, SetColorLabel.COLOR_GAUGE_RED	); }

		// DamageTestHp picks the gauge mode: zero shows one layer, a negative value shows a damage
		// preview and a positive value shows a heal preview.
		if( pChara.DamageTestHp == 0 )
		{
			// 通常状態
			m_GuageHp.SetGauge( 0, pChara.s.HpNow, max_hp );
			m_GuageHp.SetActive( 1, false );
		}
		else if( pChara.DamageTestHp < 0 )
		{
			// ダメージを受けた状態
			m_GuageHp.SetGauge( 0, pChara.s.HpNow + pChara.DamageTestHp, max_hp );
			m_GuageHp.SetColor( 1, SetColorLabel.COLOR_GAUGE_YELLOW );
			m_GuageHp.SetGauge( 1, pChara.s.HpNow, max_hp );
		}
		else if( pChara.DamageTestHp > 0 )
		{
			// 回復を受けた状態
			m_GuageHp.SetGauge( 0, pChara.s.HpNow, max_hp );
			m_GuageHp.SetColor( 1, SetColorLabel.COLOR_GAUGE_GREEN );
			// Heal preview: layer 0 keeps the current HP and green layer 1 extends to HpNow plus
			// the heal, e.g. 50 + 20 = 70.
			m_GuageHp.SetGauge( 1, pChara.s.HpNow + pChara.DamageTestHp, max_hp );
		}

		//------.
		// AIIcon

		// 初期化
		m_ImageAIIcon.enabled = false;

		// AIIconは PLAYE か DebugEnable 時のみ
		if( pChara.s.UType == eUType.PLAYE || StaticParam.GetDebugEnable() == true )
		{
			// AI
			var pAI_DB = ExcelDBController.GetData(pChara.s.aiType);

			// アイコン表示
			WrappingImage.SetIcon( m_ImageAIIcon, pAI_DB.IconName, true );

			// NONEなら隠す
			if( pChara.s.aiType == AITypeLabel.NONE )
			{
				// The icon is still set for NONE, then made fully transparent rather than
				// disabled.
				RLib.SetAlpha( m_ImageAIIcon, 0.0f );
			}
		}

		//------.
		// 数値

		// 表示数字の指定
		if( GlobalParam.I.s.HpBarView == 0 )
		{
			// ヘイト
			WrappingImage.SetIcon( m_ImageNumIcon, BaseIconLabel.MAPICON_HATE, true );
			WrappingText.SetNum( m_TextNum, pChara.s.Hate, SetColorLabel.COLOR_TXT_WHITE, true );

			// 一番ヘイトが高い味方なら文字色を変えちゃう
			if( max_hate > 0 && max_hate == pChara.s.Hate )
			{
				WrappingText.SetColor( m_TextNum, SetColorLabel.COLOR_TXT_RED );
			}
		}
		else if( GlobalParam.I.s.HpBarView == 1 )
		{
			// HP
			WrappingImage.SetIcon( m_ImageNumIcon, BaseIconLabel.MAPICON_HP, true );
			WrappingText.SetNum( m_TextNum, pChara.s.HpNow, SetColorLabel.COLOR_TXT_WHITE, true );
		}
		else if( GlobalParam.I.s.HpBarView == 2 )
		{
			//行動番号
			WrappingImage.SetIcon( m_ImageNumIcon, BaseIconLabel.MAPICON_NO, true );

			// 行動後なら 0 を入れる
			int	no = 0;
			// Shows OrderID at the current FuncNum when it is non-zero, otherwise 0.
			if( pChara.s.OrderID[pChara.s.FuncNum] != 0 ){ no = pChara.s.OrderID[pChara.s.FuncNum]; }
			// When GetFuncActive is false for the last slot (FuncMax-1), OrderID[0] replaces
			// whatever the previous line chose.
			if( pChara.GetFuncActive(pChara.s.FuncMax-1) == false ){ no = pChara.s.OrderID[0]; }

			// 数値
			WrappingText.SetNum( m_TextNum, no, SetColorLabel.COLOR_TXT_WHITE, true );
		}
		else if( GlobalParam.I.s.HpBarView == 3 )
		{
			// 数字表示無し
			m_ImageNumIcon.enabled = false;
			m_TextNum.	enabled = false;
		}
	}

	//--------.

	public void SetActive( bool flag )
	{
		// Stored before the animation call, so SetParam and SetAlpha start or stop updating right
		// away.
		m_Enable = flag;

		if( flag == true ){ StartAnimation(); }
		if( flag != true ){ EndAnimation(); }
	}

	// 透明度の設定
	public void SetAlpha( float alpha )
	{
		// OFFなら抜ける
		if( m_Enable == false ){ return; }

		m_UIAnimation.SetAlpha( alpha );
	}

	// アニメーションのスタート
	public void StartAnimation()
	{
		// 現在のアニメーションが違える場合
		if( m_UIAnimation.GetAnimationType() != m_StartAnimation )
		{
			m_UIAnimation.StartAnimation( m_StartAnimation, 1.0f, 1.0f, 1.0f );
		}
	}

	// アニメーションのエンド
	public void EndAnimation()
	{
		// 開始アニメーション中の場合
		if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
		{
			m_UIAnimation.StartAnimation( m_EndAnimation, 1.0f, 1.0f, 1.0f );
		}
		else
		{
			SetDisable();
		}
	}
}
