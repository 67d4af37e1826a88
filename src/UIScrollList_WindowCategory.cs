/*
 * A category bar made of a fixed pool of icon slots and two L2/R2 key icons, shown and hidden
 * through CanvasGroup alpha. Initialize empties the pool, and each AddCategory fills the next slot
 * in order. SetSelect highlights one of the filled slots.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

public class UIScrollList_WindowCategory : MonoBehaviour
{
	[SerializeField]
	private CanvasGroup m_CanvasGroup;

	[SerializeField]
	private UIScrollList_WindowCategoryIcon[] m_LR;

	[SerializeField]
	private UIScrollList_WindowCategoryIcon[] m_Icon;
	/// <summary>
	/// Count of filled slots, which is also the index of the next slot to fill. Between Initialize
	/// calls, no more AddCategory calls may be made than there are slots in m_Icon.
	/// </summary>
	private int m_IconNum;

	// 初期化
	public void Initialize()
	{
		SetActive(true);

		m_IconNum = 0;
		for(int i = 0; i < m_Icon.Length; i++)
		{
			if(m_Icon[i].gameObject.activeSelf == true)
			{
				m_Icon[i].gameObject.SetActive(false);
			}
		}

		m_LR[0].SetKeyIconImage(eKeyConfig.L2);
		m_LR[1].SetKeyIconImage(eKeyConfig.R2);
	}

	// アクティブ
	public void SetActive(bool flag)
	{
		// Only the alpha changes; GetActive reads gameObject.activeSelf, which this method does
		// not change.
		m_CanvasGroup.alpha	= (flag ? 1 : 0);
	}

	public void SetActiveLRImage(bool flag)
	{
		for(int i = 0; i < m_LR.Length; i++)
		{
			RLib.SetSelfActive(m_LR[i].gameObject, flag);
		}
	}

	public bool GetActive()
	{
		return gameObject.activeSelf;
	}

	public void AddCategory(BaseIconLabel icon_label)
	{
		// アイコンにセット
		if(m_Icon[m_IconNum].gameObject.activeSelf == false)
		{
			m_Icon[m_IconNum].gameObject.SetActive(true);
		}

		m_Icon[m_IconNum].SetIconImage(icon_label);
		m_Icon[m_IconNum].SelectImageEnable(false,true);

		// 次へ
		m_IconNum++;
	}

	public void AddCategory(string icon_name)
	{
		// アイコンにセット
		if(m_Icon[m_IconNum].gameObject.activeSelf == false)
		{
			m_Icon[m_IconNum].gameObject.SetActive(true);
		}

		m_Icon[m_IconNum].SetIconImage(icon_name);
		m_Icon[m_IconNum].SelectImageEnable(false,true);

		// 次へ
		m_IconNum++;
	}

	// 選択中アイコンを示す
	public void SetSelect(int pos)
	{
		for(int i = 0; i < m_IconNum; i++)
		{
			// A pos outside 0..m_IconNum-1 leaves every filled icon unselected and dimmed.
			m_Icon[i].SelectImageEnable(i==pos,true);
		}
	}
}
