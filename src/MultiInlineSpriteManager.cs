using lorriMex;
using TMPro;
using UnityEngine;

/// <summary>
/// Holds one sprite asset of inline key icons per input device, in eInlineSpriteType order, and
/// gives text the one for the pad type in use (SpriteAssetSwap, UIManualPage).
/// </summary>
public class MultiInlineSpriteManager : SingletonMonoBehaviour<MultiInlineSpriteManager>
{
	[SerializeField, EnumListLabel(typeof(eInlineSpriteType))]
	private TMP_SpriteAsset[] m_SpriteAssetList = new TMP_SpriteAsset[(int)eInlineSpriteType.MAX];

	public TMP_SpriteAsset GetSpriteAsset()
	{
		switch (GamePadTypeManager.gamePadType)
		{
			case GamePadType.Xbox:	return m_SpriteAssetList[(int)eInlineSpriteType.XBOX];
			case GamePadType.PS4:	return m_SpriteAssetList[(int)eInlineSpriteType.PS4];
			case GamePadType.PS5:	return m_SpriteAssetList[(int)eInlineSpriteType.PS5];
			default:				return m_SpriteAssetList[(int)eInlineSpriteType.KEY_BOARD];
		}
	}
}
