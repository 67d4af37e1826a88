/*
 * Shows a page indicator made of point images and spacer objects, plus a key icon, under a root
 * object that can be hidden. Initialize shows the root, hides every spacer and point, and loads
 * the two point sprites on first use. It then reveals one point per page. SetSelect gives the
 * selected point the top sprite and the others the base sprite.
 */
using UnityEngine;
using UnityEngine.UI;

using lorriMex;

//********************************************************************************
//
//		UIChangePage_Buttonクラス.
//
//********************************************************************************
public class UIChangePage_Button : MonoBehaviour
{
	/// <summary>
	/// Names passed as the build argument to GetSpriteAtlas; the paths below are passed as the
	/// editor argument.
	/// </summary>
	const string PAGE_BASE			= "UI_img_page_base";
	const string PAGE_TOP			= "UI_img_page_top";
	const string PAGE_BASE_EDITOR	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_page_base.png";
	const string PAGE_TOP_EDITOR	= "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/UI_img_page_top.png";

	[SerializeField]
	private GameObject		m_HideObject;

	[SerializeField]
	private Image			m_ImageKey;
	
	[SerializeField]
	private GameObject[]	m_ObjectSpace;
	[SerializeField]
	private Image[]			m_ImagePoint;

	private Sprite			m_SpriteBase;
	private Sprite			m_SpriteSelect;
	private int				m_NumMax;	

	//********************************************************************************
	/// <summary>
	/// 起動時処理
	/// </summary>
	//********************************************************************************
	private void Awake()
	{
		SetEnable( false );
	}

	public	void	SetEnable( bool flag )
	{
		m_HideObject.SetSelfActive( flag );
	}

	public	void	SetKeyImageEnable( bool flag )
	{
		m_ImageKey.enabled	= flag;
	}

	public	void	Initialize( int num_max )
	{
		SetEnable( true );

		if( SingletonMonoBehaviour<UIKeyAnnounce>.IsActive() == true )
		{
			// The icon is set only while the key announce singleton exists, and the image's
			// current enabled state is passed as the last argument.
			WrappingImage.SetIcon( m_ImageKey, DF.GetKeyIcon( eKeyConfig.Y ), m_ImageKey.enabled );
		}

		//----------------
		// 一旦全て非表示
		//----------------
		for( int i = 0 ; i < m_ObjectSpace.Length ; i++ )
		{
			m_ObjectSpace[i].SetSelfActive( false );
		}

		//----------------
		// 一旦全て非表示
		//----------------
		for( int i = 0 ; i < m_ImagePoint.Length ; i++ )
		{
			m_ImagePoint[i].gameObject.SetSelfActive( false );
		}

		// Sprites are fetched once and kept for later Initialize calls.
		if( m_SpriteBase == null )
		{
			var editor	= PAGE_BASE_EDITOR;
			var build	= PAGE_BASE;

			m_SpriteBase	= GameSystem.I.GetSpriteAtlas( editor, build );
		}

		if( m_SpriteSelect == null )
		{
			var editor	= PAGE_TOP_EDITOR;
			var build	= PAGE_TOP;

			m_SpriteSelect	= GameSystem.I.GetSpriteAtlas( editor, build );
		}

		//----------------
		// 最大数に設定
		//----------------
		m_NumMax		= num_max;
		// Points run from 0 to num_max-1, with a spacer at each of those indices and one more
		// spacer after them, so m_ObjectSpace needs num_max+1 entries and m_ImagePoint needs
		// num_max; for example, 3 pages show spacers 0-3 and points 0-2.
		for( int i = 0 ; i < m_NumMax ; i++ )
		{
			m_ObjectSpace[i].SetSelfActive( true );
			m_ImagePoint[i].gameObject.SetSelfActive( true );
		}

		m_ObjectSpace[m_NumMax].SetSelfActive( true );
	}

	public	void	SetSelect( int select_no )
	{
		// A select_no outside 0..m_NumMax-1 leaves every point on the base sprite.
		for( int i = 0 ; i < m_NumMax ; i++ )
		{
			if( i == select_no )	{	m_ImagePoint[i].sprite = m_SpriteSelect;	}
			if( i != select_no )	{	m_ImagePoint[i].sprite = m_SpriteBase;		}
		}
	}
}
