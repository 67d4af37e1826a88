/*
 * Sets the width of a mask rect to show how full a gauge is, while the image rect keeps the full
 * width set by Initialize.
 */
using UnityEngine;
using UnityEngine.UI;

namespace lorriMex
{
	[System.Serializable]
	public class UIGaugeMask : MonoBehaviour
	{
		[SerializeField] private RectTransform m_MaskRect;

		[SerializeField] private RectTransform m_ImageRect;

		[SerializeField] private Image m_Image;

		[SerializeField] private UIGradient m_Gradient;

		public void Initialize(float set_width)
		{
			Vector2 size = m_MaskRect.sizeDelta;
			size.x = set_width;
			m_MaskRect.sizeDelta = size;

			size = m_ImageRect.sizeDelta;
			size.x = set_width;
			m_ImageRect.sizeDelta = size;
		}

		public void SetActive(bool flag)
		{
			m_Image.enabled = flag;
		}

		public void SetColor(Color color1 , Color color2)
		{
			m_Gradient.SetColor(color1, color2);
			// Toggling enabled twice leaves it at its previous value.
			m_Image.enabled = !m_Image.enabled;
			m_Image.enabled = !m_Image.enabled;
		}

		public void SetGuage(float set_width)
		{
			SetActive(true);
			Vector2 size = m_MaskRect.sizeDelta;
			size.x = set_width;
			// The width never goes below 1, so even an empty gauge keeps a 1-pixel mask with its
			// image enabled.
			if (size.x < 1f)
			{
				size.x = 1f;
			}
			m_MaskRect.sizeDelta = size;
		}
	}
}
