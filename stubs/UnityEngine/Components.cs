// Stand-in for the Unity engine: animator, colliders, rigidbody and audio, written from how the scripts in
// src/ use them. Not the engine: no physics, no animation clips, no sound.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A trigger leaves the running state and enters the one it names. A state that the host added has a
    /// length and behaviours, and exits by itself at a normalized time of 1; any other is only shown.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, (float length, StateMachineBehaviour[] behaviours)> states =
            new Dictionary<string, (float, StateMachineBehaviour[])>();
        float normalizedTime;

        public float speed = 1;
        public string state { get; private set; }

        public void AddState(string name, float length, params StateMachineBehaviour[] behaviours) => states[name] = (length, behaviours);

        // Parameters drive the engine's transitions, which the stand-in does not have.
        public void SetBool(string name, bool value) { }
        public void SetInteger(string name, int value) { }

        public void SetTrigger(string name)
        {
            if (!enabled)
                return;
            Leave();
            state = name;
            normalizedTime = 0;
            if (states.TryGetValue(name, out var s))
                foreach (StateMachineBehaviour b in s.behaviours)
                    b.OnStateEnter(this, Info, 0);
        }

        AnimatorStateInfo Info => new AnimatorStateInfo { normalizedTime = normalizedTime };

        void Leave()
        {
            string left = state;
            state = null;
            if (left != null && states.TryGetValue(left, out var s))
                foreach (StateMachineBehaviour b in s.behaviours)
                    b.OnStateExit(this, Info, 0);
        }

        internal void Step()
        {
            string current = state;
            if (current == null || !states.TryGetValue(current, out var s))
                return;
            normalizedTime += Time.deltaTime * speed / s.length;
            foreach (StateMachineBehaviour b in s.behaviours)
                b.OnStateUpdate(this, Info, 0);
            if (state == current && normalizedTime >= 1)
                Leave();
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>A sphere around its object's position.</summary>
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class CharacterController : Collider
    {
        public void Move(Vector3 motion) => transform.position += motion;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }
}
