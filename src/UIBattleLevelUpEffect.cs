/*
 * A level-up effect that is either played in place in the UI through Play, or attached to a
 * character's billboard front object through SetParent. Update counts unscaled time while busy
 * and, after m_LifeTime seconds, calls SetParent(null), which hides the effect, clears m_Busy, and
 * moves a character-attached effect back under the battle object.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;

public class UIBattleLevelUpEffect : MonoBehaviour
{
    [SerializeField]
    private float       m_LifeTime                  = 2;
    [SerializeField]
    private GameObject  m_HideObject;

	/// <summary>
	/// True after Play and false after attaching to a character; decides whether SetParent(null)
	/// reparents.
	/// </summary>
	private bool		m_TypeUI;
	private	bool		m_Busy                      = false;
	private float       m_PlayTime                  = 0;

    void Awake()
    {
		SetActive( false );

		m_TypeUI	= false;
		m_Busy		= false;
		m_PlayTime	= 0;
    }

    private void Update()
    {
        if( !m_Busy )
        {
            return;
        }

        m_PlayTime	+= Time.unscaledDeltaTime;
		if( m_PlayTime > m_LifeTime )
		{
			SetParent( null );
		}
    }

    public bool IsBusy()
    {
        return m_Busy;
    }

    public void SetActive( bool flag )
    {
		RLib.SetSelfActive( m_HideObject, flag );
    }

    public void Play()
    {
        SetActive( true );

        m_Busy		= true;
		m_TypeUI	= true;
        m_PlayTime	= 0;
    }

    public void SetParent( CharaInfo pChara )
    {
		if( pChara == null )
		{
			if( !m_TypeUI )
			{
				transform.SetParent( Scene_Battle_Behaviour.R.battle.transform, false );
			}
			SetActive( false );

			m_Busy	= false;
			return;
		}

		transform.SetParent( pChara.Model.GetBillBoardFrontObject().transform, false );
		transform.localPosition	= Vector3.zero;

        SetActive( true );

        m_Busy		= true;
		m_TypeUI	= false;
        m_PlayTime	= 0;
    }
}
