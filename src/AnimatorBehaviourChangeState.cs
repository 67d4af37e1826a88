/*
 * Animator state behaviour that, on entering its state, reports its serialized state name to the
 * MapCharaModelController on the same GameObject.
 */
using lorriMex;
using UnityEngine;

public class AnimatorBehaviourChangeState : StateMachineBehaviour
{
    [SerializeField] private string m_StateName = "";
    private MapCharaModelController m_MapCharaModelController;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Looked up once and cached; if the component is absent it stays null and is looked up
        // again on the next entry.
        if (m_MapCharaModelController == null)
        {
            m_MapCharaModelController = animator.gameObject.GetComponent<MapCharaModelController>();
        }

        if (m_MapCharaModelController != null)
        {
            m_MapCharaModelController.OnStateChange(m_StateName);
        }
    }
}
