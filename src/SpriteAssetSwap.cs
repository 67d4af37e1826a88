/*
 * Keeps a TextMeshProUGUI's sprite asset in step with the gamepad type. Each frame it compares the
 * stored type with GamePadTypeManager's, and on the first check or on a change it fetches the
 * sprite asset again from MultiInlineSpriteManager.
 */
using lorriMex;
using TMPro;
using UnityEngine;

public class SpriteAssetSwap : MonoBehaviour {
	public TextMeshProUGUI target;

	private GamePadType iconType;
	private bool isUpdate = true;

	public void UpdateTarget()
	{
		if (target == null)
		{
			target = GetComponent<TextMeshProUGUI>();
		}
		UpdateSpriteAsset();
	}

	void UpdateSpriteAsset()
	{
		if (target != null)
		{

			// SpriteAssetが変わっていたら変える
			if (isUpdate 
				|| iconType!=GamePadTypeManager.gamePadType)
			{
				isUpdate = false;

				iconType = GamePadTypeManager.gamePadType;
				target.spriteAsset =SingletonMonoBehaviour<MultiInlineSpriteManager>.I.GetSpriteAsset();
			}


		}
	}



	// Update is called once per frame
	void Update()
	{
		UpdateSpriteAsset();
	}


}
