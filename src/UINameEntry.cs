/*
 * Runs an on-screen keyboard for entering a name of up to seven symbols. Input is polled once per
 * call of FrameUpdate. Four label tables each describe 50 keys, and the selected category decides
 * which table fills the 5 × 10 key grid of m_ButtonSet1–5. A seven-button system row
 * (m_ButtonSetSystem) below the grid offers form conversion, an extra symbol, delete, random and
 * confirm. Key presses write labels into m_SetNames at m_NowPos; after each change
 * SystemButtonUpdate recomputes which system buttons are enabled and GetSettingName rebuilds the
 * displayed text. Initialize must run before FrameUpdate, because it sets the per-table key
 * counts, the cursor, the category strip and the key captions.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

/// <summary>
/// Unity calls only Awake on its own. FrameUpdate is not a Unity message, so it runs only when
/// another component calls it and then reads the onOk and onCancel flags it returns.
/// </summary>
public class UINameEntry : MonoBehaviour
{
	/// <summary>
	/// Category captions in Japanese order. Category i here matches UpdateButtonText, where
	/// categories 0–3 show m_ButtonName1 to m_ButtonName4 in the same order.
	/// </summary>
	private SystemTextLabel[] m_CategoryArray_jp = { SystemTextLabel.BUTTON_CATEGORY_TEXTTYPE01
	                                               , SystemTextLabel.BUTTON_CATEGORY_TEXTTYPE02
	                                               , SystemTextLabel.BUTTON_CATEGORY_TEXTTYPE03
	                                               , SystemTextLabel.BUTTON_CATEGORY_TEXTTYPE04
	};

	/// <summary>
	/// Captions for other languages start with the third and fourth sets. This matches
	/// UpdateButtonText, where category 0 shows m_ButtonName3, 1 shows m_ButtonName4, 2 shows
	/// m_ButtonName1 and 3 shows m_ButtonName2.
	/// </summary>
	private SystemTextLabel[] m_CategoryArray_en = { SystemTextLabel.BUTTON_CATEGORY_TEXTTYPE03
	                                               , SystemTextLabel.BUTTON_CATEGORY_TEXTTYPE04
	                                               , SystemTextLabel.BUTTON_CATEGORY_TEXTTYPE01
	                                               , SystemTextLabel.BUTTON_CATEGORY_TEXTTYPE02
	};

	/// <summary>
	/// Animation driver for the whole panel. StartAnimation and EndAnimation read its current type
	/// back to tell whether the panel is open.
	/// </summary>
	[SerializeField]
	private UIAnimation m_UIAnimation;

	/// <summary>
	/// Type played on open. EndAnimation compares the current type with this value to decide
	/// whether a close is needed at all.
	/// </summary>
	private eUIAnimation m_StartAnimation = eUIAnimation.ALPHA_IN;

	/// <summary>
	/// Type played on close, and only while the panel is currently in m_StartAnimation.
	/// </summary>
	private eUIAnimation m_EndAnimation = eUIAnimation.ALPHA_OUT;


	/// <summary>
	/// Key table for the first character set: four labels per key and 50 keys in row-major order
	/// (row = cell / 10, column = cell % 10), so key c uses indices c*4 to c*4+3. Slot 0 is the
	/// label shown on the key and typed by OnButton. Slots 1, 2 and 3 hold alternate forms reached
	/// through system buttons 0, 1 and 2. NONE marks a missing form.
	/// </summary>
	private SystemTextLabel[] m_ButtonName1 = {
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_03A, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_03D,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_05A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_05B, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_05C, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_07A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_07B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_08A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_08B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_09A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_09B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_10A, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_01_10D,

			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_02_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_02_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_02_03A, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_02_03D,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_02_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_02_05A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_02_05B, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_02_05C, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_02_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_02_07A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_02_07B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_02_08A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_02_08B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_02_09A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_02_09B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_02_10A, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_02_10D,

			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_03_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_03_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_03_03A, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_03_03D,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_03_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_03_05A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_03_05B, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_03_05C, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_03_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_03_07A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_03_07B, SystemTextLabel.NONE, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_03_07D,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_03_08A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_03_08B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_03_09A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_03_09B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_03_10A, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_03_10D,

			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_04_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_04_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_04_03, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_04_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_04_05A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_04_05B, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_04_05C, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_04_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_04_07A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_04_07B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_04_08A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_04_08B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_04_09A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_04_09B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_04_10A, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_04_10D,

			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_05_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_05_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_05_03, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_05_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_05_05A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_05_05B, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_05_05C, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_05_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_05_07A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_05_07B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_05_08A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_05_08B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_05_09A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_05_09B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_05_10A, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE01_05_10D
	};

	/// <summary>
	/// Second character set, laid out like m_ButtonName1. Only slot 0 appears on keys; the filled
	/// slots 1–3 are read only by the conversion lookups in GetStringIndex.
	/// </summary>
	private SystemTextLabel[] m_ButtonName2 = {
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_01_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_01_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_01_03A, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_01_03D,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_01_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_01_05A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_01_05B, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_01_05C, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_01_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_01_07A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_01_07B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_01_08A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_01_08B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_01_09A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_01_09B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_01_10A, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_01_10D,

			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_02_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_02_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_02_03A, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_02_03D,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_02_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_02_05A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_02_05B, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_02_05C, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_02_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_02_07A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_02_07B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_02_08A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_02_08B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_02_09A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_02_09B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_02_10A, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_02_10D,

			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_03A, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_03D,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_05A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_05B, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_05C, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_07A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_07B, SystemTextLabel.NONE, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_07D,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_08A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_08B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_09A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_09B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_10A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_10B, SystemTextLabel.NONE, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_03_10D,

			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_04_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_04_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_04_03, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_04_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_04_05A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_04_05B, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_04_05C, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_04_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_04_07A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_04_07B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_04_08A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_04_08B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_04_09A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_04_09B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_04_10A, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_04_10D,

			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_05_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_05_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_05_03, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_05_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_05_05A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_05_05B, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_05_05C, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_05_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_05_07A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_05_07B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_05_08A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_05_08B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_05_09A, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_05_09B, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_05_10A, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE02_05_10D
	};

	/// <summary>
	/// Third set, using the same four-per-key layout. Every slot 1–3 is NONE, so no key here has an
	/// alternate form. For that reason its category hides system buttons 0–2 and FrameUpdate steers
	/// the cursor around them.
	/// </summary>
	private SystemTextLabel[] m_ButtonName3 = {
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_01_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_01_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_01_03, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_01_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
            SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_01_05, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_01_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_01_07, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_01_08, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_01_09, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_01_10, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,

			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_02_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_02_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_02_03, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_02_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_02_05, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_02_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_02_07, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_02_08, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_02_09, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_02_10, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,

			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_03_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_03_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_03_03, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_03_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_03_05, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_03_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_03_07, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_03_08, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_03_09, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_03_10, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,

			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_04_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_04_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_04_03, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_04_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_04_05, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_04_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_04_07, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_04_08, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_04_09, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_04_10, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,

			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_05_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_05_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_05_03, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_05_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_05_05, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_05_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_05_07, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_05_08, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_05_09, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE03_05_10, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE

	};

	/// <summary>
	/// Fourth set, laid out like m_ButtonName3 with only slot 0 filled, so it also has no alternate
	/// forms.
	/// </summary>
	private SystemTextLabel[] m_ButtonName4 = {
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_01_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_01_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_01_03, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_01_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_01_05, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_01_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_01_07, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_01_08, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_01_09, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_01_10, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,

			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_02_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_02_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_02_03, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_02_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_02_05, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_02_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_02_07, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_02_08, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_02_09, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_02_10, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,

			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_03_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_03_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_03_03, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_03_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_03_05, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_03_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_03_07, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_03_08, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_03_09, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_03_10, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,

			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_04_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_04_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_04_03, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_04_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_04_05, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_04_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_04_07, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_04_08, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_04_09, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_04_10, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,

			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_05_01, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_05_02, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_05_03, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_05_04, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_05_05, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_05_06, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_05_07, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_05_08, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_05_09, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE,
			SystemTextLabel.BUTTON_KEYBOARD_TEXTTYPE04_05_10, SystemTextLabel.NONE, SystemTextLabel.NONE, SystemTextLabel.NONE

	};

	/// <summary>
	/// Key objects of grid row 0. The code indexes ten of them (columns 0–9), and OnButton receives
	/// column + row * 10, so these are cells 0–9.
	/// </summary>
	[SerializeField]
	private UINameEntryButton[] m_ButtonSet1;

	/// <summary>
	/// Row 1 keys, cells 10–19 of the current table.
	/// </summary>
	[SerializeField]
	private UINameEntryButton[] m_ButtonSet2;

	/// <summary>
	/// Row 2 keys, cells 20–29 of the current table.
	/// </summary>
	[SerializeField]
	private UINameEntryButton[] m_ButtonSet3;

	/// <summary>
	/// Row 3 keys, cells 30–39 of the current table.
	/// </summary>
	[SerializeField]
	private UINameEntryButton[] m_ButtonSet4;

	/// <summary>
	/// Row 4 keys, cells 40–49; this is the last key row above the system row.
	/// </summary>
	[SerializeField]
	private UINameEntryButton[] m_ButtonSet5;

	/// <summary>
	/// System row, cursor row 5, indexed 0–6. Buttons 0–2 switch the last symbol to or from its
	/// slot 1, 2 or 3 form; 3 appends BUTTON_KEYBOARD_06_07; 4 deletes; 5 loads a random name; 6
	/// confirms.
	/// </summary>
	[SerializeField]
	private UINameEntryButton[] m_ButtonSetSystem;



	/// <summary>
	/// Static caption beside the name, filled once in Initialize with TXT_INFO_LABEL_NAME.
	/// </summary>
	[SerializeField]
	private TextMeshProUGUI m_NameLabel;

	/// <summary>
	/// Shows GetSettingName() and is refreshed after every edit, conversion, delete or random pick.
	/// </summary>
	[SerializeField]
	private TextMeshProUGUI m_NameText;

	/// <summary>
	/// Stays in 0–6. Advancing past the last slot is clamped to 6, so once seven symbols are set,
	/// further input overwrites slot 6.
	/// </summary>
	private int m_NowPos = 0; // 現在指している名前入力場所

	/// <summary>
	/// Assigned only by Initialize and the random action. Typing and deleting change m_SetNames,
	/// not this string.
	/// </summary>
	private string m_SaveName;      // 名前エントリーで作成中の名前


	/// <summary>
	/// Passed to GlobalParam.GetRandomName each time the random action runs.
	/// </summary>
	private CharaTribeLabel m_CharaTribe;	// ランダムキャラクター属性情報

	/// <summary>
	/// Ranges over 0–9 on rows 0–4 and over 0–6 on row 5, the system row.
	/// </summary>
	private int m_SelectPosX = 0;       // 選択ボタンの位置(X座標)
	/// <summary>
	/// Rows 0–4 are key rows and row 5 is the system row; moving up or down wraps between 0 and 5.
	/// </summary>
	private int m_SelectPosY = 0;       // 選択ボタンの位置(Y座標)

	/// <summary>
	/// Key count per table (array length / 4), set in Initialize. While a count is 0, both
	/// GetStringIndex overloads skip that table entirely.
	/// </summary>
	private int m_ButtonName1Max = 0;   // 描画できるボタン最大数
	private int m_ButtonName2Max = 0;   // 描画できるボタン最大数
	private int m_ButtonName3Max = 0;   // 描画できるボタン最大数
	private int m_ButtonName4Max = 0;   // 描画できるボタン最大数

	private void Awake()
	{
		// Turns off m_UIAnimation's time-scale option once, when Unity wakes the component.
		m_UIAnimation.SetTimeScaleEnable(false);
	}

	public void SetDisable()
	{
		// Only the panel animation is disabled here; m_SceneName and m_UICategory are left
		// unchanged.
		m_UIAnimation.SetDisable();
	}

	/// <summary>
	/// アニメーション開始
	/// </summary>
	public void StartAnimation()
	{
		// 既にオープンしているのはスキップする
		if (m_UIAnimation.GetAnimationType() != m_StartAnimation)
		{
			// Plays the opening type. A second call while that type is already set does nothing,
			// so a repeated open does not restart the animation.
			m_UIAnimation.StartAnimation(m_StartAnimation, 1.0f, 1.0f, 1.0f);
		}
	}
	/// <summary>
	/// アニメーション終了
	/// </summary>
	public void EndAnimation()
	{
		// オープン状態ならクローズする
		if (m_UIAnimation.GetAnimationType() == m_StartAnimation)
		{
			// Closes only when the panel is in the opening type, so closing a panel that is
			// already closed plays nothing.
			m_UIAnimation.StartAnimation(m_EndAnimation, 1.0f, 1.0f, 1.0f);
		}

		// 子クラスの連動
		m_SceneName.EndAnimation();
		// The scene title and the category strip are closed every time, even when the panel itself
		// was not open.
		m_UICategory.EndAnimation();

	}

	// セットされている名前を返す
	public string GetSettingName(bool next_draw = true)
	{
		// Starts as null. In C#, += on a null string acts on an empty one, so an empty name with
		// next_draw true yields just the cursor mark; with next_draw false the result stays null.
		string name = null;
		int i;
		// Stops at the first NONE. Writes always go to m_NowPos and deletes clear the last set
		// slot, so the set symbols form a run starting at slot 0.
		for (i = 0; i < m_SetNames.Length; i++)
		{
			if (m_SetNames[i] == SystemTextLabel.NONE)
			{
				break;
			}
			// Always takes the Japanese text of each label, whatever rLanguageSettings holds.
			name += ExcelDBController.GetData(m_SetNames[i]).text.ja;
		}
		// i below 7 means a free slot remains, so the cursor mark is appended. With all seven
		// slots filled, no mark is drawn.
		if (next_draw && i < m_SetNames.Length)
		{
			name += "＿";
		}
		return name;
	}

	// 文字から、最初の文字のインデックスを検索する
	private SystemTextLabel GetStringIndex(SystemTextLabel str, int index_org, int index_cnv)
	{
		// Scans tables 1 to 4 in order, m_ButtonNameNMax keys each. It returns slot index_cnv of
		// the first key whose slot index_org equals str and whose index_cnv slot is filled, or
		// NONE. With (str, 0, 1) it finds the slot-1 form of a base symbol; with (str, 1, 0) it
		// maps a slot-1 form back to its base.
		for (int i = 0; i < m_ButtonName1Max; ++i)
		{
			// no is the first of the key's four slots; for example, key 12 starts at index 48.
			int no = i * 4;
			if (m_ButtonName1[no + index_org] == str && m_ButtonName1[no + index_cnv] != SystemTextLabel.NONE)
			{
				return m_ButtonName1[no + index_cnv];
			}
		}
		for (int i = 0; i < m_ButtonName2Max; ++i)
		{
			int no = i * 4;
			if (m_ButtonName2[no + index_org] == str && m_ButtonName2[no + index_cnv] != SystemTextLabel.NONE)
			{
				return m_ButtonName2[no + index_cnv];
			}
		}
		// Tables 3 and 4 hold NONE in slots 1–3. With index_cnv above 0 they never match, so
		// callers must pass a real symbol, never NONE: with index_org above 0, NONE would match
		// the first key whose slot is empty.
		for (int i = 0; i < m_ButtonName3Max; ++i)
		{
			int no = i * 4;
			if (m_ButtonName3[no + index_org] == str && m_ButtonName3[no + index_cnv] != SystemTextLabel.NONE)
			{
				return m_ButtonName3[no + index_cnv];
			}
		}
		for (int i = 0; i < m_ButtonName4Max; ++i)
		{
			int no = i * 4;
			if (m_ButtonName4[no + index_org] == str && m_ButtonName4[no + index_cnv] != SystemTextLabel.NONE)
			{
				return m_ButtonName4[no + index_cnv];
			}
		}
		// NONE tells the callers that the symbol has no form for this slot pair, which disables or
		// skips the matching conversion button.
		return SystemTextLabel.NONE;
	}

	// 文字から、最初の文字のインデックスを検索する
	private SystemTextLabel GetStringIndex(string str)
	{
		// Reverse lookup from a one-character string to a label. It compares the Japanese text of
		// every filled slot of every key, tables 1 to 4 in order, and returns the first hit. A
		// character present in two tables therefore resolves to the earlier table, and to a
		// variant slot if that comes first.
		for (int i = 0; i < m_ButtonName1Max; ++i)
		{
			int no = i * 4;
			for (int j = 0; j < 4; ++j)
			{
				// NONE slots are skipped before the lookup, so ExcelDBController is queried only
				// for real labels.
				if (m_ButtonName1[no + j] != SystemTextLabel.NONE && ExcelDBController.GetData(m_ButtonName1[no + j]).text.ja == str)
				{
					return m_ButtonName1[no + j];
				}
			}
		}
		for (int i = 0; i < m_ButtonName2Max; ++i)
		{
			int no = i * 4;
			for (int j = 0; j < 4; ++j)
			{
				if (m_ButtonName2[no + j] != SystemTextLabel.NONE && ExcelDBController.GetData(m_ButtonName2[no + j]).text.ja == str)
				{
					return m_ButtonName2[no + j];
				}
			}
		}
		for (int i = 0; i < m_ButtonName3Max; ++i)
		{
			int no = i * 4;
			for (int j = 0; j < 4; ++j)
			{
				if (m_ButtonName3[no + j] != SystemTextLabel.NONE && ExcelDBController.GetData(m_ButtonName3[no + j]).text.ja == str)
				{
					return m_ButtonName3[no + j];
				}
			}
		}
		for (int i = 0; i < m_ButtonName4Max; ++i)
		{
			int no = i * 4;
			for (int j = 0; j < 4; ++j)
			{
				if (m_ButtonName4[no + j] != SystemTextLabel.NONE && ExcelDBController.GetData(m_ButtonName4[no + j]).text.ja == str)
				{
					return m_ButtonName4[no + j];
				}
			}
		}
		// BUTTON_KEYBOARD_06_07 appears in none of the four tables, because system button 3 types
		// it. It is therefore matched last, by its own text.
		if (ExcelDBController.GetData(SystemTextLabel.BUTTON_KEYBOARD_06_07).text.ja == str)
		{
			return SystemTextLabel.BUTTON_KEYBOARD_06_07;
		}
		// A character with no matching label gives NONE, and SaveNameToLabel drops it.
		return SystemTextLabel.NONE;
	}

	/// <summary>
	/// Returns the string last assigned by Initialize or the random action, not the symbols keyed
	/// in since then. The keyed-in name is built by GetSettingName.
	/// </summary>
	public string GetSaveName()
	{
		return m_SaveName;
	}



	/// <summary>
	/// シーン名のアウトゲーム名
	/// </summary>
	[SerializeField]
	private UISceneName_Short m_SceneName;

	/// <summary>
	/// カテゴリ切り替えボタン
	/// </summary>
	[SerializeField]
	private UICategory m_UICategory;

	/// <summary>
	/// 現在カテゴリ番号
	/// </summary>
	private int m_SelectCategory = 0;


	/// <summary>
	/// Each slot holds one symbol label or NONE. Filled slots run from 0 without gaps, and m_NowPos
	/// sits on the first empty slot, or on 6 when all seven are set.
	/// </summary>
	private SystemTextLabel[] m_SetNames = new SystemTextLabel[7];   // 最大でも7文字しか入らないので固定で

	/// <summary>
	/// フレーム更新
	/// </summary>
	/// <param name="onCancel"></param>
	/// <param name="onOk"></param>
	public void FrameUpdate(out bool onCancel, out bool onOk)
	{
		// Both flags start false and at most one is set per call. The caller acts on them; this
		// method only reports them.
		onCancel = false;
		onOk = false;


		// カテゴリ
		if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger(eKeyConfig.L1))	// 左
		{
			// L1 steps the category left, wrapping from 0 to 3. It returns at once, so no cursor
			// move or key press is handled in the same frame.
			SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CATEGORY);

			m_SelectCategory--;
			if ( m_SelectCategory < 0 )
			{
				// Wraps to the last of the four categories.
				m_SelectCategory = 3;
			}

			m_UICategory.SetButtonActive( m_SelectCategory );

			// Refills the key captions from the new table and shows or hides system buttons 0–2 to
			// match it.
			UpdateButtonText();

			// True when the new category shows m_ButtonName3 or m_ButtonName4 (2 or 3 in Japanese,
			// 0 or 1 otherwise). Those keys have no alternate forms, so system buttons 0–2 are
			// hidden.
			if (m_SelectCategory == (rLanguageSettings.language == rLanguageType.JP ? 2 : 0)
				|| m_SelectCategory == (rLanguageSettings.language == rLanguageType.JP ? 3 : 1))
			{
				// If the cursor is on one of the now hidden buttons, it moves straight up to the
				// same column of row 4; for example, (1, 5) becomes (1, 4).
				if (m_SelectPosY == 5 && m_SelectPosX >= 0 && m_SelectPosX <= 2)
				{
					m_SelectPosY = 4;
					UpdateSelectButton();
				}
			}
			return;
		}

		// カテゴリ
		if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.R1 ) )	// 右
		{
			// R1 mirrors L1: it steps right, wraps from 3 to 0 and returns at once.
			SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CATEGORY);

			m_SelectCategory++;
			if ( m_SelectCategory >= 4 )
			{
				m_SelectCategory = 0;
			}

			m_UICategory.SetButtonActive( m_SelectCategory );

			UpdateButtonText();

			// Same escape from hidden system buttons as in the L1 branch.
			if (m_SelectCategory == (rLanguageSettings.language == rLanguageType.JP ? 2 : 0)
				|| m_SelectCategory == (rLanguageSettings.language == rLanguageType.JP ? 3 : 1))
			{
				if (m_SelectPosY == 5 && m_SelectPosX >= 0 && m_SelectPosX <= 2)
				{
					m_SelectPosY = 4;
					UpdateSelectButton();
				}
			}
			return;
		}



		// Direction keys use the repeat query, so holding one keeps moving. The else-if chain
		// means only one direction, or one action key, is handled per call.
		if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.L ) )		// 左
		{
			SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);

			m_SelectPosX--;
			// Key rows have ten columns, so moving left from column 0 wraps to 9; the system row
			// has seven and wraps to 6.
			if ( m_SelectPosY != 5 && m_SelectPosX < 0 )
			{
				m_SelectPosX = 9;
			}
			if ( m_SelectPosY == 5 && m_SelectPosX < 0 )
			{
				m_SelectPosX = 6;
			}
			// With buttons 0–2 hidden, a left step that lands on them is moved to column 5. For
			// example, stepping left from button 3 lands on 2 and ends on 5.
			if (m_SelectCategory == (rLanguageSettings.language == rLanguageType.JP ? 2 : 0)
				|| m_SelectCategory == (rLanguageSettings.language == rLanguageType.JP ? 3 : 1))
			{
				if (m_SelectPosY == 5 && m_SelectPosX >= 0 && m_SelectPosX <= 2)
				{
					m_SelectPosX = 5;
				}
			}
			UpdateSelectButton();
		}
		else if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.R ) )	// 右
		{
			SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);

			m_SelectPosX++;
			// Right wraps after column 9 on key rows and after column 6 on the system row.
			if ( m_SelectPosY != 5 && m_SelectPosX > 9 )
			{
				m_SelectPosX = 0;
			}
			if ( m_SelectPosY == 5 && m_SelectPosX > 6 )
			{
				m_SelectPosX = 0;
			}
			// In these categories the wrap from 6 to 0 continues to column 3, the first visible
			// system button.
			if (m_SelectCategory == (rLanguageSettings.language == rLanguageType.JP ? 2 : 0)
				|| m_SelectCategory == (rLanguageSettings.language == rLanguageType.JP ? 3 : 1))
			{
				if (m_SelectPosY == 5 && m_SelectPosX >= 0 && m_SelectPosX <= 2)
				{
					m_SelectPosX = 3;
				}
			}
			UpdateSelectButton();
		}
		else if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.U ) )	// 上
		{
			SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);

			// Moving up from row 0 wraps to the system row. Moving up from the system row reaches
			// row 4, where the column is spread back out below.
			m_SelectPosY--;
			if ( m_SelectPosY < 0 )
			{
				m_SelectPosY = 5;
				// In the table-3 and table-4 categories, columns 0–2 have no visible system
				// button, so the wrap from row 0 stops at row 4 instead.
				if (m_SelectCategory == (rLanguageSettings.language == rLanguageType.JP ? 2 : 0)
					|| m_SelectCategory == (rLanguageSettings.language == rLanguageType.JP ? 3 : 1))
				{
					if (m_SelectPosX >= 0 && m_SelectPosX <= 2)
					{
						m_SelectPosY = 4;
					}
				}

				// Ten key columns are squeezed onto seven system buttons: 0–3 stay, 4 goes to 3, 5
				// and 6 go to 4, 7 goes to 5, and 8 and 9 go to 6.
				if (m_SelectPosY == 5)
				{
					if ( m_SelectPosX == 4 )
					{
						m_SelectPosX = 3;
					}
					else if ( m_SelectPosX == 5 || m_SelectPosX == 6 )
					{
						m_SelectPosX = 4;
					}
					else if ( m_SelectPosX == 7 )
					{
						m_SelectPosX = 5;
					}
					else if ( m_SelectPosX == 8 || m_SelectPosX == 9 )
					{
						m_SelectPosX = 6;
					}
				}
			}
			else if ( m_SelectPosY == 4 )
			{
				// Coming up from the system row, buttons are spread back over the key columns: 3
				// stays, 4 goes to 5, 5 to 7 and 6 to 8, while 0–2 keep their column.
				if ( m_SelectPosX == 3 )
				{
					m_SelectPosX = 3;
				}
				else if ( m_SelectPosX == 4 )
				{
					m_SelectPosX = 5;
				}
				else if ( m_SelectPosX == 5 )
				{
					m_SelectPosX = 7;
				}
				else if ( m_SelectPosX == 6 )
				{
					m_SelectPosX = 8;
				}
			}
			UpdateSelectButton();
		}
		else if (SingletonMonoBehaviour<GameSystem>.I.GetPad_Repeat( rPad.D ) )	// 下
		{
			SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_UI_CSL);

			// Moving down from row 4 reaches the system row, and moving down from the system row
			// wraps to row 0.
			m_SelectPosY++;
			if ( m_SelectPosY == 5 )
			{
				// With buttons 0–2 hidden, columns 0–2 skip the system row and wrap straight to
				// row 0.
				if (m_SelectCategory == (rLanguageSettings.language == rLanguageType.JP ? 2 : 0)
					|| m_SelectCategory == (rLanguageSettings.language == rLanguageType.JP ? 3 : 1))
				{
					if (m_SelectPosX >= 0 && m_SelectPosX <= 2)
					{
						m_SelectPosY = 0;
					}
				}

				// Uses the same ten-to-seven column mapping as the upward wrap; for example,
				// column 8 on row 4 moves down onto system button 6.
				if ( m_SelectPosY == 5 )
				{
					if ( m_SelectPosX == 4 )
					{
						m_SelectPosX = 3;
					}
					else if ( m_SelectPosX == 5 || m_SelectPosX == 6 )
					{
						m_SelectPosX = 4;
					}
					else if ( m_SelectPosX == 7 )
					{
						m_SelectPosX = 5;
					}
					else if ( m_SelectPosX == 8 || m_SelectPosX == 9 )
					{
						m_SelectPosX = 6;
					}
				}
			}
			else if ( m_SelectPosY == 6 )
			{
				// Wrapping from the system row to row 0 spreads the column back out; for example,
				// button 4 returns to column 5.
				m_SelectPosY = 0;
				if ( m_SelectPosX == 3 )
				{
					m_SelectPosX = 3;
				}
				else if ( m_SelectPosX == 4 )
				{
					m_SelectPosX = 5;
				}
				else if ( m_SelectPosX == 5 )
				{
					m_SelectPosX = 7;
				}
				else if ( m_SelectPosX == 6 )
				{
					m_SelectPosX = 8;
				}
			}
			UpdateSelectButton();
		}
		else if ( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.X ) )
		{
			// The X key deletes through button 4, but only while that button is enabled, which
			// SystemButtonUpdate ties to m_NowPos being above 0. Otherwise the error sound plays.
			if ( m_ButtonSetSystem[4].GetInterractable() == false )
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE( ( int )DF.SE_NG );
				return;
			}

			OnSystemButton( 4 );
			return;
		}
		else if ( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.Y ) )	// ランダム
		{
			// The Y key loads a random name through button 5, if that button is enabled.
			if ( m_ButtonSetSystem[5].GetInterractable() == false )
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE( ( int )DF.SE_NG );
				return;
			}

			OnSystemButton( 5 );
			return;
		}
		else if ( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.B ) )
		{
			// Cancel is only reported; m_SetNames and m_NowPos stay as they are.
			SingletonMonoBehaviour<GameSystem>.I.PressFlagInit();
			onCancel = true;
			return;
		}
		else if ( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( rPad.Start ) )	// 決定
		{
			// Start confirms through button 6, which is enabled only when at least one symbol is
			// set. onOk is returned without changing any state.
			if ( m_ButtonSetSystem[6].GetInterractable() == false )
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE( ( int )DF.SE_NG );
				return;
			}

			onOk = true;
			return;
		}
		else if ( SingletonMonoBehaviour<GameSystem>.I.GetPad_Trigger( eKeyConfig.A ) )
		{
			SingletonMonoBehaviour<GameSystem>.I.PressFlagInit();

			// The A key acts on the button under the cursor. If that key or system button is
			// disabled, control reaches the error sound at the end of this branch.
			if ( m_SelectPosY == 0 && m_ButtonSet1[m_SelectPosX].GetInterractable() )
			{
				// Cell index = column + row * 10. For example, column 3 of row 2 is cell 23, whose
				// base label is at index 92 of the current table.
				OnButton( m_SelectPosX + m_SelectPosY * 10 );
				return;
			}
			else if ( m_SelectPosY == 1 && m_ButtonSet2[m_SelectPosX].GetInterractable() )
			{
				OnButton( m_SelectPosX + m_SelectPosY * 10 );
				return;
			}
			else if ( m_SelectPosY == 2 && m_ButtonSet3[m_SelectPosX].GetInterractable() )
			{
				OnButton( m_SelectPosX + m_SelectPosY * 10 );
				return;
			}
			else if ( m_SelectPosY == 3 && m_ButtonSet4[m_SelectPosX].GetInterractable() )
			{
				OnButton( m_SelectPosX + m_SelectPosY * 10 );
				return;
			}
			else if ( m_SelectPosY == 4 && m_ButtonSet5[m_SelectPosX].GetInterractable() )
			{
				OnButton( m_SelectPosX + m_SelectPosY * 10 );
				return;
			}
			else if ( m_SelectPosY == 5 && m_ButtonSetSystem[m_SelectPosX].GetInterractable() )
			{
				// Columns 0–2 toggle the last symbol between its base and the form in slot 1, 2 or
				// 3. The interactable check above ensures such a form exists and that m_NowPos is
				// above 0.
				if ( m_SelectPosX == 0 )
				{
					// pos is the last set symbol. m_NowPos points one past it, unless all seven
					// slots are full, in which case slot 6 itself is used.
					int pos = m_NowPos;
					if ( m_SetNames[pos] == SystemTextLabel.NONE && pos > 0 )
					{
						pos--;
					}
					// name1 is the slot-1 form when the symbol is a base form. name2 is the base
					// when the symbol is already a slot-1 form, so pressing again switches back.
					SystemTextLabel name1 = GetStringIndex( m_SetNames[pos], 0, 1 );
					SystemTextLabel name2 = GetStringIndex( m_SetNames[pos], 1, 0 );
					if ( name1 != SystemTextLabel.NONE || name2 != SystemTextLabel.NONE )
					{
						if ( name1 != SystemTextLabel.NONE )
						{
							m_SetNames[pos] = name1;
						}
						// If both lookups succeed, name2 is written last and takes effect.
						if ( name2 != SystemTextLabel.NONE )
						{
							m_SetNames[pos] = name2;
						}
						SingletonMonoBehaviour<SoundManager>.I.PlaySE( ( int )DF.SE_OK );
						// Redraws the name, then re-evaluates which conversions the new symbol
						// allows.
						WrappingText.SetTextEx( m_NameText, GetSettingName(), true );
						SystemButtonUpdate();
						return;
					}
				}
				else if ( m_SelectPosX == 1 )
				{
					int pos = m_NowPos;
					if ( m_SetNames[pos] == SystemTextLabel.NONE && pos > 0 )
					{
						pos--;
					}
					// Button 1 performs the same switch using slot 2.
					SystemTextLabel name1 = GetStringIndex( m_SetNames[pos], 0, 2 );
					SystemTextLabel name2 = GetStringIndex( m_SetNames[pos], 2, 0 );
					if ( name1 != SystemTextLabel.NONE || name2 != SystemTextLabel.NONE )
					{
						if ( name1 != SystemTextLabel.NONE )
						{
							m_SetNames[pos] = name1;
						}
						if ( name2 != SystemTextLabel.NONE )
						{
							m_SetNames[pos] = name2;
						}
						SingletonMonoBehaviour<SoundManager>.I.PlaySE( ( int )DF.SE_OK );
						WrappingText.SetTextEx( m_NameText, GetSettingName(), true );
						SystemButtonUpdate();
						return;
					}
				}
				else if ( m_SelectPosX == 2 )
				{
					int pos = m_NowPos;
					if ( m_SetNames[pos] == SystemTextLabel.NONE && pos > 0 )
					{
						pos--;
					}
					// Button 2 performs the same switch using slot 3.
					SystemTextLabel name1 = GetStringIndex( m_SetNames[pos], 0, 3 );
					SystemTextLabel name2 = GetStringIndex( m_SetNames[pos], 3, 0 );
					if ( name1 != SystemTextLabel.NONE || name2 != SystemTextLabel.NONE )
					{
						if ( name1 != SystemTextLabel.NONE )
						{
							m_SetNames[pos] = name1;
						}
						if ( name2 != SystemTextLabel.NONE )
						{
							m_SetNames[pos] = name2;
						}
						SingletonMonoBehaviour<SoundManager>.I.PlaySE( ( int )DF.SE_OK );
						WrappingText.SetTextEx( m_NameText, GetSettingName(), true );
						SystemButtonUpdate();
						return;
					}
				}
				else if ( m_SelectPosX == 3 )
				{
					// Button 3 writes BUTTON_KEYBOARD_06_07 at m_NowPos and advances like a key
					// press. Once all seven slots are set, it overwrites slot 6.
					SingletonMonoBehaviour<SoundManager>.I.PlaySE( ( int )DF.SE_OK );
					m_SetNames[m_NowPos] = SystemTextLabel.BUTTON_KEYBOARD_06_07;
					m_NowPos++;
					if ( m_NowPos >= m_SetNames.Length )
					{
						m_NowPos = m_SetNames.Length - 1;
					}
					SystemButtonUpdate();
					WrappingText.SetTextEx( m_NameText, GetSettingName(), true );
					return;
				}
				else if ( m_SelectPosX == 6 )
				{
					// Pressing A on button 6 confirms in the same way as Start.
					onOk = true;
					return;
				}
				// Also reached on buttons 4 and 5, whose actions run from the X and Y keys, and
				// when a conversion finds no form. No sound plays on this path.
				return;
			}

			// A disabled key or system button under the cursor gives the error sound.
			SingletonMonoBehaviour<SoundManager>.I.PlaySE( ( int )DF.SE_NG );
			return;
		}

	}

	private void OnSystemButton( int no )
	{
		// Delete clears the last set symbol and leaves m_NowPos on that now empty slot, so the
		// next key press refills it.
		if ( no == 4 )
		{
			if ( m_NowPos >= 0 )
			{
				SingletonMonoBehaviour<SoundManager>.I.PlaySE( ( int )DF.SE_CANCEL );
				// Walks back from m_NowPos to the first filled slot. With three symbols and
				// m_NowPos 3, slot 3 is empty, so m_NowPos drops to 2 and slot 2 is cleared. With
				// seven symbols and m_NowPos 6, slot 6 is cleared at once.
				while ( m_NowPos >= 0 )
				{
					if ( m_SetNames[m_NowPos] != SystemTextLabel.NONE )
					{
						m_SetNames[m_NowPos] = SystemTextLabel.NONE;
						break;
					}
					m_NowPos--;
				}
				// With nothing set, the walk ends at -1 and is pulled back to 0, keeping m_NowPos
				// a valid index.
				if ( m_NowPos < 0 )
				{
					m_NowPos = 0;
				}
				SystemButtonUpdate();
				WrappingText.SetTextEx( m_NameText, GetSettingName(), true );
			}
		}
		if ( no == 5 )
		{
			SingletonMonoBehaviour<SoundManager>.I.PlaySE( ( int )DF.SE_OK );
			// Random replaces the whole entry. A name chosen for m_CharaTribe becomes m_SaveName
			// and is then parsed character by character into labels.
			RandomNameLabel nameIndex = SingletonMonoBehaviour<GlobalParam>.I.GetRandomName( m_CharaTribe );
			m_SaveName = ExcelDBController.GetData( nameIndex ).CharaName.Get();
			SaveNameToLabel();
			// Recomputes the system buttons for the new last symbol before redrawing the name.
			SystemButtonUpdate();
			WrappingText.SetTextEx( m_NameText, GetSettingName(), true );
		}
	}

	// 名前を文字配列に変換する
	private void SaveNameToLabel()
	{
		// Clears all seven slots and restarts at slot 0, so the previous entry is fully replaced.
		for (int i = 0; i < m_SetNames.Length; i++)
		{
			m_SetNames[i] = SystemTextLabel.NONE;
		}
		m_NowPos = 0;
		// Walks m_SaveName one UTF-16 char at a time, so m_SaveName must not be null here.
		// Characters with no label are skipped and leave no gap.
		for (int i = 0; i < m_SaveName.Length; i++)
		{
			string ch = m_SaveName.Substring(i, 1);
			SystemTextLabel name = GetStringIndex(ch);
			if (name != SystemTextLabel.NONE)
			{
				m_SetNames[m_NowPos] = name;
				m_NowPos++;
				// Past seven symbols m_NowPos stays at 6, so each extra character overwrites slot
				// 6. A nine-character name keeps its first six characters and ends with the ninth.
				if (m_NowPos >= m_SetNames.Length)
				{
					m_NowPos = m_SetNames.Length - 1;
				}
			}
		}
	}

	public void Initialize(string selectName, RandomNameLabel randomName, CharaTribeLabel charaTribe)
	{
		m_SaveName = selectName;
		// An empty or null selectName is replaced by the text of randomName, so the entry opens
		// with that name.
		if (string.IsNullOrEmpty(selectName))
		{
			m_SaveName = ExcelDBController.GetData(randomName).CharaName.Get();
			SaveNameToLabel();
		}
		// Kept for later random picks made through button 5.
		m_CharaTribe = charaTribe;

		// Four labels per key, so 200 labels give 50 keys. These counts must be set before the
		// SaveNameToLabel call below, because GetStringIndex scans only this many keys per table.
		m_ButtonName1Max = m_ButtonName1.Length / 4;	// 4つで１つの文字
		m_ButtonName2Max = m_ButtonName2.Length / 4;	// 4つで１つの文字
		m_ButtonName3Max = m_ButtonName3.Length / 4;	// 4つで１つの文字
		m_ButtonName4Max = m_ButtonName4.Length / 4;	// 4つで１つの文字

		// The cursor starts on column 9 of row 0.
		m_SelectPosX = 9;
		m_SelectPosY = 0;

		// シーン名
		m_SceneName.Initialize( SystemTextLabel.TXT_SCENE_CHARA_NAMEENTRY );
		// The scene title shows the name-entry caption and starts its own animation.
		m_SceneName.StartAnimation();

		// カテゴリ
		m_SelectCategory = 0;
		// Category 0 is the first table in Japanese and m_ButtonName3 otherwise.
		SelectCategory();

		// 現在名前
		SaveNameToLabel();


		WrappingText.SetLanguageText( m_NameLabel, SystemTextLabel.TXT_INFO_LABEL_NAME, true );
		// Shows the parsed name, followed by the cursor mark while slots remain.
		WrappingText.SetTextEx( m_NameText, GetSettingName(), true );

		// System button captions. Buttons 4–6 also receive the icon of the pad key that triggers
		// them.
		m_ButtonSetSystem[0].SetText( SystemTextLabel.BUTTON_KEYBOARD_06_01 );
		m_ButtonSetSystem[1].SetText( SystemTextLabel.BUTTON_KEYBOARD_06_02 );
		m_ButtonSetSystem[2].SetText( SystemTextLabel.BUTTON_KEYBOARD_06_03 );
		m_ButtonSetSystem[3].SetText( SystemTextLabel.BUTTON_KEYBOARD_06_04 );
		m_ButtonSetSystem[4].SetText( SystemTextLabel.BUTTON_KEYBOARD_06_05 );
		m_ButtonSetSystem[5].SetText( SystemTextLabel.BUTTON_KEYBOARD_06_09 );   // ランダムに
		m_ButtonSetSystem[6].SetText( SystemTextLabel.BUTTON_KEYBOARD_06_06 );   // けってい
		// ボタンの文字
		// KeyIcon ナントカするにはコードで変更するしかない
		m_ButtonSetSystem[4].SetKeyIcon( DF.GetKeyIcon( eKeyConfig.X ) );   // 消す
		m_ButtonSetSystem[5].SetKeyIcon( DF.GetKeyIcon( eKeyConfig.Y ) );   // ランダム
		// Confirm uses a fixed icon; delete and random take theirs from the current key config.
		m_ButtonSetSystem[6].SetKeyIcon( KeyIconLabel.P );   // けってい

		// Same highlight pass as UpdateSelectButton: only the button at (m_SelectPosX,
		// m_SelectPosY) is animated.
		for ( int i = 0; i < m_ButtonSetSystem.Length; ++i )
		{
			m_ButtonSetSystem[i].SetSelectAnimation( m_SelectPosY == 5 && m_SelectPosX == i );
		}
		for ( int i = 0; i < 10; ++i )
		{
			m_ButtonSet1[i].SetSelectAnimation( m_SelectPosY == 0 && m_SelectPosX == i );
			m_ButtonSet2[i].SetSelectAnimation( m_SelectPosY == 1 && m_SelectPosX == i );
			m_ButtonSet3[i].SetSelectAnimation( m_SelectPosY == 2 && m_SelectPosX == i );
			m_ButtonSet4[i].SetSelectAnimation( m_SelectPosY == 3 && m_SelectPosX == i );
			m_ButtonSet5[i].SetSelectAnimation( m_SelectPosY == 4 && m_SelectPosX == i );
		}

		// Fills the key captions for category 0 and sets the system button states. This relies on
		// m_SetNames and m_NowPos from the parse above.
		UpdateButtonText();
	}

	// カテゴリの同期
	public void SelectCategory()
	{
		// カテゴリ切り替え
		if ( rLanguageSettings.language == rLanguageType.JP )
		{
			// Builds one category button per caption in the language's order, then restores the
			// highlight on m_SelectCategory. Only the caption order differs by language.
			m_UICategory.Initialize( m_CategoryArray_jp.Length );
			for ( var cnt = 0; cnt < m_CategoryArray_jp.Length; cnt++ )
			{
				m_UICategory.SetButtonText( m_CategoryArray_jp[cnt], false );
			}
		}
		else
		{
			m_UICategory.Initialize( m_CategoryArray_en.Length );
			for ( var cnt = 0; cnt < m_CategoryArray_en.Length; cnt++ )
			{
				m_UICategory.SetButtonText( m_CategoryArray_en[cnt], false );
			}
		}
		m_UICategory.StartAnimation();
		m_UICategory.SetButtonActive( m_SelectCategory );
	}
	public void UpdateButtonText()
	{
		// Each of the four checks picks one table for the current category. The ternaries encode
		// the language order; for example, category 2 shows m_ButtonName1 outside Japanese.
		if ( m_SelectCategory == ( rLanguageSettings.language == rLanguageType.JP ? 0 : 2 ) )
		{
			for ( int i = 0; i < 10; ++i )
			{
				// Only slot 0 of each key is shown: column i of row r reads index (i + r * 10) *
				// 4.
				m_ButtonSet1[i].SetText( m_ButtonName1[i * 4] );
				m_ButtonSet2[i].SetText( m_ButtonName1[( i + 10 ) * 4] );
				m_ButtonSet3[i].SetText( m_ButtonName1[( i + 20 ) * 4] );
				m_ButtonSet4[i].SetText( m_ButtonName1[( i + 30 ) * 4] );
				m_ButtonSet5[i].SetText( m_ButtonName1[( i + 40 ) * 4] );
			}
			// Tables 1 and 2 have alternate forms, so system buttons 0–2 are shown.
			m_ButtonSetSystem[0].SetActive( true );
			m_ButtonSetSystem[1].SetActive( true );
			m_ButtonSetSystem[2].SetActive( true );
		}
		if ( m_SelectCategory == ( rLanguageSettings.language == rLanguageType.JP ? 1 : 3 ) )
		{
			for ( int i = 0; i < 10; ++i )
			{
				m_ButtonSet1[i].SetText( m_ButtonName2[i * 4] );
				m_ButtonSet2[i].SetText( m_ButtonName2[( i + 10 ) * 4] );
				m_ButtonSet3[i].SetText( m_ButtonName2[( i + 20 ) * 4] );
				m_ButtonSet4[i].SetText( m_ButtonName2[( i + 30 ) * 4] );
				m_ButtonSet5[i].SetText( m_ButtonName2[( i + 40 ) * 4] );
			}
			m_ButtonSetSystem[0].SetActive( true );
			m_ButtonSetSystem[1].SetActive( true );
			m_ButtonSetSystem[2].SetActive( true );
		}
		if ( m_SelectCategory == ( rLanguageSettings.language == rLanguageType.JP ? 2 : 0 ) )
		{
			for ( int i = 0; i < 10; ++i )
			{
				m_ButtonSet1[i].SetText( m_ButtonName3[i * 4] );
				m_ButtonSet2[i].SetText( m_ButtonName3[( i + 10 ) * 4] );
				m_ButtonSet3[i].SetText( m_ButtonName3[( i + 20 ) * 4] );
				m_ButtonSet4[i].SetText( m_ButtonName3[( i + 30 ) * 4] );
				m_ButtonSet5[i].SetText( m_ButtonName3[( i + 40 ) * 4] );
			}
			// Tables 3 and 4 have none, so buttons 0–2 are hidden, and FrameUpdate keeps the
			// cursor off them in these categories.
			m_ButtonSetSystem[0].SetActive( false );
			m_ButtonSetSystem[1].SetActive( false );
			m_ButtonSetSystem[2].SetActive( false );
		}
		if ( m_SelectCategory == ( rLanguageSettings.language == rLanguageType.JP ? 3 : 1 ) )
		{
			for ( int i = 0; i < 10; ++i )
			{
				m_ButtonSet1[i].SetText( m_ButtonName4[i * 4] );
				m_ButtonSet2[i].SetText( m_ButtonName4[( i + 10 ) * 4] );
				m_ButtonSet3[i].SetText( m_ButtonName4[( i + 20 ) * 4] );
				m_ButtonSet4[i].SetText( m_ButtonName4[( i + 30 ) * 4] );
				m_ButtonSet5[i].SetText( m_ButtonName4[( i + 40 ) * 4] );
			}
			m_ButtonSetSystem[0].SetActive( false );
			m_ButtonSetSystem[1].SetActive( false );
			m_ButtonSetSystem[2].SetActive( false );
		}

		// Showing or hiding buttons does not change whether they are interactable, so those states
		// are recomputed here.
		SystemButtonUpdate();
	}

	public void SystemButtonUpdate()
	{
		// The conversion buttons look at the last set symbol. m_NowPos above 0 guarantees that at
		// least one symbol exists.
		if ( m_NowPos > 0 )
		{
			int pos = m_NowPos;
			if ( m_SetNames[pos] == SystemTextLabel.NONE && pos > 0 )
			{
				pos--;
			}
			// Buttons 0, 1 and 2 are enabled when the symbol has a slot 1, 2 or 3 form, or already
			// is such a form and can switch back to its base.
			SystemTextLabel name1 = GetStringIndex( m_SetNames[pos], 0, 1 );
			SystemTextLabel name2 = GetStringIndex( m_SetNames[pos], 1, 0 );
			SystemTextLabel name3 = GetStringIndex( m_SetNames[pos], 0, 2 );
			SystemTextLabel name4 = GetStringIndex( m_SetNames[pos], 2, 0 );
			SystemTextLabel name5 = GetStringIndex( m_SetNames[pos], 0, 3 );
			SystemTextLabel name6 = GetStringIndex( m_SetNames[pos], 3, 0 );
			m_ButtonSetSystem[0].SetInterractable( name1 != SystemTextLabel.NONE || name2 != SystemTextLabel.NONE );
			m_ButtonSetSystem[1].SetInterractable( name3 != SystemTextLabel.NONE || name4 != SystemTextLabel.NONE );
			m_ButtonSetSystem[2].SetInterractable( name5 != SystemTextLabel.NONE || name6 != SystemTextLabel.NONE );
		}
		else
		{
			// With no symbols there is nothing to convert.
			m_ButtonSetSystem[0].SetInterractable( false );
			m_ButtonSetSystem[1].SetInterractable( false );
			m_ButtonSetSystem[2].SetInterractable( false );
		}
		// Delete and confirm need at least one symbol. Buttons 3 and 5 are never changed here.
		m_ButtonSetSystem[4].SetInterractable( m_NowPos > 0 );
		m_ButtonSetSystem[6].SetInterractable( m_NowPos > 0 );
	}

	private void OnButton( int no )
	{
		// Writes the base label of cell no from the current category's table into slot m_NowPos,
		// then advances.
		SingletonMonoBehaviour<SoundManager>.I.PlaySE( ( int )DF.SE_OK );

		// For a category in 0–3, exactly one of the four conditions holds in either language.
		if ( m_SelectCategory == ( rLanguageSettings.language == rLanguageType.JP ? 0 : 2 ) )
		{
			m_SetNames[m_NowPos] = m_ButtonName1[no * 4];
		}
		if ( m_SelectCategory == ( rLanguageSettings.language == rLanguageType.JP ? 1 : 3 ) )
		{
			m_SetNames[m_NowPos] = m_ButtonName2[no * 4];
		}
		if ( m_SelectCategory == ( rLanguageSettings.language == rLanguageType.JP ? 2 : 0 ) )
		{
			m_SetNames[m_NowPos] = m_ButtonName3[no * 4];
		}
		if ( m_SelectCategory == ( rLanguageSettings.language == rLanguageType.JP ? 3 : 1 ) )
		{
			m_SetNames[m_NowPos] = m_ButtonName4[no * 4];
		}

		m_NowPos++;
		// Clamped at 6: with seven symbols set, a further key replaces the last symbol.
		if ( m_NowPos >= m_SetNames.Length )
		{
			m_NowPos = m_SetNames.Length - 1;
		}

		// Conversion availability follows the new last symbol; the text is redrawn afterwards.
		SystemButtonUpdate();
		WrappingText.SetTextEx( m_NameText, GetSettingName(), true );
	}

	private void UpdateSelectButton()
	{
		// Turns the select animation on for the one button at the cursor and off for all others.
		// Row 5 indexes the system buttons by column.
		for ( int i = 0; i < m_ButtonSetSystem.Length; ++i )
		{
			m_ButtonSetSystem[i].SetSelectAnimation( m_SelectPosY == 5 && m_SelectPosX == i );
		}
		for ( int i = 0; i < 10; ++i )
		{
			m_ButtonSet1[i].SetSelectAnimation( m_SelectPosY == 0 && m_SelectPosX == i );
			m_ButtonSet2[i].SetSelectAnimation( m_SelectPosY == 1 && m_SelectPosX == i );
			m_ButtonSet3[i].SetSelectAnimation( m_SelectPosY == 2 && m_SelectPosX == i );
			m_ButtonSet4[i].SetSelectAnimation( m_SelectPosY == 3 && m_SelectPosX == i );
			m_ButtonSet5[i].SetSelectAnimation( m_SelectPosY == 4 && m_SelectPosX == i );
		}
	}
}
