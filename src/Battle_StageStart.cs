/*
 * Drives the stage-start banner. Awake hides it, and SetEnable fills the battle number and stage
 * name from the stage table and shows the root. StartAnimation fires the animator trigger, and the
 * key-wait prompt fades in and out on its own.
 */
using lorriMex;
using TMPro;
using UnityEngine;

public class Battle_StageStart : MonoBehaviour
{
	[SerializeField]
	private GameObject m_HideObject;

	[SerializeField]
	private Animator m_Animator;

	[SerializeField]
	private UIAnimation m_KeyWaitAnimation;

	[Header("▼ TextGroup")]
	[SerializeField]
	private TextMeshProUGUI m_TextStageNum;

	[SerializeField]
	private TextMeshProUGUI m_TextStageName;

	private void Awake()
	{
		SetDisable();
	}

	public void SetEnable(StageLabel label)
	{
		Stage data = ExcelDBController.GetData(label);
		WrappingText.SetLanguageText(m_TextStageNum, data.BattleNo);
		WrappingText.SetLanguageText(m_TextStageName, data.StageName);
		RLib.SetSelfActive(m_HideObject, true);
	}

	public void StartAnimation()
	{
		RLib.SetSelfActive(m_HideObject, true);
		m_Animator.SetTrigger("StartTrigger");
	}

	public void StartKeyWait()
	{
		m_KeyWaitAnimation.StartAnimation(eUIAnimation.ALPHA_IN, 1f, 1f, 1f);
	}

	public void EndKeyWait()
	{
		// Fades out only when the prompt's animation type is the fade-in, so calling this without
		// StartKeyWait, or twice, starts nothing.
		if (m_KeyWaitAnimation.GetAnimationType() == eUIAnimation.ALPHA_IN)
		{
			m_KeyWaitAnimation.StartAnimation(eUIAnimation.ALPHA_OUT, 1f, 1f, 1f);
		}
	}

	public void SetDisable()
	{
		RLib.SetSelfActive(m_HideObject, false);
		m_KeyWaitAnimation.SetDisable();
	}
}
