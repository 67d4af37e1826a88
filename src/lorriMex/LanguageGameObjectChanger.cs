/*
 * Switches UI objects between Japanese and English by activating only the objects in the list that
 * matches the requested language.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace lorriMex
{
	public class LanguageGameObjectChanger : MonoBehaviour
	{
		public List<GameObject> jpObjectList;
		public List<GameObject> enObjectList;

		private rLanguageType m_SetLanguage = rLanguageType.NONE;

		public void SetLanguage(rLanguageType _setLanguage)
		{
			// The field starts at NONE, so the first JP or EN call always applies, and later
			// repeats of the same language are skipped.
			if (m_SetLanguage == _setLanguage)
			{
				return;
			}

			for (int i = 0; i < jpObjectList.Count; i++)
			{
				if (jpObjectList[i] != null)
				{
					jpObjectList[i].SetSelfActive(_setLanguage == rLanguageType.JP);
				}
			}

			for (int i = 0; i < enObjectList.Count; i++)
			{
				if (enObjectList[i] != null)
				{
					enObjectList[i].SetSelfActive(_setLanguage == rLanguageType.EN);
				}
			}

			m_SetLanguage = _setLanguage;
		}
	}
}
