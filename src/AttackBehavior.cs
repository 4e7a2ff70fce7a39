using UnityEngine;

/// <summary>
/// Fires the owner's hit once, when the attack animation passes m_activeFrame in normalized time.
/// </summary>
public class AttackBehavior : StateMachineBehaviour
{
    [SerializeField]
    float m_activeFrame;

    private bool m_attacked;
    private Entity m_owner;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_owner = animator.GetComponent<Entity>();
        m_attacked = false;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Normalized time runs from 0 to 1 over one loop, so m_activeFrame should fall in that
        // range.
        if (!m_attacked && stateInfo.normalizedTime >= m_activeFrame)
        {
            m_owner.Hit.Active();
            m_attacked = true;
        }
    }
}
