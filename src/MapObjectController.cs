/*
 * Stores a map object's open state and forwards it to the animator's "bOpen" bool. When animation
 * is false, it first fires the "ToExit" trigger; the visible result depends on the animator
 * controller.
 */
using lorriMex;
using UnityEngine;

public class MapObjectController : MonoBehaviour
{
    static readonly int ANIMATOR_HASH_T_OPEN = Animator.StringToHash("ToExit");
    static readonly int ANIMATOR_HASH_B_OPEN = Animator.StringToHash("bOpen");

    [SerializeField]
    private bool m_OpenFlag = false;
    [SerializeField]
    private Animator m_Animator = null;

    #region マップオブジェクト
    public void SetOpen(bool flag, bool animation)
    {
        m_OpenFlag = flag;

        //アニメーション
        if (m_Animator != null)
        {
            if (!animation)
            {
                m_Animator.SetTrigger(ANIMATOR_HASH_T_OPEN);
            }
            m_Animator.SetBool(ANIMATOR_HASH_B_OPEN, m_OpenFlag);
        }
    }
    #endregion
}
