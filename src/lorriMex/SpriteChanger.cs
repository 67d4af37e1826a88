/*
 * Shows one sprite from a serialized list on the Image, the SpriteRenderer, or both, whichever sit
 * on this object, and records the index for GetSpriteNo.
 */
using UnityEngine;
using UnityEngine.UI;

namespace lorriMex
{
	[DisallowMultipleComponent]
	public class SpriteChanger : MonoBehaviour
	{
		public Sprite[] spriteList;

		private Image m_Image;

		private SpriteRenderer m_SpriteRenderer;

		private int m_SpriteNo;
		private void Awake()
		{
			m_Image = GetComponent<Image>();
			m_SpriteRenderer = GetComponent<SpriteRenderer>();
		}

		public void ChangeSprite(int no, bool set_native_size = false)
		{
			// Components are fetched again if they are still null, so this also works if it is
			// called before Awake has run.
			if (m_Image == null)
			{
				m_Image = GetComponent<Image>();
			}
			if (m_SpriteRenderer == null)
			{
				m_SpriteRenderer = GetComponent<SpriteRenderer>();
			}
			if (m_Image != null)
			{
				// An index outside spriteList throws. When both components exist, both get the
				// same sprite.
				m_Image.sprite = spriteList[no];
				if (set_native_size)
				{
					m_Image.SetNativeSize();
				}
			}
			if (m_SpriteRenderer != null)
			{
				m_SpriteRenderer.sprite = spriteList[no];
			}

			m_SpriteNo = no;
		}

		//画像全部作る人の為に
		public void SetEnable(bool flag)
		{
			this.gameObject.SetSelfActive(flag);
		}
		//画像全部作る人の為に
		public bool GetEnable()
		{
			return this.gameObject.activeSelf;
		}

		public void SetSpriteEnable(bool flag)
		{
			// Affects only the Image, and only after Awake or ChangeSprite has cached it.
			if (m_Image != null && m_Image.enabled != flag)
			{
				m_Image.enabled = flag;
			}
		}

		public void SetColor(Color color)
		{
			if (m_Image == null)
			{
				m_Image = GetComponent<Image>();
			}
			if (m_SpriteRenderer == null)
			{
				m_SpriteRenderer = GetComponent<SpriteRenderer>();
			}
			if (m_Image != null)
			{
				m_Image.color = color;
			}
		}

		public int GetSpriteNo()
		{
			return m_SpriteNo;
		}
	}
}
