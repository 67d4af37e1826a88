/*
 * Keeps a registry of UI elements that carry both Japanese and English content, so one call can
 * refresh them all after a language switch. Each UILaungageChange entry is built for one kind of
 * target: an Image with two sprites, a ManualImageLabel with four UIManualImage pages, or a
 * TextMeshProUGUI with an rLanguageText. The AddInfo overloads for images and text apply the
 * current language at once. Every AddInfo overload then updates the entry already registered for
 * that target, or adds a new one tagged with the current scene when SceneBehaviourManager is
 * active. UpdateObject re-applies rLanguageSettings.language to every entry, drops entries tagged
 * with another scene, then asks UIKeyAnnounce to refresh.
 */
using lorriMex;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.UI.Image;

[Serializable]
public class UILaungageChange
{
	public Image image;
	public ManualImageLabel label;
	public TextMeshProUGUI text;
    public eSceneLabel setScene;

    /// <summary>
    /// Index 0 holds the Japanese sprite and index 1 the English one; _UpdateImage picks between
    /// them by that order.
    /// </summary>
    public Sprite[] sprites = new Sprite[2];

	public UILaungageChange(Image _image, Sprite _jp, Sprite _en)
	{
		// Reset runs after the field initializers, so the arrays already exist; it clears all
		// three target kinds and leaves label at NONE, which keeps manual lookups and manual
		// updates from matching an image entry.
		Reset();

		image = _image;
		sprites[0] = _jp;
		sprites[1] = _en;
	}
	public void ResetImage()
    {
		image = null;
		for(int i = 0; i < sprites.Length; i++)
        {
			sprites[i] = null;
		}
	}

	/// <summary>
	/// Indices 0 and 1 are the Japanese pages and 2 and 3 the English ones; _UpdateManual shows the
	/// first pair only while the language is JP.
	/// </summary>
	public UIManualImage[] manual = new UIManualImage[4];
	public UILaungageChange(ManualImageLabel _label, UIManualImage _jp1, UIManualImage _jp2, UIManualImage _en1, UIManualImage _en2)
	{
		Reset();

		label = _label;
		manual[0] = _jp1;
		manual[1] = _jp2;
		manual[2] = _en1;
		manual[3] = _en2;
	}
	public void ResetManual()
    {
		label = ManualImageLabel.NONE;
		for (int i = 0; i < manual.Length; i++)
		{
			manual[i] = null;
		}
	}

	public rLanguageText launguageText = new rLanguageText("") ;
	public UILaungageChange(TextMeshProUGUI _text, rLanguageText _launguageText)
	{
		Reset();

		text = _text;
		// The two strings are copied into the fresh rLanguageText that Reset just created, so a
		// new entry does not hold the caller's object; re-registering through
		// LaungageChange._AddInfo stores the caller's reference instead.
		launguageText.ja = _launguageText.ja;
		launguageText.en = _launguageText.en;
	}
	public void ResetTextMesh()
    {
		text = null;
		launguageText = new rLanguageText("");
    }

	/// <summary>
	/// Nulls every target and payload and sets label to NONE; _RemoveObject calls it on each entry
	/// it drops.
	/// </summary>
	public void Reset()
	{
		ResetTextMesh();
		ResetImage();
		ResetManual();
	}

}

/// <summary>
/// 言語を切り替えてテキストを更新できるクラス
/// 汎用性をもたせるためにclassにしておく
/// </summary>
[Serializable]
public class LaungageChange
{
	/// <summary>
	/// All entries in registration order, searched linearly by the _GetInfo overloads; AddInfo
	/// updates the entry for an already registered target instead of adding a second one.
	/// </summary>
	private List<UILaungageChange> m_LaungageList = new List<UILaungageChange>(1024);
	/// <summary>
	/// Scratch list for _RemoveObject, so entries are collected first and removed afterwards
	/// instead of while iterating m_LaungageList.
	/// </summary>
	private List<UILaungageChange> m_LaungageDeleteList = new List<UILaungageChange>(1024);

	/// <summary>
	/// 登録する
	/// </summary>
	public void AddInfo(Image _object, Sprite jp, Sprite en)
	{
		if (_object == null)
		{
			return;
		}
		// The sprite is applied even if the Image is inactive, whereas later refreshes in
		// _UpdateImage skip inactive images.
		_object.sprite = rLanguageSettings.language == rLanguageType.JP ? jp : en;

		_AddInfo(_object, jp, en);
	}

	//登録する
	private void _AddInfo(Image _object, Sprite jp_sprite, Sprite en_sprite)
	{
		//既に登録されていたら更新して終了
		UILaungageChange pInfo = _GetInfo(_object);
		if (pInfo != null)
		{
			pInfo.sprites[0] = jp_sprite;
			pInfo.sprites[1] = en_sprite;

			return;
		}

		//新規登録
		UILaungageChange new_info = new UILaungageChange(_object, jp_sprite, en_sprite);

		//存在してるなら設定する
		if (SingletonMonoBehaviour<SceneBehaviourManager>.IsActive())
		{
			// Without an active SceneBehaviourManager, setScene keeps the enum's default value,
			// which _RemoveObject later compares against the current scene.
			new_info.setScene = SceneBehaviourManager.I.GetNowSceneLabel();
		}

		m_LaungageList.AddEx(new_info);
	}

	//取得する
	private UILaungageChange _GetInfo(Image image)
	{
		if (image == null)
		{
			return null;
		}
		for (int i = 0; i < m_LaungageList.Count; i++)
		{
			// Matches by reference to the Image component.
			if (m_LaungageList[i].image == image)
			{
				return m_LaungageList[i];
			}
		}
		return null;
	}

	//更新する
	private void _UpdateImage(UILaungageChange pInfo)
	{
		//表示されてなかったらスキップ？
		if (pInfo.image != null && pInfo.image.gameObject.activeInHierarchy)
		{
			// Any language other than JP gets the English sprite at index 1.
			pInfo.image.sprite = rLanguageSettings.language == rLanguageType.JP ? pInfo.sprites[0] : pInfo.sprites[1];
		}
	}

	//登録する
	public void AddInfo(ManualImageLabel _label, UIManualImage _jp1, UIManualImage _jp2, UIManualImage _en1, UIManualImage _en2)
	{
		//既に存在する場合新規登録ではなく更新する
		UILaungageChange pInfo = _GetInfo(_label);
		// For NONE no entry is found, so each NONE registration adds a new entry.
		if (pInfo != null)
		{
			pInfo.manual[0] = _jp1;
			pInfo.manual[1] = _jp2;
			pInfo.manual[2] = _en1;
			pInfo.manual[3] = _en2;
			return;
		}

		//新規追加の場合
		UILaungageChange new_info = new UILaungageChange(_label, _jp1, _jp2, _en1, _en2);

		//存在してるなら設定する
		if (SingletonMonoBehaviour<SceneBehaviourManager>.IsActive())
		{
			new_info.setScene = SceneBehaviourManager.I.GetNowSceneLabel();
		}

		m_LaungageList.AddEx(new_info);
	}

	//取得する
	private UILaungageChange _GetInfo(ManualImageLabel _label)
	{
		if (_label == ManualImageLabel.NONE)
		{
			return null;
		}
		for (int i = 0; i < m_LaungageList.Count; i++)
		{
			if (m_LaungageList[i].label == _label)
			{
				return m_LaungageList[i];
			}
		}
		return null;
	}

	//更新する
	private void _UpdateManual(UILaungageChange pInfo)
	{
		// Image and text entries keep label NONE from Reset, so they skip this loop.
		if(pInfo.label != ManualImageLabel.NONE)
        {
			for(int i = 0; i < 4; i++)
            {
				if(pInfo.manual[i] != null)
                {
					bool active = false;
					// Example: with language JP, pages 0 and 1 become active and 2 and 3 inactive;
					// any other language gives the opposite.
					if(i == 0 || i == 1)
                    {
						active = rLanguageSettings.language == rLanguageType.JP;
					}
					if(i == 2 || i == 3)
					{
						active = rLanguageSettings.language != rLanguageType.JP;
					}
					pInfo.manual[i].gameObject.SetSelfActive(active);
					// Initialize is called on each non-null page, including those just
					// deactivated.
					pInfo.manual[i].Initialize();
				}
            }
        }
	}

	//登録する
	public void AddInfo(TextMeshProUGUI _object, SystemTextLabel label)
	{
		// Resolves the label's rLanguageText from the data table and registers it like the
		// overload below.
		AddInfo(_object, ExcelDBController.GetData(label).text);
	}

	//登録する
	public void AddInfo(TextMeshProUGUI _object, rLanguageText languageText)
	{
		// A null text registers nothing and leaves the component's current text as it is.
		if (languageText == null)
		{
			return;
		}

		_AddInfo(_object, languageText);
	}
	//登録する
	private void _AddInfo(TextMeshProUGUI _object, rLanguageText _text)
	{
		// The text is written before registration, passing the component's own enabled flag as the
		// last argument.
		WrappingText.SetTextEx(_object, _text.Get(), _object.enabled);

		//既に登録されていたら更新して終了
		UILaungageChange pInfo = _GetInfo(_object);
		if (pInfo != null)
		{
			pInfo.launguageText = _text;
			return;
		}

		//新規登録
		UILaungageChange new_info = new UILaungageChange(_object, _text);

		//存在してるなら設定する
		if (SingletonMonoBehaviour<SceneBehaviourManager>.IsActive())
		{
			new_info.setScene = SceneBehaviourManager.I.GetNowSceneLabel();
		}

		m_LaungageList.AddEx(new_info);
	}

	//消す
	public void SubInfo(TextMeshProUGUI _object)
	{
		UILaungageChange pInfo = _GetInfo(_object);
		if (pInfo != null)
		{
			// Removes the entry without calling Reset on it.
			m_LaungageList.Remove(pInfo);
		}
	}

	//取得する
	private UILaungageChange _GetInfo(TextMeshProUGUI _object)
	{
		if (_object == null)
		{
			return null;
		}
		for (int i = 0; i < m_LaungageList.Count; i++)
		{
			if (m_LaungageList[i].text == _object)
			{
				return m_LaungageList[i];
			}
		}
		return null;
	}

	//更新する
	private void _UpdateTextMesh(UILaungageChange pInfo)
	{
		//表示されてなかったらスキップ？
		if (pInfo.text != null && pInfo.text.gameObject.activeInHierarchy)
		{
			// Inactive objects are skipped and keep their old text until a later UpdateObject or
			// AddInfo reaches them.
			WrappingText.SetTextEx(pInfo.text, rLanguageSettings.language == rLanguageType.JP ? pInfo.launguageText.ja : pInfo.launguageText.en, pInfo.text.enabled);
		}
	}

	/// <summary>
	/// 管理しているオブジェクトを更新する
	/// </summary>
	public void UpdateObject()
	{

		// Each entry goes through all three updaters; each updater ignores entries whose target of
		// its kind is null or NONE.
		for (int i = 0; i < m_LaungageList.Count; i++)
		{

			_UpdateTextMesh(m_LaungageList[i]);
			_UpdateImage(m_LaungageList[i]);
			_UpdateManual(m_LaungageList[i]);
		}
		//削除してから手動キー監視を変更する
		_RemoveObject();


		if (SingletonMonoBehaviour<UIKeyAnnounce>.IsActive())
		{
			// << 手動キー監視を変更する
			SingletonMonoBehaviour<UIKeyAnnounce>.I.UpdateInfo();
		}
	}

	//不要な要素を削除する
	private void _RemoveObject()
	{
		// Without an active SceneBehaviourManager nothing is removed here.
		if (!SingletonMonoBehaviour<SceneBehaviourManager>.IsActive())
		{
			return;
		}
		eSceneLabel label = SingletonMonoBehaviour<SceneBehaviourManager>.I.GetNowSceneLabel();

		m_LaungageDeleteList.Clear();
		for (int i = 0; i < m_LaungageList.Count; i++)
		{
			// An entry survives only if its tag equals the current scene label; entries created
			// while no SceneBehaviourManager was active carry the enum's default value.
			if (m_LaungageList[i].setScene != label)
			{
				m_LaungageDeleteList.AddEx(m_LaungageList[i]);
			}
		}
		for (int i = 0; i < m_LaungageDeleteList.Count; i++)
		{
			// Reset clears the entry's references before it leaves the list; each Remove scans
			// m_LaungageList from the start.
			m_LaungageDeleteList[i].Reset();
			m_LaungageList.Remove(m_LaungageDeleteList[i]);
		}
		m_LaungageDeleteList.Clear();

	}




}
