/*
 * Shows or hides one UI animation object. Initialize hides it. StartFunc activates its GameObject
 * and starts an alpha-in animation, calling Skip on the result. EndFunc disables the animation and
 * deactivates the object.
 */
using lorriMex;
using UnityEngine;
using UnityEngine.UI;

public class Load_UIMain : MonoBehaviour
{
	////////////////////

	public void Initialize()
	{
		EndFunc();
	}
	public void StartFunc()
	{
		RLib.SetSelfActive(m_UIAnimation.gameObject, true);
		m_UIAnimation.StartAnimation(eUIAnimation.ALPHA_IN, 1.0f, 1.0f, 1.0f).Skip();
	}
	public void EndFunc()
	{
		m_UIAnimation.SetDisable();
		RLib.SetSelfActive(m_UIAnimation.gameObject, false);
	}

	///////////////////////////////////////////

	[SerializeField] private UIAnimation m_UIAnimation;
}
