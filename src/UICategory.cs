/*
 * Lays out a row of category tabs across a fixed width, using buttons rented from the prefab pool,
 * and highlights one of them. Awake records the container width, and Initialize divides that width
 * evenly among the requested number of buttons. SetButtonText then labels the buttons one after
 * another through a running counter that Initialize resets to zero. Destroy returns every button
 * to the pool and runs from Initialize, SetDisable and OnDestroy, so the list never keeps buttons
 * from an earlier layout.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using lorriMex;

//******************************************************************************
//		ボタン
//******************************************************************************
public class UICategory : MonoBehaviour
{
	//--------------------
	// プレハブ参照先
	//--------------------
	[SerializeField]
	private RectTransform			m_RectTransform;

	[SerializeField]
	private List<UICategory_Button>	m_ButtonList	= new List<UICategory_Button>(16);

	[SerializeField]
	private UIAnimation				m_UIAnimation;
	eUIAnimation					m_StartAnimation	= eUIAnimation.MOVE_UP_IN;
	eUIAnimation					m_EndAnimation		= eUIAnimation.MOVE_UP_OUT;

	[SerializeField]
	private UICategory_LR			m_CategoryLR;

	/// <summary>
	/// Width captured once in Awake; Initialize does not see later changes to the rect's size.
	/// </summary>
	float							m_RectTransformW;
	/// <summary>
	/// Index of the next button that SetButtonText will label.
	/// </summary>
	int								m_SetDataNo;

	private	void		Awake()
	{
		m_UIAnimation.SetTimeScaleEnable( false );

		m_RectTransformW	= m_RectTransform.sizeDelta.x;

		// SetDisable runs Destroy here, so any buttons already in the serialized list are returned
		// to the pool at startup.
		SetDisable();
	}

	//********************************************************************************
	/// <summary>
	/// 開放されたとき
	/// </summary>
	//********************************************************************************
	private	void		OnDestroy()
	{
		Destroy();
	}

	public void	Destroy()
	{
		int num = m_ButtonList.Count;

		for( int i = 0 ;i < num ;i++ )
		{
			//--------------------
			// UnityObject型の型キャストなしのnull確認
			//--------------------
			if( m_ButtonList[i] != null )
			{
				//--------------------
				// プレハブ返却
				//--------------------
				if( SingletonMonoBehaviour<PrefabPoolManager>.IsActive() == true )
				{
					// Buttons go back to the pool only while the pool manager is active; otherwise
					// the reference is just dropped.
					SingletonMonoBehaviour<PrefabPoolManager>.I.Return_CategoryButton( m_ButtonList[i].gameObject );
				}
				
				//--------------------
				// 生成しているか参照使用していない場合
				//--------------------
				m_ButtonList[i] = null;
			}
		}

		m_ButtonList.Clear();
	}

	//********************************************************************************
	/// <summary>
	/// 無効化
	/// </summary>
	//********************************************************************************
	public void	SetDisable()
	{
		Destroy();

		m_UIAnimation.SetDisable();
	}

	public void StartAnimation()
	{
		if( m_UIAnimation.GetAnimationType() != m_StartAnimation )
		{
			m_UIAnimation.StartAnimation( m_StartAnimation, 1.0f, 1.0f, 1.0f );
		}
	}

	public void EndAnimation()
	{
		if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
		{
			m_UIAnimation.StartAnimation( m_EndAnimation, 1.0f, 1.0f, 1.0f );
		}
	}

	public void	Initialize( int button_num )
	{
		Destroy();

		// Each button gets an equal share, and the first center sits half a share in from the left
		// edge; for example, a width of 600 with 3 buttons gives 200 each, centered at x = -200, 0
		// and 200.
		float one_width		= m_RectTransformW / button_num;
		float position_x	= -( m_RectTransformW / 2.0f ) + ( one_width / 2.0f );

		for( int i = 0 ; i < button_num ; i++ )
		{
			var button = SingletonMonoBehaviour<PrefabPoolManager>.I.Rental_CategoryButton( m_UIAnimation.transform ).GetComponent<UICategory_Button>();

			button.Initialize( one_width, position_x );

			m_ButtonList.AddEx( button );

			position_x += one_width;
		}

		if( m_CategoryLR != null )
		{
			m_CategoryLR.Initialize();
		}

		m_SetDataNo	= 0;
	}

	public void SetButtonActive( int select_id )
	{
		int num = m_ButtonList.Count;

		for( int i = 0 ; i < num ; i++ )
		{
			// An out-of-range select_id leaves every button gray.
			m_ButtonList[i].SetActive( ( i == select_id ) ? true : false );
		}
	}

	public void SetButtonText( SystemTextLabel label, bool new_icon = false )
	{
		//--------------------
		// 生成しきれるサイズか
		//--------------------
		if( m_SetDataNo >= m_ButtonList.Count )
		{
			// Calls past the button count log an error and are ignored, so labels must be set in
			// button order after Initialize.
			Debug.LogError( "配列外参照してます No = " + m_SetDataNo + " / Max = " + m_ButtonList.Count );
			return;
		}

		m_ButtonList[m_SetDataNo].SetParam( label, new_icon );
		
		m_SetDataNo++;
	}

	public void SetButtonText( string text, bool new_icon = false )
	{
		//--------------------
		// 生成しきれるサイズか
		//--------------------
		if( m_SetDataNo >= m_ButtonList.Count )
		{
			// Same overflow guard as the label overload.
			Debug.LogError( "配列外参照してます No = " + m_SetDataNo + " / Max = " + m_ButtonList.Count );
			return;
		}

		m_ButtonList[m_SetDataNo].SetParam( text, new_icon );
		
		m_SetDataNo++;
	}
}
