/*
 * Drives one or more gauge masks from a percentage between 0 and 100, turning it into a pixel
 * width out of this RectTransform's width. Integer current and maximum values are first turned
 * into a percentage. Overloads without an index act on mask 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace lorriMex
{
	public class UIGauge : MonoBehaviour
	{
		[SerializeField] private CanvasGroup m_CanvasGroup;
		[SerializeField] private RectTransform m_RectTransform;

		[SerializeField] private List<UIGaugeMask> m_GaugeMask = new List<UIGaugeMask>();

		[Range(0f, 100f)]
		public float rangeParam = 50f;

		public float guageMin = 0f;

		public bool debugUseParam = false;

		private void OnValidate()
		{
			// While editing, previews rangeParam on mask 0 when debugUseParam is set.
			if (Application.isEditor && !Application.isPlaying)
			{
				if (debugUseParam)
				{
					SetGauge(rangeParam);
				}
			}
		}

		private void Awake()
		{
			Initialize();
			SetActive(false);
		}

		public void Initialize()
		{
			if (m_RectTransform == null)
			{
				m_RectTransform = GetComponent<RectTransform>();
			}
			for (int i = 0; i < m_GaugeMask.Count; i++)
			{
				m_GaugeMask[i].Initialize(m_RectTransform.sizeDelta.x);
			}
		}

		public void SetActive(bool flag)
		{
			m_CanvasGroup.alpha = (flag ? 1 : 0);
			// Hiding also disables every mask image. Showing does not re-enable them; SetGauge
			// does that for each mask.
			if (!flag)
			{
				for (int i = 0; i < m_GaugeMask.Count; i++)
				{
					m_GaugeMask[i].SetActive(flag);
				}
			}
		}

		public void SetActive(int no, bool flag)
		{
			m_GaugeMask[no].SetActive(flag);
		}

		public void SetColor(SetColorLabel color_label)
		{
			SetColor(0, color_label);
		}

		public void SetColor(int no, SetColorLabel color_label)
		{
			TMPro.TMP_ColorGradient gradient = GlobalParam.I.GetColorGradient(color_label);
			m_GaugeMask[no].SetColor(gradient.topLeft, gradient.topRight);
		}

		public void SetGauge(int now, int max)
		{
			SetGauge(0, now, max);
		}

		public void SetGauge(int no, int now, int max)
		{
			// For example, 30 of 120 gives 25. A now at or above max gives 100, so max 0 with a
			// positive now shows full. A positive now that still yields 0 percent shows as 0.1.
			float range = ((float)now / (float)max) * 100.0f;
			if (now <= 0)
			{
				range = 0.0f;
			}
			else if (now >= max)
			{
				range = 100f;
			}
			else if (now > 0 && range <= 0f)
			{
				range = 0.1f;
			}
			SetGauge(no, range);
		}

		public void SetGauge(float range)
		{
			SetGauge(0, range);
		}

		public void SetGauge(int no, float range)
		{
			SetActive(true);
			rangeParam = range;
			// At a width of 200, 25 percent gives 50 pixels. A positive percentage whose width
			// falls below guageMin is raised to guageMin, and 100 or more uses the full width
			// truncated to whole pixels.
			float width = rangeParam * m_RectTransform.sizeDelta.x / 100f;
			if (rangeParam > 0f && width < guageMin)
			{
				width = guageMin;
			}
			if (rangeParam >= 100f)
			{
				width = (int)m_RectTransform.sizeDelta.x;
			}
			m_GaugeMask[no].SetGuage(width);
		}
	}
}
