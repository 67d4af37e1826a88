/*
 * Holds one prompt entry made of up to two key icons followed by a text label, positioned inside
 * its own RectTransform. SetInfo fills the icons through a KeyIconSwap component per image,
 * created on first use, holding one sprite per platform. GetDrawSize sums the visible icon widths
 * and the text width. SetPositionX places the entry and then lays its icons and text out left to
 * right within it. UIKeyAnnounce calls these in that order and then repositions every frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class
UIKeyAnnounce_Button : MonoBehaviour
{
	public Image				image1Object;
	public Image				image2Object;
	public TextMeshProUGUI		textObject;

	public RectTransform			rectTransform;

	/// <summary>
	/// Set by SetInfo; while null, width calculations fall back to the button's own sizeDelta.x.
	/// </summary>
	private KeyIconSwap keyIconSwap1 = null;
	private KeyIconSwap keyIconSwap2 = null;

	/**
	 *	@brief	各パーツを登録
	 */
	public void SetInfo( Sprite set_sprite1_xbox, Sprite set_sprite1_keyboard, Sprite set_sprite1_ps4, Sprite set_sprite1_ps5, Sprite set_sprite2_xbox, Sprite set_sprite2_keyboard, Sprite set_sprite2_ps4, Sprite set_sprite2_ps5, lorriMex.rLanguageText message, Color color )
	{
		// 1
		keyIconSwap1 = image1Object.gameObject.GetComponent<KeyIconSwap>();
		if ( keyIconSwap1 == null ) {
			keyIconSwap1 = image1Object.gameObject.AddComponent<KeyIconSwap>();
		}

		keyIconSwap1.SetSprite_Xbox( set_sprite1_xbox );
		keyIconSwap1.SetSprite_Keyboard( set_sprite1_keyboard );
		keyIconSwap1.SetSprite_PS4( set_sprite1_ps4 );
		keyIconSwap1.SetSprite_PS5( set_sprite1_ps5 );

		// Visibility follows the Xbox sprite alone, so an icon slot given NONE has its image
		// disabled.
		image1Object.enabled = ( set_sprite1_xbox != null );

        // 2
		keyIconSwap2 = image2Object.gameObject.GetComponent<KeyIconSwap>();
		if ( keyIconSwap2 == null ) {
			keyIconSwap2 = image2Object.gameObject.AddComponent<KeyIconSwap>();
		}

		keyIconSwap2.SetSprite_Xbox( set_sprite2_xbox );
		keyIconSwap2.SetSprite_Keyboard( set_sprite2_keyboard );
		keyIconSwap2.SetSprite_PS4( set_sprite2_ps4 );
		keyIconSwap2.SetSprite_PS5( set_sprite2_ps5 );

		image2Object.enabled = ( set_sprite2_xbox != null );


		WrappingText.SetLanguageText( textObject, message, true );


		SetColor( color );
	}

	/**
	 *	@brief	表示サイズ取得
	 */
	public float GetDrawSize()
	{
		float graphic_size = GetImageWidth();
		float text_size = GetTextWidth();

		//	どっちもサイズが無いのならゼロを返す
		if ( graphic_size == 0.0f && text_size == 0.0f ) {
			return ( 0.0f );
		}

		return ( graphic_size + text_size );
	}


	/**
	 *	@brief	非表示
	 */
	public void Hide( bool set_hide )
	{
		// Each property is written only when it differs from the wanted state.
		if ( image1Object.enabled != !set_hide ) image1Object.enabled = !set_hide;
		if ( image2Object.enabled != !set_hide ) image2Object.enabled = !set_hide;
		if ( textObject.enabled != !set_hide ) textObject.enabled = !set_hide;
	}


	/**
	 *	@brief	カラー設定
	 */
	public void SetColor( Color color )
	{
		if ( image1Object.color != color ) image1Object.color = color;
		if ( image2Object.color != color ) image2Object.color = color;
		if ( textObject.color != color ) textObject.color = color;
	}

	/**
	 *	@brief	画像のサイズ取得
	 */
	private float GetImageWidth()
	{
		float width = 0.0f;

		//	画像重置
		if ( image1Object != null && image1Object.sprite != null && image1Object.enabled ) {
			if ( keyIconSwap1 != null ) {
				width += keyIconSwap1.GetWidth();
			} else {
				width += rectTransform.sizeDelta.x;
			}
		}

		if ( image2Object != null && image2Object.sprite != null && image2Object.enabled ) {
			if ( keyIconSwap2 != null ) {
				width += keyIconSwap2.GetWidth();
			} else {
				width += rectTransform.sizeDelta.x;
			}
		}

		return ( width );
	}

	/**
	 *	@brief	案内文のサイズ取得
	 */
	private float GetTextWidth()
	{
		//	テキスト量
		if ( textObject != null && textObject.enabled ) {
			// preferredWidth is the width TextMeshPro needs for the current text, not the rect's
			// set width.
			return ( textObject.preferredWidth );
		}

		return ( 0.0f );
	}


	/**
	 *	@brief	横に設定
	 */
	public void SetPositionX( float pos_x )
	{
		if ( rectTransform != null ) {
			// The entry's own x is set first; its children are then placed relative to it.
			Vector2 rt_pos = rectTransform.anchoredPosition;
			rt_pos.x = pos_x;
			rectTransform.anchoredPosition = rt_pos;

			// Example: with sizeDelta.x 40 and one icon 30 wide, the cursor starts at -20, the
			// icon centre goes to -5, the cursor moves to 10, and the text is placed at 30.
			pos_x = 0.0f;

			//	ボタン重置は右中央基準なので
			pos_x -= ( rectTransform.sizeDelta.x / 2.0f );

			//	画像重置
			if ( image1Object != null && image1Object.sprite != null && image1Object.enabled ) {
				//	矢印配置
				if ( keyIconSwap1 != null ) {
					pos_x += ( keyIconSwap1.GetWidth() / 2.0f );
				} else {
					pos_x += ( rectTransform.sizeDelta.x / 2.0f );
				}

				//	ボタン重置は左中央基準なので
				rt_pos = image1Object.GetComponent<RectTransform>().anchoredPosition;
				rt_pos.x = pos_x;
				image1Object.GetComponent<RectTransform>().anchoredPosition = rt_pos;

				//	次の配置へ
				if ( keyIconSwap1 != null ) {
					pos_x += ( keyIconSwap1.GetWidth() / 2.0f );
				} else {
					pos_x += ( rectTransform.sizeDelta.x / 2.0f );
				}
			}

			// The second icon continues from where the first ended, or from the starting cursor if
			// the first is not shown.
			if ( image2Object != null && image2Object.sprite != null && image2Object.enabled ) {
				//	矢印配置
				if ( keyIconSwap2 != null ) {
					pos_x += ( keyIconSwap2.GetWidth() / 2.0f );
				} else {
					pos_x += ( rectTransform.sizeDelta.x / 2.0f );
				}

				//	ボタン重置は左中央基準なので
				rt_pos = image2Object.GetComponent<RectTransform>().anchoredPosition;
				rt_pos.x = pos_x;
				image2Object.GetComponent<RectTransform>().anchoredPosition = rt_pos;

				//	次の配置へ
				if ( keyIconSwap2 != null ) {
					pos_x += ( keyIconSwap2.GetWidth() / 2.0f );
				} else {
					pos_x += ( rectTransform.sizeDelta.x / 2.0f );
				}
			}

			//	案内重置
			if ( textObject != null && textObject.preferredWidth > 0.0f && textObject.enabled ) {
				//	ボタン重置は左中央基準なので
				pos_x += ( rectTransform.sizeDelta.x / 2.0f );

				// Text is placed only when it has width, after a further half-button step.
				rt_pos = textObject.GetComponent<RectTransform>().anchoredPosition;
				rt_pos.x = pos_x;
				textObject.GetComponent<RectTransform>().anchoredPosition = rt_pos;
			}
		}
	}
}
