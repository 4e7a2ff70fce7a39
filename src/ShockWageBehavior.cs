/*
 * Animator state behaviour for the shockwave power: once the state passes 80% of its normalized
 * time it spawns the Powers/Shockwave prefab at the animator's position, only once per state
 * entry, and on exit tells Dave the shockwave has ended.
 */
using UnityEngine;

public class ShockWageBehavior : StateMachineBehaviour
{
    private Dave m_dave;
    bool m_shockwaveOn;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_dave = FindObjectOfType<Dave>();
        m_shockwaveOn = false;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(stateInfo.normalizedTime > 0.8f && !m_shockwaveOn)
        {
            m_shockwaveOn = true;
            GameObject shockwave = Resources.Load("Powers/Shockwave") as GameObject;
            Instantiate(shockwave, animator.transform.position, animator.transform.rotation);
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_dave.endShockwave();
    }
}
