/*
 * Shows the turn-change effect. Two turn numbers are split into decimal digits, each digit picks a
 * sprite from m_ImageNum, and the animator picks its variant by whether the tens digit changes.
 */
using lorriMex;
using UnityEngine;
using UnityEngine.UI;

public class Battle_StageTurn : MonoBehaviour
{
	[SerializeField]
	private Animator m_Animator;

	[SerializeField]
	private Sprite[] m_ImageNum;

	[SerializeField]
	private Image[] m_TextNew;

	[SerializeField]
	private Image[] m_TextNow;

	private void Awake()
	{
		SetDisable();
	}

	public void StartAnimation(int now_turn, int new_turn)
	{
		// Index 0 of each image array takes the ones digit and index 1 the tens. For now_turn 9
		// and new_turn 10 this gives tens 0 and 1, ones 9 and 0. A turn of 100 or more yields a
		// tens value of 10 or more, which still indexes m_ImageNum directly.
		int num = now_turn / 10;
		int num2 = now_turn - num * 10;
		int num3 = new_turn / 10;
		int num4 = new_turn - num3 * 10;
		m_TextNew[0].sprite = m_ImageNum[num4];
		m_TextNew[1].sprite = m_ImageNum[num3];
		m_TextNow[0].sprite = m_ImageNum[num2];
		m_TextNow[1].sprite = m_ImageNum[num];
		RLib.SetSelfActive(m_Animator.gameObject, true);
		// True only when the tens digit differs, as in the 9 to 10 case.
		m_Animator.SetBool("AnimType01", num != num3);
	}

	public void SetDisable()
	{
		RLib.SetSelfActive(m_Animator.gameObject, false);
	}
}
