/*
 * Shows an animated image at a character's map position. Start waits for Scene_Battle_Behaviour.R
 * and then hides the image. StartAnimation enables it and restarts "Active" at the character, and
 * Hide stops it and moves it back under the main UI canvas.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Battle_ItemBoxOpen : MonoBehaviour
{
	public		Animator		animator;
	public		Image			image;

	private IEnumerator Start()
	{
		// Hide reads Scene_Battle_Behaviour.R, so it must wait until R exists.
		while( Scene_Battle_Behaviour.R == null ){ yield return null; }

		Hide();
	}

	public void StartAnimation( CharaInfo pChara )
	{
		animator.enabled	= true;
		image.enabled		= true;

		// Normalized time 0.0 restarts the state from its first frame on every call.
		animator.Play( "Active", -1, 0.0f );

		transform.position = Scene_Battle_Behaviour.R.battle.GetMapPosition( pChara );
	}

	public void Hide()
	{
		// アニメーション再生停止
		animator.enabled	= false;
		image.enabled		= false;

		// いちばん奥に
		transform.SetParent( Scene_Battle_Behaviour.R.uiMainCanvas.transform, false );
	}
}
