/*
 * Fills a detail panel for one trophy table with one row per rank, showing that rank's stars,
 * whether it is cleared, its condition text and its reward. Star sprites are loaded from the
 * system atlas on the first call and kept in fields for later calls. The rows are filled in order,
 * and the local lock_flag is carried from row to row. The first uncleared row still shows its
 * condition text, and each uncleared row after it is dimmed and shows the lock message instead.
 * Some DS and CS tables also lock their first uncleared row, depending on the DS01 or CS01 trophy
 * and the current story type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;

using lorriMex;

public class UITrophyInfo : MonoBehaviour
{
    //─────────────────────────────────────────────────
	public CanvasGroup hideObject;

	/// <summary>
	/// Row i describes rank i+1 of the table; rows at or past the table's TrophyMaxRank are hidden.
	/// </summary>
	public UITrophyInfo_Param[] infoParam;

    //─────────────────────────────────────────────────

	private Sprite m_Sprite_StarOn;
	private Sprite m_Sprite_StarOff;

	//─────────────────────────────────────────────────
    public void SetView( bool flag ){
		// Alpha and raycast blocking are switched together, so a hidden panel is also not
		// clickable.
		hideObject.alpha = flag ? 1 : 0;
		hideObject.blocksRaycasts = flag;
    }

	public void Initialize( TrophyTableLabel label ){
		TrophyTable table = ExcelDBController.GetData( label );

		// 星画像
		if( m_Sprite_StarOn == null ){
			// The atlas lookup runs only while the field is null, so repeated Initialize calls
			// reuse the cached sprite.
			string name = "UI_img_com_star_on";
			string path = "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/" + name + ".png";
			m_Sprite_StarOn = GameSystem.I.GetSpriteAtlas( path, name );
		}
		if( m_Sprite_StarOff == null ){
			string name = "UI_img_com_star_off";
			string path = "Assets/AssetBundle/AtlasImage/SystemAtlas/Texture/UIImage/" + name + ".png";
			m_Sprite_StarOff = GameSystem.I.GetSpriteAtlas( path, name );
		}

        // Starts true and stays true until an uncleared row has been processed. From then on,
        // uncleared rows are dimmed and show the lock text.
        bool lock_flag = true;

		// ステータスウィンドウ
		for( int i=0 ; i<infoParam.Length ; i++ ){
			// Only alpha is changed here. For example, with MaxRank 3 and five rows, rows 3 and 4
			// are made invisible and skipped.
			if( i >= table.TrophyMaxRank ){
				infoParam[i].canvasGroup.alpha = 0;
				continue;
			}
			infoParam[i].canvasGroup.alpha = 1;

			for( int s=0 ; s<infoParam[i].starImage.Length ; s++ ){
				if( s < table.TrophyMaxRank ){
					infoParam[i].starImage[s].enabled = true;
					// Row i lights stars 0 to i. For example, row 2 of a 5-rank table shows three
					// stars on and two off, and stars at or past MaxRank are disabled.
					if( s <= i ){
						infoParam[i].starImage[s].sprite = m_Sprite_StarOn;
					}else{
						infoParam[i].starImage[s].sprite = m_Sprite_StarOff;
					}
				}else{
					infoParam[i].starImage[s].enabled = false;
				}
			}

			// True when rank i+1 of this table is cleared; the story type is read for the DS and
			// CS checks below.
			bool check = GlobalParam.I.Trophy_Check( label, 1 + i );
            eStoryType story_type = GlobalParam.I.GetStoryType( GlobalParam.I.s.StageStory );

            // DS01そのものの取得状態
            if( !check && !GlobalParam.I.Trophy_Check( TrophyTableLabel.TROPHY_TABLE_DS01, 5 ) ){
                if( label == TrophyTableLabel.TROPHY_TABLE_DS02 ){
                    if( story_type != eStoryType.CS_WAR ){
                        lock_flag = false;
                    }
                }
                if( label == TrophyTableLabel.TROPHY_TABLE_DS03 ){
                    if( story_type != eStoryType.CS_TRUE ){
                        lock_flag = false;
                    }
                }
            }

            // CS01そのものの取得状態
            if( !check && !GlobalParam.I.Trophy_Check( TrophyTableLabel.TROPHY_TABLE_CS01, 5 ) ){
                if( label == TrophyTableLabel.TROPHY_TABLE_CS02 ){
                    if( story_type != eStoryType.CS_WAR ){
                        lock_flag = false;
                    }
                }
                if( label == TrophyTableLabel.TROPHY_TABLE_CS03 ){
                    if( story_type != eStoryType.CS_TRUE ){
                        lock_flag = false;
                    }
                }
            }

			if( check ){
				WrappingText.SetLanguageText( infoParam[i].clearText, SystemTextLabel.TXT_INFO_LABEL_CLEAR, SetColorLabel.COLOR_TXT_RED, true );
			}else{
				WrappingText.SetLanguageText( infoParam[i].clearText, SystemTextLabel.TXT_INFO_LABEL_NOT_CLEAR, SetColorLabel.COLOR_TXT_BLUE, true );

                // Only uncleared rows are dimmed; a cleared row keeps alpha 1 whatever lock_flag
                // holds.
                if( lock_flag == false ){
                    infoParam[i].canvasGroup.alpha = 0.5f;
                }
			}

			// The reward is looked up by row index, so TrophyPresent must hold at least
			// TrophyMaxRank entries.
			TrophyPresent present = ExcelDBController.GetData( table.TrophyPresent[i] );

            // Example: ranks 1 and 2 cleared out of 5. Rows 0 and 1 show their text, row 2 shows
            // its condition at full alpha, and rows 3 and 4 are dimmed with the lock message.
            if( check || lock_flag ){
				WrappingText.SetLanguageText( infoParam[i].messageText, present.TrophyText, true );
            }else{
				WrappingText.SetLanguageText( infoParam[i].messageText, SystemTextLabel.TXT_CHILD_NAME_OPERATION_LOCK, true );
            }

            //─────────────────────────────────────────────────
			WrappingText.SetLanguageText( infoParam[i].itemLabel, SystemTextLabel.TXT_INFO_LABEL_REWARD, true );

			// Reward kinds are tried in the order item, equip, rune, money, and the first match
			// wins. A present with both an item and money shows only the item.
			if( present.TrophyItem != ItemLabel.NONE ){
				Item item = ExcelDBController.GetData( present.TrophyItem );

				WrappingText.SetLanguageText( infoParam[i].itemText, item.ItemName, GlobalParam.I.GetNameColor( item.ItemLabel ), true );
				WrappingImage.SetIcon( infoParam[i].iconImage, item.IconName, true );
				WrappingText.SetNum( infoParam[i].numText, present.TrophyItemNum, true );
				infoParam[i].xText.enabled = true;

			}else if( present.TrophyEquip != EquipLabel.NONE ){
				Equip equip = ExcelDBController.GetData( present.TrophyEquip );

				WrappingText.SetLanguageText( infoParam[i].itemText, equip.EquipName, GlobalParam.I.GetNameColor( equip.EquipLabel ), true );
				// The equip icon is always taken from the first entry of IconName.
				WrappingImage.SetIcon( infoParam[i].iconImage, equip.IconName[0], true );
				WrappingText.SetNum( infoParam[i].numText, present.TrophyEquipNum, true );
				infoParam[i].xText.enabled = true;
            }else if( present.TrophyRune != RuneLabel.NONE ){
				Rune rune = ExcelDBController.GetData( present.TrophyRune );

				WrappingText.SetLanguageText( infoParam[i].itemText, rune.RuneName, GlobalParam.I.GetNameColor( present.TrophyRune ), true );
				WrappingImage.SetIcon( infoParam[i].iconImage, rune.IconName, true );
				WrappingText.SetNum( infoParam[i].numText, present.TrophyRuneNum, true );
				infoParam[i].xText.enabled = true;

			}else if( present.TrophyMoney > 0 ){
				// Money is written as an N0 grouped number followed by DF.LIST_MONEY_G, with the
				// count and the multiplier mark hidden.
				WrappingText.SetTextEx( infoParam[i].itemText, present.TrophyMoney.ToString("N0") + DF.LIST_MONEY_G, true );
				WrappingText.SetColor( infoParam[i].itemText, SetColorLabel.COLOR_TXT_BASE );
				WrappingImage.SetIcon( infoParam[i].iconImage, BaseIconLabel.COMMON_MONEY, true );
				infoParam[i].numText.enabled = false;
				infoParam[i].xText.enabled = false;

            }else{
				// When no reward is set, placeholder text is shown and the icon, count and
				// multiplier mark are hidden.
				WrappingText.SetTextEx( infoParam[i].itemText, "※ 未設定", true );
				infoParam[i].iconImage.enabled = false;
				infoParam[i].numText.enabled = false;
				infoParam[i].xText.enabled = false;
            }

            // Once an uncleared row has been shown, every later row in this call counts as locked.
            if( !check ){
                lock_flag = false;
            }
		}
	}
}
