/*
 * Shows a row of button prompts, each pairing up to two key icons with a label, laid out leftward
 * from a fixed right-hand offset. InitInfo resets the row and must run before the AddInfo calls
 * that fill it. Every AddInfo overload funnels into the last one, which resolves per-platform
 * sprites, fills the next UIKeyAnnounce_Button and records the entry. StartAnimation then hides
 * the unused buttons and slides the panel in. UpdateInfo replays the recorded entries to rebuild
 * the row while it is shown, and LateUpdate re-lays out every button each frame from their current
 * widths.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/**
 *	@brief	UI・キーアナウンス
 */
public class
UIKeyAnnounce : lorriMex.SingletonMonoBehaviour< UIKeyAnnounce >
{
	[SerializeField] private lorriMex.UIAnimation						m_UIAnimation;
	[SerializeField] private TextMeshProUGUI						m_MessageText;
	[SerializeField] private Image									m_BGImage;
	[SerializeField] private UIKeyAnnounce_Button[]                 m_KeyButton;
	/// <summary>
	/// Horizontal gap left between neighbouring buttons, subtracted after each button's width.
	/// </summary>
	[SerializeField] private float									m_NextAnnounceSpace = 10.0f;
	private Sprite[]												m_SpriteList;
	/// <summary>
	/// Per-platform sprite tables indexed by (int)KeyIconLabel, 48 entries each, filled once by
	/// InitInfo; slots whose lookup returned null stay null.
	/// </summary>
	private Sprite[]												m_SpriteList_Xbox;
	private Sprite[]												m_SpriteList_Keyboard;
	private Sprite[]                                                m_SpriteList_PS4;
	private Sprite[]                                                m_SpriteList_PS5;
	/// <summary>
	/// Tint for entries added with text_enable true; m_GrayColor below marks the ones added with
	/// false.
	/// </summary>
	private Color													m_BaseColor = Color.white;
	private Color													m_GrayColor = Color.gray;
	/// <summary>
	/// Parallel lists holding the first icon, second icon, text and enabled flag of each recorded
	/// entry at the same index; UpdateInfo replays them by index, so all four must stay the same
	/// length.
	/// </summary>
	private List< KeyIconLabel >									m_SettingIcon1List = new List< KeyIconLabel >( 32 );
	private List< KeyIconLabel >									m_SettingIcon2List = new List< KeyIconLabel >( 32 );
	private List< lorriMex.rLanguageText >								m_SettingTextList = new List< lorriMex.rLanguageText >( 32 );
	private List< bool >											m_SettingEnableList = new List< bool >( 32 );

	private bool													m_Load;
	/// <summary>
	/// Index of the next free button slot, which equals the number of entries added since the last
	/// InitInfo.
	/// </summary>
	private int														m_SelectPos;
	/// <summary>
	/// Running x position of the next button's anchor; it only decreases, so the row grows
	/// leftward.
	/// </summary>
	private float													m_ViewPos;

	private lorriMex.eUIAnimation										m_StartAnimation = lorriMex.eUIAnimation.MOVE_DOWN_IN;
	private lorriMex.eUIAnimation										m_EndAnimation = lorriMex.eUIAnimation.MOVE_DOWN_OUT;

	/**
	 *	@brief　初回に呼ばれる関数
	 */
	public void InitInfo( bool use_bg = true, bool update_flag = false )
	{
		// Sprite tables are built only on the first call; later calls reuse them.
		if ( m_Load == false ) {
			m_SpriteList = new Sprite[ 48 ];
			for ( int i = 0; i < 48; i++ ) {
				Sprite get_sprite = GameSystem.I.GetKeyIconSprite( ( KeyIconLabel )i );
				if ( get_sprite == null ) { continue; }
				m_SpriteList[ i ] = get_sprite;
			}

			m_SpriteList_Xbox = new Sprite[ 48 ];
			for ( int i = 0; i < 48; i++ ) {
				Sprite get_sprite = GameSystem.I.GetKeyIconSprite_Xbox( ( KeyIconLabel )i );
				if ( get_sprite == null ) { continue; }
				m_SpriteList_Xbox[ i ] = get_sprite;
			}

			m_SpriteList_Keyboard = new Sprite[ 48 ];
			for ( int i = 0; i < 48; i++ ) {
				Sprite get_sprite = GameSystem.I.GetKeyIconSprite_Keyboard( ( KeyIconLabel )i );
				if ( get_sprite == null ) { continue; }
				m_SpriteList_Keyboard[ i ] = get_sprite;
			}

			m_SpriteList_PS4 = new Sprite[ 48 ];
			for ( int i = 0; i < 48; i++ ) {
				Sprite get_sprite = GameSystem.I.GetKeyIconSprite_PS4( ( KeyIconLabel )i );
				if ( get_sprite == null ) { continue; }
				m_SpriteList_PS4[ i ] = get_sprite;
			}

			m_SpriteList_PS5 = new Sprite[ 48 ];
			for ( int i = 0; i < 48; i++ ) {
				Sprite get_sprite = GameSystem.I.GetKeyIconSprite_PS5( ( KeyIconLabel )i );
				if ( get_sprite == null ) { continue; }
				m_SpriteList_PS5[ i ] = get_sprite;
			}

			m_Load = true;
		}

		m_BGImage.enabled = use_bg;

		// -24 is the same starting offset AdjustmentLayout uses, so both place the first button
		// identically.
		m_ViewPos = -24.0f;
		m_SelectPos = 0;

		// With update_flag true the message text and recorded entries survive, which UpdateInfo
		// needs in order to replay them.
		if ( !update_flag ) {
			WrappingText.ResetLanguageText( m_MessageText, "" );
			m_SettingIcon1List.Clear();
			m_SettingIcon2List.Clear();
			m_SettingTextList.Clear();
			m_SettingEnableList.Clear();
		}
	}

	/**
	 *	@brief	キーアイコン、説明文を入れる
	 */
	public void AddInfo( eKeyConfig key_config, string message, bool text_enable = true )
	{
		// Single-key overloads pass NONE as the second key, which later yields null sprites and a
		// disabled second image.
		AddInfo( key_config, eKeyConfig.NONE, message, text_enable );
	}
	public void AddInfo( eKeyConfig key_config1, eKeyConfig key_config2, string message, bool text_enable= true )
	{
		lorriMex.rLanguageText language = new lorriMex.rLanguageText( message );
		// eKeyConfig values are turned into icons through DF.GetKeyIcon before reaching the final
		// overload.
		AddInfo(  DF.GetKeyIcon( key_config1 ), DF.GetKeyIcon( key_config2 ), language, text_enable );
	}
	public void AddInfo( KeyIconLabel icon, string message, bool text_enable= true )
	{
		lorriMex.rLanguageText language = new lorriMex.rLanguageText( message );
		AddInfo( icon, language, text_enable );
	}
	public void AddInfo( eKeyConfig key_config, KeyTextLabel message, bool text_enable= true )
	{
		AddInfo( key_config, eKeyConfig.NONE, message, text_enable );
	}

	public void AddInfo( KeyIconLabel icon, KeyTextLabel message, bool text_enable = true )
	{
		AddInfo( icon, KeyIconLabel.NONE, message, text_enable );
	}

	public void AddInfo( eKeyConfig key_config1, eKeyConfig key_config2, KeyTextLabel message, bool text_enable= true )
	{
		AddInfo( DF.GetKeyIcon( key_config1 ), DF.GetKeyIcon( key_config2 ), message, text_enable );
	}
	public void AddInfo( KeyIconLabel icon1, eKeyConfig key_config2, KeyTextLabel message, bool text_enable= true )
	{
		AddInfo( icon1, DF.GetKeyIcon( key_config2 ), message, text_enable );
	}
	public void AddInfo( eKeyConfig key_config1, KeyIconLabel icon2, KeyTextLabel message, bool text_enable= true )
	{
		AddInfo( DF.GetKeyIcon( key_config1 ), icon2, message, text_enable );
	}
	public void AddInfo( KeyIconLabel icon1, KeyIconLabel icon2, KeyTextLabel message, bool text_enable= true )
	{
		// KeyTextLabel messages are looked up in ExcelDBController and re-enter through the string
		// overload, which wraps the text in a new rLanguageText.
		AddInfo( icon1, icon2, ExcelDBController.GetData( message ).text, text_enable );
	}


	public void AddInfo( KeyIconLabel icon, lorriMex.rLanguageText message, bool text_enable = true, bool save_setting = true )
	{
		AddInfo( icon, KeyIconLabel.NONE, message, text_enable, save_setting );
	}
	/// <summary>
	/// All overloads end here. Each icon must be NONE or below 48 to index the sprite tables, and
	/// the entries added since InitInfo must not exceed m_KeyButton.Length, since each call takes
	/// the next slot.
	/// </summary>
	public void AddInfo( KeyIconLabel icon1, KeyIconLabel icon2, lorriMex.rLanguageText message, bool text_enable, bool save_setting = true )
	{
		//	状態保存
		if ( save_setting ) {
			// UpdateInfo passes save_setting false when replaying recorded entries, so they are
			// not recorded a second time.
			lorriMex.RLib.AddEx( m_SettingIcon1List, icon1 );
			lorriMex.RLib.AddEx( m_SettingIcon2List, icon2 );
			lorriMex.RLib.AddEx( m_SettingTextList, message );
			lorriMex.RLib.AddEx( m_SettingEnableList, text_enable );
		}


		KeyIconLabel set_icon1 = icon1;
		KeyIconLabel set_icon2 = icon2;


		// A NONE icon gets null sprites for every platform; the button then disables that image
		// because its Xbox sprite is null.
		Sprite set_xbox1 = null, set_xbox2 = null;
		if ( set_icon1 != KeyIconLabel.NONE ) {
			set_xbox1 = m_SpriteList_Xbox[ ( int )set_icon1 ];
		}
		if ( set_icon2 != KeyIconLabel.NONE ) {
			set_xbox2 = m_SpriteList_Xbox[ ( int )set_icon2 ];
		}

		Sprite set_key1 = null, set_key2 = null;
		if ( set_icon1 != KeyIconLabel.NONE ) {
			set_key1 = m_SpriteList_Keyboard[ ( int )set_icon1 ];
		}
		if ( set_icon2 != KeyIconLabel.NONE ) {
			set_key2 = m_SpriteList_Keyboard[ ( int )set_icon2 ];
		}

		Sprite set_ps41 = null, set_ps42 = null;
		if ( set_icon1 != KeyIconLabel.NONE ) {
			set_ps41 = m_SpriteList_PS4[ ( int )set_icon1 ];
		}
		if ( set_icon2 != KeyIconLabel.NONE ) {
			set_ps42 = m_SpriteList_PS4[ ( int )set_icon2 ];
		}

		Sprite set_ps51 = null, set_ps52 = null;
		if ( set_icon1 != KeyIconLabel.NONE ) {
			set_ps51 = m_SpriteList_PS5[ ( int )set_icon1 ];
		}
		if ( set_icon2 != KeyIconLabel.NONE ) {
			set_ps52 = m_SpriteList_PS5[ ( int )set_icon2 ];
		}



		// Un-hide first: StartAnimation and OnSelfAwake hide slots, and SetInfo re-enables the
		// images by sprite but never the text.
		m_KeyButton[ m_SelectPos ].Hide( false );

		m_KeyButton[ m_SelectPos ].SetInfo( set_xbox1, set_key1, set_ps41, set_ps51, set_xbox2, set_key2, set_ps42, set_ps52, message, ( text_enable ) ? ( m_BaseColor ) : ( m_GrayColor ) );
		// Width is measured after SetInfo so it reflects the new icons and text. Example: starting
		// at -24 with widths 100 then 50 and a gap of 10, the buttons land at -124 and -184, and
		// m_ViewPos ends at -194.
		float draw_size = m_KeyButton[ m_SelectPos ].GetDrawSize();
		m_ViewPos -= draw_size;
		m_KeyButton[ m_SelectPos ].SetPositionX( m_ViewPos );

		//	隙間を用意する
		m_ViewPos -= m_NextAnnounceSpace;

		m_SelectPos ++;
	}

	/**
	 *	@brief	テキスト
	 */
	public void SetMessage( SystemTextLabel message )
	{
		// Both overloads replace the single message line, which InitInfo clears unless it is
		// updating.
		WrappingText.SetLanguageText( m_MessageText, message, true );
	}
	public void SetMessage( string text )
	{
		WrappingText.SetTextEx( m_MessageText, text, true );
	}

	/**
	 *	@brief　UIが見えてくるアニメーション開始
	 */
	public void StartAnimation()
	{
		//	使われていないアナウンスは用意自体をしない
		for ( var i = m_SelectPos; i < m_KeyButton.Length; i++ ) {
			// Slots at or beyond m_SelectPos were not filled since InitInfo and would otherwise
			// keep showing earlier content.
			m_KeyButton[ i ].Hide( true );
		}

		// With no entries the panel is not animated in; an animation already of the start type is
		// not restarted.
		if ( m_SelectPos > 0 ) {
			if ( m_UIAnimation.GetAnimationType() != m_StartAnimation ) {
				m_UIAnimation.StartAnimation( m_StartAnimation );
			}
		}
	}
	public bool IsAnimation()
	{
		return ( m_UIAnimation.IsAnimation() );
	}

	/**
	 *	@brief	アナウンスの情報を更新する
	 */
	public void UpdateInfo()
	{
		// The rebuild happens only while the panel is in its start animation state, and the
		// background flag is carried over from the current image state.
		if ( m_UIAnimation.GetAnimationType() == m_StartAnimation ) {
			InitInfo( this.m_BGImage.enabled, true );
			for ( var i = 0; i < m_SettingTextList.Count; i ++ ) {
				// Replayed with save_setting false; appending to the lists here would grow Count
				// inside this very loop.
				AddInfo( m_SettingIcon1List[ i ], m_SettingIcon2List[ i ], m_SettingTextList[ i ], m_SettingEnableList[ i ], false );
			}

			// Re-hides unused slots; the animation itself is not restarted because its type
			// already matches.
			StartAnimation();
		}
	}

	/**
	 *	@brief	UIが見えなくなるアニメーション開始
	 */
	public void EndAnimation()
	{
		// Only a panel in the start animation state is animated out, so repeated calls after the
		// first do nothing.
		if ( m_UIAnimation.GetAnimationType() == m_StartAnimation ) {
			m_UIAnimation.StartAnimation( m_EndAnimation );
		}
	}

	override protected void OnSelfAwake()
	{
		// Every slot starts hidden and the panel disabled until StartAnimation; time scaling is
		// switched off for this animation.
		for ( var i = 0; i < m_KeyButton.Length; i++ ) {
			m_KeyButton[ i ].Hide( true );
		}

		m_UIAnimation.SetTimeScaleEnable( false );
		m_UIAnimation.SetDisable();

	}


	private void LateUpdate()
	{
		// Runs after the frame's Update calls so positions follow widths that change after AddInfo
		// measured them, such as text whose preferredWidth is recalculated.
		AdjustmentLayout();
	}


	/**
	 *	@brief	UIレイアウト調整
	 */
	private void AdjustmentLayout()
	{
		float view_pos = -24.0f;
		// Hidden slots measure 0 wide but still add m_NextAnnounceSpace; they come after the used
		// slots, so the visible ones are not shifted.
		for ( var i = 0; i < m_KeyButton.Length; i ++ ) {
			float draw_size = m_KeyButton[ i ].GetDrawSize();
			view_pos -= draw_size;
			m_KeyButton[ i ].SetPositionX( view_pos );

			//	隙間を用意する
			view_pos -= m_NextAnnounceSpace;
		}
	}
}
