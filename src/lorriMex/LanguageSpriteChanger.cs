/*
 * Swaps one Image's sprite between its Japanese and English versions and remembers the last
 * language applied.
 */
using UnityEngine;
using UnityEngine.UI;

namespace lorriMex
{
	public class LanguageSpriteChanger : MonoBehaviour
	{
		public Image targetImage;

		public Sprite jpSprite;
		public Sprite enSprite;

		private rLanguageType m_SetLanguage = rLanguageType.NONE;

		public void SetLanguage(rLanguageType _setLanguage)
		{
			if (m_SetLanguage == _setLanguage)
			{
				return;
			}

			// A missing image or sprite leaves the old sprite in place, but the language is still
			// recorded.
			if (targetImage != null && jpSprite != null && _setLanguage == rLanguageType.JP)
			{
				targetImage.sprite  = jpSprite;
			}
			if (targetImage != null && enSprite != null && _setLanguage == rLanguageType.EN)
			{
				targetImage.sprite = enSprite;
			}

			m_SetLanguage = _setLanguage;
		}
	}
}
