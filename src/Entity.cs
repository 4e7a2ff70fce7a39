/*
 * Shared base for Dave and the enemies. At Start it collects the CharacterController and Animator,
 * keeps the ragdoll bones kinematic while alive, and gives its hitbox a back-reference. On defeat
 * it disables both components and releases the bones to physics. Damage is reduced by resistance,
 * and reaching zero life calls defeated exactly once. Subclasses hook into defeated, initAnimator
 * and linkingAnimator.
 */
using UnityEngine;

public class Entity : MonoBehaviour
{
    //Components needed
    protected CharacterController m_controller;
    protected Animator m_anim;

    //Inputs
    protected Vector3 m_moveDirection;

    //Ragdoll
    [SerializeField]
    private Rigidbody[] m_ragdollBones;

    //Caracs
    [SerializeField]
    protected Hit m_hit;

    //Status
    [SerializeField]
    protected int m_maxLife;
    [SerializeField]
    protected int m_life = 1;
    [SerializeField]
    protected int m_strenght = 1;
    [SerializeField]
    protected int m_resistance;

    protected int m_team;

    protected bool m_active;

    public int Strength { get { return m_strenght; } }
    public Hit Hit { get { return m_hit; } }
    public int Team { get { return m_team; } }

    public bool Activated {
        set {
            m_active = value;
        }
        get {
            return m_active;
        }
    }

    protected virtual void Start()
    {
        m_controller = GetComponent<CharacterController>();
        m_anim = GetComponent<Animator>();
        m_active = true;
        // The hitbox uses its owner's Strength for damage and its Team to choose targets.
        m_hit.Owner = this;
        
        for (int i = 0; i < m_ragdollBones.Length; i++)
        {
            m_ragdollBones[i].isKinematic = true;
        }
    }

    public virtual void takeDamages(int damages)
    {
        // A zero-life entity ignores further hits, so defeated is not called twice.
        if (m_life == 0) return;

        // Example: 5 damage against 2 resistance removes 3 life.
        m_life -= damages - m_resistance;

        if (m_life <= 0)
        {
            m_life = 0;
            defeated();
        }
    }

    protected virtual void attack()
    {

    }

    protected virtual void defeated()
    {
        // With the controller and Animator off and the bones non-kinematic, physics moves the body
        // as a ragdoll.
        m_controller.enabled = false;
        m_anim.enabled = false;
        m_active = false;

        for (int i = 0; i < m_ragdollBones.Length; i++)
        {
            m_ragdollBones[i].isKinematic = false;
        }
    }

    protected virtual void initAnimator() { }

    protected virtual void linkingAnimator() { }
}
