/*
 * Fills one trophy list row: the table's name and icon, stars for the current level, and the next
 * reward with a progress gauge. Initialize must run before GetCheck, because it decides whether
 * the accept button or the progress bar is shown and records that in m_GetButton. Star sprites and
 * the reward text buffer are kept in fields and reused on every call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;

using lorriMex;

public class UITrophyList_Param : MonoBehaviour
{
    //─────────────────────────────────────────────────
	public CanvasGroup hideObject;
	public Image selectImage;

	public TextMeshProUGUI nameText;

	public Image iconImage;

	public Image[] starImage;

	public TextMeshProUGUI presentText;

    public UIGauge uiGauge;
	public TextMeshProUGUI nowText;
	public TextMeshProUGUI maxText;

	public Button getButton;
	public GameObject barObject;
	public TextMeshProUGUI buttonText;

    //─────────────────────────────────────────────────
    // 内部パラメータ
	private int m_SelectID;
	/// <summary>
	/// True only while the shown reward's rank is reached; it is reset on every Initialize and read
	/// through GetCheck.
	/// </summary>
	private bool m_GetButton = false;

	//─────────────────────────────────────────────────
	// 内部キャッシュ
	private Sprite m_Sprite_StarOn;
	private Sprite m_Sprite_StarOff;

	// 表示言語キャッシュ
	rLanguageText m_PresentLanguageText = new rLanguageText();

	//─────────────────────────────────────────────────
    public void SetView( bool flag ){
		hideObject.alpha = flag ? 1 : 0;
		hideObject.blocksRaycasts = flag;
    }

    public bool GetCheck(){
        return m_GetButton;
    }

	public void Initialize( TrophyTableLabel trophyTableLabel, int callback_id ){
		m_SelectID = callback_id;
		SetView( true );

		//─────────────────────────────────────────────────

		// 星画像
		if( m_Sprite_StarOn == null ){
			string name = "UI_img_com_star_on";
			string path = "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/" + name + ".png";
			m_Sprite_StarOn = GameSystem.I.GetSpriteAtlas( path, name );
		}
		if( m_Sprite_StarOff == null ){
			string name = "UI_img_com_star_off";
			string path = "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/" + name + ".png";
			m_Sprite_StarOff = GameSystem.I.GetSpriteAtlas( path, name );
		}

		// 表示内容
		TrophyTable table = ExcelDBController.GetData( trophyTableLabel );

		WrappingText.SetLanguageText( nameText, table.TrophyName, true );

		WrappingImage.SetIcon( iconImage, table.IconName, true );

		// 星の表示
		int nowStar = GlobalParam.I.Trophy_GetNowLevel( trophyTableLabel ); // それが今の星数
		// A star is on when its position i+1 is at most the current level. For example, level 2
		// with MaxRank 5 gives two stars on and three off, and any extra images are disabled.
		for( int i=0 ; i<starImage.Length ; i++ ){
			if( i < table.TrophyMaxRank ){
				starImage[i].enabled = true;
				if( i+1 <= nowStar ){
					starImage[i].sprite = m_Sprite_StarOn;
				}else{
					starImage[i].sprite = m_Sprite_StarOff;
				}
			}else{
				starImage[i].enabled = false;
			}
		}


		// 表示プレゼント獲得判定
		int level = GlobalParam.I.Trophy_GetNextPresentNo( trophyTableLabel );

		TrophyPresent present = null;

		WrappingText.SetLanguageText( buttonText, SystemTextLabel.TXT_BUTTON_ACCEPT, true );
		// Reset before the branch, so a row with no further reward reports false.
		m_GetButton = false;

		// -1 from Trophy_GetNextPresentNo means there is no reward left to show, so the reward
		// text, button and bar are all hidden.
		if( level == -1 ){ // プレゼントなし
			presentText.enabled = false;
			getButton.gameObject.SetActive( false );
			barObject.SetActive( false );

		}else{
			present = ExcelDBController.GetData( table.TrophyPresent[level] );

			// Reward index level belongs to rank level+1. For example, level 0 is claimable once
			// rank 1 is reached.
			bool check = GlobalParam.I.Trophy_Check( trophyTableLabel, 1 + level ); // その獲得できる星数を通り越しているかの判定
			m_GetButton = check;
			// The button and the progress bar are mutually exclusive: one is shown for a claimable
			// reward, the other while the reward is still pending.
			getButton.gameObject.SetActive( check );
			barObject.SetActive( !check );



			// These four checks are separate ifs, not else-ifs. If a present sets several kinds,
			// the later ones overwrite presentText, and money is applied last.
			if( present.TrophyItem != ItemLabel.NONE ){
				Item item = ExcelDBController.GetData( present.TrophyItem );
				// The text is built as name, a multiplier mark and the count, separately for ja
				// and en.
				m_PresentLanguageText.ja = item.ItemName.ja + "×" + GlobalParam.I.GetIntString( present.TrophyItemNum );
				m_PresentLanguageText.en = item.ItemName.en + "×" + GlobalParam.I.GetIntString( present.TrophyItemNum );
				WrappingText.SetLanguageText( presentText, m_PresentLanguageText, GlobalParam.I.GetNameColor( present.TrophyItem ), true );
			}

			if( present.TrophyEquip != EquipLabel.NONE ){
				Equip equip = ExcelDBController.GetData( present.TrophyEquip );
				m_PresentLanguageText.ja = equip.EquipName.ja + "×" + GlobalParam.I.GetIntString( present.TrophyEquipNum );
				m_PresentLanguageText.en = equip.EquipName.en + "×" + GlobalParam.I.GetIntString( present.TrophyEquipNum );
				WrappingText.SetLanguageText( presentText, m_PresentLanguageText, GlobalParam.I.GetNameColor( present.TrophyEquip ), true );
			}

			if( present.TrophyRune != RuneLabel.NONE ){
				Rune rune = ExcelDBController.GetData( present.TrophyRune );
				m_PresentLanguageText.ja = rune.RuneName.ja + "×" + GlobalParam.I.GetIntString( present.TrophyRuneNum );
				m_PresentLanguageText.en = rune.RuneName.en + "×" + GlobalParam.I.GetIntString( present.TrophyRuneNum );
				WrappingText.SetLanguageText( presentText, m_PresentLanguageText, GlobalParam.I.GetNameColor( present.TrophyRune ), true );
			}

			if( present.TrophyMoney > 0 ){
				presentText.enabled = true;
				WrappingText.SetTextEx( presentText, present.TrophyMoney.ToString("N0") + DF.LIST_MONEY_G, true );
				WrappingText.SetColor( presentText, SetColorLabel.COLOR_TXT_BASE );
			}
			// Progress is read from the save's trophyParam at the table label's integer value. The
			// target is the present's TrophyVal, so 7 of 10 shows 7/10 and fills the gauge to
			// match.
			int now = GlobalParam.I.s.trophyParam[(int)trophyTableLabel];
			int max = present.TrophyVal;
			WrappingText.SetNum( nowText, now, true );
			WrappingText.SetNum( maxText, max, true );
			uiGauge.SetGauge( now, max );
		}
	}
}
