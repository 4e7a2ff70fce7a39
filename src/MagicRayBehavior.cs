using UnityEngine;

/// <summary>
/// Fires the player's magic ray as soon as the animation state starts.
/// </summary>
public class MagicRayBehavior : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        FindObjectOfType<Dave>().activeMagicRay();
    }
}
