/*
 * Drives the look of one name-entry button. A canvas group hides or shows it, and a disable image
 * marks it as unselectable. Text, colour, key icon and the select animation are set through
 * wrapper helpers. Awake makes the button visible before any caller changes it.
 */
using UnityEngine;
using TMPro;
using lorriMex;
using UnityEngine.UI;

public class UINameEntryButton : MonoBehaviour
{
	[SerializeField] private CanvasGroup m_HideObject = null;
	[SerializeField] private UIAnimation m_UIAnimation = null;
	[SerializeField] private TextMeshProUGUI m_ButtonText = null;
	[SerializeField] private UISelectAnimation m_SelectAnimation = null;
	[SerializeField] private Image m_DisableImage = null;
	[SerializeField] private Image m_KeyImage = null;

	private void Awake()
    {
		//-------------------------------------------
		// 初期化
		//-------------------------------------------
		m_UIAnimation.SetTimeScaleEnable( false );
        this.SetActive( true );
    }

	/// <summary>
	/// ボタン透明度設定
	/// ※ボタンの有効、無効化です
	/// </summary>
    public void SetActive( bool flag )
    {
        if( m_HideObject != null )
        {
            // Hiding uses alpha 0 rather than deactivating the object, so the button keeps its
            // place in the layout; blocksRaycasts follows the flag, so a hidden button also stops
            // taking pointer input.
            m_HideObject.alpha = (flag) ? 1 : 0;
            m_HideObject.blocksRaycasts = flag;
        }
    }

    /// <summary>
    /// 有効フラグ取得
    /// </summary>
    public bool GetActive()
    {
        // Visibility is read back from alpha, so only an alpha of exactly 1 counts as active; with
        // no canvas group assigned the button always reports inactive.
        return (m_HideObject != null && m_HideObject.alpha == 1);
    }

    /// <summary>
    /// GameObjectの有効化
    /// </summary>
    public void SetGameObjectActive( bool flag )
    {
        if( m_HideObject != null )
        {
            // SetActive is only called when the object's own state really changes.
            if( m_HideObject.gameObject.activeSelf != flag )
            {
                m_HideObject.gameObject.SetActive( flag );
            }
        }
    }

    /// <summary>
    /// 文字設定処理
    /// </summary>
    public void SetText( SystemTextLabel label )
	{
		WrappingText.SetLanguageText( m_ButtonText, label, true );
    }

	/// <summary>
	/// 文字設定処理
	/// </summary>
	public void SetText(SystemTextLabel label, SetColorLabel color)
	{
		WrappingText.SetLanguageText(m_ButtonText, label, true);
	}

	/// <summary>
	/// 文字色設定
	/// </summary>
	public void SetTextColor( SetColorLabel color )
	{
		WrappingText.SetColor( m_ButtonText, color );
    }

    /// <summary>
    /// 決定選択アニメーション設定
    /// </summary>
    public void SetSelectAnimation( bool flag )
    {
        if( flag == true ) { m_SelectAnimation.Play(); }
        if( flag == false ) { m_SelectAnimation.Stop(); }
    }

    /// <summary>
    /// キーアイコン画像切替
    /// </summary>
    public void SetKeyIcon( KeyIconLabel label )
    {
        WrappingImage.SetIcon( m_KeyImage, label, true );
    }

    /// <summary>
    /// 選択可能フラグ設定
    /// </summary>
    public void SetInterractable( bool flag )
    {
        // The disable image is an overlay, shown when the button is not interactable and hidden
        // when it is; GetInterractable reads the same image back instead of keeping a separate
        // flag.
        m_DisableImage.enabled = (flag == false);
    }

    /// <summary>
    /// 選択可能フラグ取得
    /// </summary>
    public bool GetInterractable()
    {
        return (m_DisableImage.enabled == false);
    }
}
