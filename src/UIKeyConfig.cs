/*
 * Runs a key configuration screen: a scrolling list whose first row is a back entry and whose
 * other rows are eKeyConfig actions. Initialize copies the caller's settings into the working
 * array m_SetParam, builds the row list and starts the show animations; the caller then calls
 * UpdateFunc each frame. A button pressed on a row reassigns that action in m_SetParam, swapping
 * with any action already on that button, and Start resets every entry. Changes reach StaticParam
 * and a save only when the back row is confirmed, while OnListUpdate draws each row by comparing
 * the working value with the stored one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*------------------------------------------------------------------*/
/**
 *	ゲーム・キーコンフィグ
 */
public class
UIKeyConfig : MonoBehaviour
{
	[SerializeField] private lorriMex.UIAnimation						m_UIAnimation;
	[SerializeField] private Image									m_ImageBG;
	[SerializeField] private UISceneName_Short						m_UISceneName;
	[SerializeField] private UIScrollOptionList						m_UIScrollList;


	/// <summary>
	/// Row index to action; index 0 is NONE because the loop starts there and never skips it, and
	/// UpdateFunc treats that row as back.
	/// </summary>
	private List< eKeyConfig >										m_ParamIndex = new List< eKeyConfig >( 32 );
	private SystemTextLabel											m_SceneNameLabel;
	private lorriMex.eUIAnimation										m_StartAnimation = lorriMex.eUIAnimation.ALPHA_IN;
	private lorriMex.eUIAnimation										m_EndAnimation = lorriMex.eUIAnimation.ALPHA_OUT;
	/// <summary>
	/// Working copy indexed by (int)eKeyConfig: the caller's values, rPad values written by
	/// SetKeyConfig, or -1 after a reset, kept pending until the back row is confirmed.
	/// </summary>
	private int[]													m_SetParam;


	private void Awake()
	{
		m_UIAnimation.SetTimeScaleEnable( false );
	}

	/**
	 *	@brief	強制表示終了
	 */
	public void SetDisable()
	{
		m_UIAnimation.SetDisable();
		m_UISceneName.SetDisable();
		m_UIScrollList.SetDisable();
		m_ImageBG.enabled = false;
	}
	
	/** 
	 *	@brief	UIが見えてくるアニメーション開始
	 */
	public void StartAnimation()
	{
		if ( m_UIAnimation.GetAnimationType() != m_StartAnimation ) {
			m_UIAnimation.StartAnimation( m_StartAnimation );
		}
	}
	
	/**
	 *	@brief	UIが見えなくなるアニメーション開始
	 */
	public void EndAnimation()
	{
		if ( m_UIAnimation.GetAnimationType() == m_StartAnimation ) {
			m_UIAnimation.StartAnimation( m_EndAnimation );
			// SetDisable is registered as the animation's callback; it also disables the scene
			// name, list and background.
			m_UIAnimation.SetCallback( SetDisable );
			m_UISceneName.EndAnimation();
		}
	}

	/**
	 *	@brief	UIアニメーション中か？
	 */
	public bool IsAnimation()
	{
		return ( m_UIAnimation.IsAnimation() );
	}


	/*------------------------------------------------------------------*/
	/**
	 *	@brief	初期化
	 */
	public void Initialize( int[] set_param, bool use_bg = true )
	{
		m_ParamIndex.Clear();

		rPad_AB_ASSIGN ab_assign = Platform_GamePad.GetABAssign();
		// When the A/B assignment is HIDE, the A and B rows are left out entirely; under NG they
		// stay but OnListUpdate marks them not swappable.
		for ( eKeyConfig key_config = eKeyConfig.NONE; key_config < eKeyConfig.MAX; key_config++ ) {
			//	ABアサインが強制的に表示なしの場合
			if ( ab_assign == rPad_AB_ASSIGN.HIDE && ( key_config == eKeyConfig.A || key_config == eKeyConfig.B ) ) {
				continue;
			}

			lorriMex.RLib.AddEx( m_ParamIndex, key_config );
		}

		// set_param must hold at least MAX entries; it is copied so edits stay pending until the
		// back row is confirmed.
		m_SetParam = new int[ ( int )eKeyConfig.MAX ];
		for ( var i = 0; i < m_SetParam.Length; i++ ) {
			m_SetParam[ i ] = set_param[ i ];
		}


		m_SceneNameLabel = SystemTextLabel.TXT_SCENE_KEYCONFIG;


		m_ImageBG.enabled = use_bg;


		// The row count is fixed here, and the list calls OnListUpdate for each row it draws.
		m_UIScrollList.Setup( m_ParamIndex.Count, OnListUpdate, true );
		m_UIScrollList.SetAnimation( lorriMex.eUIAnimation.ALPHA_IN, lorriMex.eUIAnimation.ALPHA_OUT );

		m_UISceneName.Initialize( m_SceneNameLabel );


		//	自動アニメーション
		m_UIScrollList.StartAnimation( false );
		m_UISceneName.StartAnimation();

		m_UIScrollList.SetSelectPos( 0 );
		m_UIScrollList.SetScrollPosition( 0.0f );
	}


	/*------------------------------------------------------------------*/
	/**
	 *	@brief	リストアイテム更新処理
	 */
	private void OnListUpdate( int _index, int _selectPos, Component _item )
	{
		UIScrollOptionList_Child item = _item as UIScrollOptionList_Child;
		bool is_selecting = ( _selectPos == _index );

		eKeyConfig config = m_ParamIndex[ _index ];


		int save_value = m_SetParam[ ( int )config ];
		int now_value = StaticParam.GetKeyConfig( config );
		// A row is flagged changed when the pending and stored values give different icons, not
		// merely different numbers.
		bool is_change = ( DF.GetKeyIcon( config, save_value ) != DF.GetKeyIcon( config, now_value ) );
		bool swap_enable = true;

		//	選択不可
		if ( Platform_GamePad.GetABAssign() == rPad_AB_ASSIGN.NG ) {
			if ( config == eKeyConfig.A ) swap_enable = false;
			if ( config == eKeyConfig.B ) swap_enable = false;
		}

		item.OnListUpdate( config, is_selecting, save_value, is_change, swap_enable );
	}


	/*------------------------------------------------------------------*/
	/**
	 *	@brief	操作説明
	 */
	public void SetKeyAnnounce()
	{
		// Appends a P-key prompt to the shared panel's current entries and replaces its message;
		// it calls neither InitInfo nor StartAnimation itself.
		lorriMex.SingletonMonoBehaviour< UIKeyAnnounce >.I.AddInfo( KeyIconLabel.P, KeyTextLabel.KEY_RESTORE_DEFAULTS );
		lorriMex.SingletonMonoBehaviour< UIKeyAnnounce >.I.SetMessage( SystemTextLabel.TXT_ANNOUNCE_KEYCONFIG2 );
	}


	/*------------------------------------------------------------------*/
	/**
	 *	@brief	更新
	 */
	public void UpdateFunc( System.Action OnKeyAnnounceUpdate, System.Action OnEnd )
	{
		if ( !m_UIScrollList.GetUpdateEnable() ) {
			return;
		}
	

		//	項目操作
		if ( GameSystem.I.GetPad_Press( rPad.U ) || GameSystem.I.GetPad_Press( rPad.D ) ) {
			// While Up or Down is held, moves happen on Repeat ticks, and the frame returns early
			// so no other input is handled.
			int next_pos = 0;
			if ( GameSystem.I.GetPad_Repeat( rPad.U ) ) next_pos = -1;
			if ( GameSystem.I.GetPad_Repeat( rPad.D ) ) next_pos = 1;

			if ( next_pos != 0 ) {
				if ( m_UIScrollList.AddSelectPos( next_pos ) ) {
					//	SE
					lorriMex.SingletonMonoBehaviour< lorriMex.SoundManager >.I.PlaySE( DF.SE_UI_CSL );

					// The callback runs only when the selection actually moved.
					if ( OnKeyAnnounceUpdate != null ) OnKeyAnnounceUpdate();
				}
			}

			return;
		}

		//	規定のキー
		if ( GameSystem.I.GetPad_Trigger( rPad.Start ) ) {
			//	SE
			lorriMex.SingletonMonoBehaviour< lorriMex.SoundManager >.I.PlaySE( DF.SE_OK );

			// Start marks every pending entry -1; the stored settings are untouched until the back
			// row is confirmed.
			for ( var i = 0; i < ( int )eKeyConfig.MAX; i ++ ) {
				m_SetParam[ i ] = -1;
			}
			m_UIScrollList.Redraw();

			return;
		}
		
		int index = m_UIScrollList.GetSelectPosition();
		// Row 0 is the back row. It is confirmed with whatever pad the pending A mapping resolves
		// to, so a just-remapped confirm button takes effect at once.
		if ( index == 0 ) {

			//	戻る
			if ( GameSystem.I.GetPad_Trigger( DF.GetKeyPad( eKeyConfig.A, m_SetParam[ ( int )eKeyConfig.A ] ) ) ) {
				//	SE
				lorriMex.SingletonMonoBehaviour< lorriMex.SoundManager >.I.PlaySE( DF.SE_OK );
			
				bool is_save = false;
				// Only entries that differ from StaticParam are written, and a save starts only if
				// at least one did.
				for ( var i = 0; i < m_SetParam.Length; i ++ ) {
					if ( StaticParam.GetKeyConfig( ( eKeyConfig )i ) != m_SetParam[ i ] ) {
						//	設定変更
						StaticParam.SetKeyConfig( ( eKeyConfig )i, m_SetParam[ i ] );
						is_save = true;
					}
				}

				//	セーブする
				if ( is_save ) {
					MSaveLoad.StartSave();
				}

				//	終了
				if ( OnEnd != null ) OnEnd();
			}

			return;
		}


		// A and B can be assigned only under the OK assignment.
		if ( Platform_GamePad.GetABAssign() == rPad_AB_ASSIGN.OK ) {
			if ( GameSystem.I.GetPad_Trigger( rPad.A ) ) { SetKeyConfig( index, rPad.A ); }
			if ( GameSystem.I.GetPad_Trigger( rPad.B ) ) { SetKeyConfig( index, rPad.B ); }
		}
		// X, Y, shoulders and triggers can be assigned under any A/B setting; several pressed in
		// one frame are applied in this order.
		if ( GameSystem.I.GetPad_Trigger( rPad.X ) ) { SetKeyConfig( index, rPad.X ); }
		if ( GameSystem.I.GetPad_Trigger( rPad.Y ) ) { SetKeyConfig( index, rPad.Y ); }
		if ( GameSystem.I.GetPad_Trigger( rPad.L1 ) ) { SetKeyConfig( index, rPad.L1 ); }
		if ( GameSystem.I.GetPad_Trigger( rPad.R1 ) ) { SetKeyConfig( index, rPad.R1 ); }
		if ( GameSystem.I.GetPad_Trigger( rPad.L2 ) ) { SetKeyConfig( index, rPad.L2 ); }
		if ( GameSystem.I.GetPad_Trigger( rPad.R2 ) ) { SetKeyConfig( index, rPad.R2 ); }
	}

	/**
	 *	@brief	キーのコンフィグの設定
	 */
	private void SetKeyConfig( int index, rPad set_key )
	{
		// UpdateFunc never calls this for row 0, so the target is a real action.
		eKeyConfig set_key_config = m_ParamIndex[ index ];
		eKeyConfig swap_key_config = eKeyConfig.NONE;

		//	入れ替え対象を探す
		for ( var i = 1; i < ( int )eKeyConfig.MAX; i ++ ) {
			if ( i == ( int )set_key_config ) continue;

			if ( DF.GetKeyPad( ( eKeyConfig )i, m_SetParam[ i ] ) == set_key ) {
				swap_key_config = ( eKeyConfig )i;
				break;
			}
		}

		//	入れ替え対象が見つかった場合
		if ( swap_key_config != eKeyConfig.NONE ) {
			// Swap: the other action takes the pad the target held. Example: with action C1 on X
			// and C2 on Y, pressing Y on C1's row leaves C2 on X and C1 on Y.
			m_SetParam[ ( int )swap_key_config ] = ( int )( DF.GetKeyPad( set_key_config, m_SetParam[ ( int )set_key_config ] ) );
		}

		m_SetParam[ ( int )set_key_config ] = ( int )set_key;


		//	SE
		lorriMex.SingletonMonoBehaviour< lorriMex.SoundManager >.I.PlaySE( DF.SE_OK );


		//	反映
		m_UIScrollList.Redraw();
	}
}
