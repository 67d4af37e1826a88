/*
 * Runs the game-over menu buttons. Initialize shows the object and sizes the enable flags to the
 * button array. SetButtonParam gives a button its label and callback, and ButtonInitializeCut1 and
 * ButtonUpdate turn the flags and the selected index into trigger strings. OnButton clicks the
 * chosen button.
 */
using UnityEngine;
using System;

public class Battle_GameOver : MonoBehaviour
{
	[SerializeField]	private	Title_PrefabButton[]	m_Buttons;	

	public void SetDisable()
	{
		// SetSelfActive を呼ばないと子供に対して SetActive が呼ばれ続けるので注意
		lorriMex.RLib.SetSelfActive( gameObject, false );
	}

	//==============================.
	// ボタン設定

	private bool[]		m_ButtonEnable = new bool[2];

	public void Initialize()
	{
		// Replaces the two-slot default so there is one flag per serialized button; all start
		// false, so every button shows "Disabled" until SetButtonEnable turns it on.
		m_ButtonEnable = new bool[m_Buttons.Length];

		lorriMex.RLib.SetSelfActive( gameObject, true );
	}

	//=============================.
	// 設定

	// 設定
	public void SetButtonParam( int pos, SystemTextLabel label, Action callback )
	{
		m_Buttons[pos].SetParam( label );
		m_Buttons[pos].SetButtonCallback( callback );
	}

	// ボタン制御
	public void SetButtonEnable( int pos, bool flag ){ m_ButtonEnable[pos] = flag; }
	public bool GetButtonEnable( int pos ){ return m_ButtonEnable[pos]; }

	public void ButtonInitializeCut1()
	{
		for( int i = 0; i < m_Buttons.Length; i++ )
		{
			m_Buttons[i].SetButtonTrigger( GetButtonEnable(i) == true ? "Normal" : "Disabled" );
		}
	}
	public void ButtonUpdate( int select_pos )
	{
		for( int i = 0; i < m_Buttons.Length; i++ )
		{
			// Exactly one of the three checks holds for each button; if select_pos matches no
			// index, every enabled button gets "Normal".
			if( GetButtonEnable(i) == true && select_pos == i )
			{
				m_Buttons[i].SetButtonTrigger( "Highlighted" );
			}
			if( GetButtonEnable(i) == true && select_pos != i )
			{
				m_Buttons[i].SetButtonTrigger( "Normal" );
			}
			if( GetButtonEnable(i) != true )
			{
				m_Buttons[i].SetButtonTrigger( "Disabled" );
			}
		}
	}

	public void OnButton( int select_pos )
	{
		m_Buttons[select_pos].ButtonClick();
	}
}
