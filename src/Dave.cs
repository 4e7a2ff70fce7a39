/*
 * Player character. Each Update clears the per-frame animation flags and reads axes and buttons to
 * set movement, facing, combo and power state. LateUpdate then applies the movement, pins y to 0
 * and pushes the flags into the Animator. Damage goes through takeDamages, which reports life as a
 * percentage and opens a 1.5 s invulnerability window. The power set by initDave can be used once
 * until endSideEffect clears it. MagicRay also starts a boat event that repeats every 10 s while
 * the current room is not clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class OnLifeUpdated : UnityEvent<float>
{}

public class Dave : Entity
{
    //Attack Input Management
    private float m_lastInputAttackTime;

    //Deplacement
    [SerializeField]
    private float m_speed = 2.5f;
    /// <summary>
    /// Filled once in Start with the enemies present at that moment. Destroyed entries are pruned
    /// later by getNearestEnnemy.
    /// </summary>
    private List<Ennemy> m_ennemies;

    //Boat
    [SerializeField]
    private GameObject m_magicRay;

    //Animations
    private bool m_idle = false;
    private bool m_running = false;
    private bool m_attack = false;
    private bool m_damaged = false;
    private bool m_dead = false;
    /// <summary>
    /// Flips between 0 and 1 each time a new standing combo starts.
    /// </summary>
    private int m_index = 0;
    /// <summary>
    /// Standing combo step, from 0 to 3. It returns to 0 after the fourth press or after 0.5 s
    /// without an attack.
    /// </summary>
    private int m_combo = 0;

    //Powers
    private Power m_power;
    private bool m_powerUsed = false;
    private bool m_dabbing;
    private bool m_slower;
    private bool m_raying;
    private bool m_canBeDamaged;
    private bool m_usingPower;

    public bool PowerUsed { set { m_powerUsed = value; } }

    public OnLifeUpdated onLifeUpdated;
    public UnityEvent onPlayerLoose;
    public UnityEvent onRandomBoat;
    public UnityEvent onRandomBoatStop;
    /// <summary>
    /// Holds the most recently scheduled boat coroutine so that endSideEffect can stop the chain.
    /// </summary>
    Coroutine lastRandomBoat;
    /// <summary>
    /// The events are built in Awake because Awake runs before any Start, so GameManager.Start can
    /// subscribe to onPlayerLoose safely.
    /// </summary>
    private void Awake()
    {
        onLifeUpdated = new OnLifeUpdated();
        onPlayerLoose = new UnityEvent();
        onRandomBoat = new UnityEvent();
    }

    protected override void Start()
    {
        base.Start();

        m_ennemies = new List<Ennemy>(FindObjectsOfType<Ennemy>());
        // Team 0 differs from the enemies' team 1, so each side's Hit only collects the other
        // side.
        m_team = 0;
        m_canBeDamaged = true;
    }

    // Get the nearest ennemies
    Transform getNearestEnnemy()
    {
        if (m_ennemies == null || m_ennemies.Count == 0) return null;

        // The -1 is never compared, because the nearestEnnemy == null test admits the first
        // candidate. Example: enemies at distances 4 and then 2 give 4 first, then 2 < 4 replaces
        // it.
        float shortestDistance = -1;
        Transform nearestEnnemy = null;

        // Dead entries are collected here and removed after the loop, since removing from a List
        // while iterating it with foreach throws.
        List<Ennemy> _ennemiesToRemove = new List<Ennemy>();

        foreach (Ennemy e in m_ennemies)
        {
            // Unity's overloaded == makes destroyed enemies compare equal to null here.
            if (e == null){
                _ennemiesToRemove.Add(e);
                continue;
            }

            if (nearestEnnemy == null || Vector3.Distance(transform.position, e.transform.position) < shortestDistance)
            {
                // An inactive enemy (for example one already defeated) is skipped, so it never
                // becomes the aim target.
                if (!e.Activated) continue;

                shortestDistance = Vector3.Distance(transform.position, e.transform.position);
                nearestEnnemy = e.transform;
            }
        }

        foreach(Ennemy e in _ennemiesToRemove)
        {
            m_ennemies.Remove(e);
        }

        return nearestEnnemy;
    }

    public void initDave(Caracteristics caracs)
    {
        m_life = m_maxLife = caracs.LifeAmount;
        m_resistance = caracs.Resistance;
        m_strenght = caracs.Attack;
        m_power = caracs.Power;
    }

    protected override void initAnimator()
    {
        m_idle = false;
        m_running = false;
        m_attack = false;
        m_damaged = false;
        m_dead = false;
    }

    public override void takeDamages(int damages)
    {
        // No damage is taken while a power is running or during the 1.5 s window after the last
        // hit.
        if (m_usingPower || !m_canBeDamaged) return;

        base.takeDamages(damages);

        // Example: 30 life out of 120 reports 25.
        float pct = (float)m_life / m_maxLife * 100f;
        onLifeUpdated.Invoke(pct);

        // While dabbing, the hit plays no Damaged animation, and LateUpdate does not cancel
        // movement or attack.
        if (!m_dabbing)
            m_damaged = true;

        m_canBeDamaged = false;

        StartCoroutine(waitAndBecomeDamageable());
    }

    IEnumerator waitAndBecomeDamageable()
    {
        yield return new WaitForSeconds(1.5f);

        m_canBeDamaged = true;
    }

    protected override void defeated()
    {
        base.defeated();

        onPlayerLoose.Invoke();
    }

    public void fullLife()
    {
        m_life = m_maxLife;
        onLifeUpdated.Invoke(100);
    }

    protected override void linkingAnimator()
    {
        m_anim.SetBool("Idle", m_idle);
        m_anim.SetBool("Running", m_running);
        m_anim.SetInteger("Combo", m_combo);
        m_anim.SetInteger("index", m_index);

        // The flags are cleared by initAnimator at the start of each Update, so each trigger is
        // set only on the frame the flag was raised.
        if (m_attack) m_anim.SetTrigger("Attack");
        if (m_damaged) m_anim.SetTrigger("Damaged");
        if (m_dead) m_anim.SetTrigger("Dead");
    }

    public void activeMagicRay()
    {
        m_magicRay.SetActive(true);

        StartCoroutine(waitAndEndMagicRay());
    }

    IEnumerator waitAndEndMagicRay()
    {
        yield return new WaitForSeconds(1.5f);

        m_raying = false;
        m_magicRay.SetActive(false);
        m_usingPower = false;
        m_anim.SetBool("Idle", true);

        // Random boats only start when the current room still has enemies to clear.
        if(!GameManager.m_currentRoomManager.Clear){
            RandomBoat();
        } 
    }

    void RandomBoat()
    {
        onRandomBoat.Invoke();

        // Each call schedules the next one 10 s later, so the event keeps firing until
        // endSideEffect stops the pending coroutine.
        lastRandomBoat = StartCoroutine(waitAndRandomBoat());
    }

    IEnumerator waitAndRandomBoat()
    {
        yield return new WaitForSeconds(10);

        RandomBoat();
    }

    /// <summary>
    /// Heal finishes at once and releases m_usingPower. MagicRay and Shockwave keep Dave
    /// untouchable until waitAndEndMagicRay or endShockwave releases it. m_powerUsed blocks another
    /// use until endSideEffect runs.
    /// </summary>
    void usePower()
    {
        m_usingPower = true;
        m_powerUsed = true;

        switch (m_power)
        {
            case Power.Heal:
                m_life = m_maxLife;
                onLifeUpdated.Invoke(100);
                // Halves both the walking speed in LateUpdate and the playback speed of the
                // animations.
                m_slower = true;
                m_anim.speed = 0.5f;

                m_usingPower = false;
                break;
            case Power.MagicRay:
                m_anim.SetTrigger("Ray");
                m_raying = true;
                break;
            case Power.Shockwave:
                m_anim.SetTrigger("Shockwave");
                break;
        }
    }

    /// <summary>
    /// Called as the shockwave animation state exits; the hero then stays in the dab pose for 10
    /// s, ignoring input.
    /// </summary>
    public void endShockwave()
    {
         m_usingPower = false;
         m_dabbing = true;
         StartCoroutine(WaitAndStopDabbing());
    }

    IEnumerator WaitAndStopDabbing()
    {
        yield return new WaitForSeconds(10);

        m_anim.SetBool("Idle", true);
        m_dabbing = false;
    }

    public void endSideEffect()
    {
        // Runs once per power use; Shockwave has no side effect to undo.
        if (!m_powerUsed) return;

        m_powerUsed = false;

        switch (m_power){
            case Power.Heal:
                m_anim.speed = 1f;
                m_slower = false;
                break;
            case Power.MagicRay:
                if(lastRandomBoat != null)
                    StopCoroutine(lastRandomBoat);
                onRandomBoatStop.Invoke();
                break;
        }
    }

    void InputManager()
    {
        if (!m_active || m_dabbing) return;

        m_idle = false;

        // While the ray is firing, input only turns Dave; the move vector is zeroed, so he stays
        // in place.
        if (m_raying)
        {
            m_moveDirection.x = Input.GetAxis("Horizontal");
            m_moveDirection.z = Input.GetAxis("Vertical");

            if (m_moveDirection.x != 0 || m_moveDirection.z != 0)
                transform.forward = m_moveDirection;
            m_moveDirection = Vector3.zero;
        }
        else
        {
            // Lets a combo lapse when more than 0.5 s has passed since the last standing attack.
            if (m_combo != 0 && Time.time - m_lastInputAttackTime > 0.5f) m_combo = 0;

            m_moveDirection.x = Input.GetAxis("Horizontal");
            m_moveDirection.z = Input.GetAxis("Vertical");

            if (Input.GetButtonDown("Fire2") && !m_powerUsed){
                usePower();
            } else if (m_moveDirection.x != 0 || m_moveDirection.z != 0)
            {
                transform.forward = m_moveDirection;
                m_running = true;

                // An attack while running does not advance the combo; it only turns Dave toward
                // the nearest enemy.
                if (Input.GetButtonDown("Fire1"))
                {
                    m_attack = true;

                    Transform nearestEnnemi = getNearestEnnemy();

                    if (nearestEnnemi != null)
                    {
                        transform.LookAt(nearestEnnemi);
                        // Keeps only the yaw from LookAt, so Dave does not tilt toward an enemy
                        // whose pivot is higher or lower.
                        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                }
            }
            else
            {
                if (Input.GetButtonDown("Fire1"))
                {
                    m_attack = true;

                    // Sequence of presses: 0→1 (index flips), 1→2, 2→3, 3→0. The fourth press
                    // therefore attacks with Combo 0.
                    if (m_combo == 0)
                    {
                        m_combo = 1;
                        m_index = m_index == 0 ? 1 : 0;
                    }
                    else if(m_combo < 3)
                        m_combo++;
                    else
                        m_combo = 0;

                    m_lastInputAttackTime = Time.time;

                    Transform nearestEnnemi = getNearestEnnemy();

                    if (nearestEnnemi != null)
                    {
                        transform.LookAt(nearestEnnemi);
                        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                }
                else
                    m_idle = true;
            }
        }
    }

    private void Update()
    {
        if (!m_active) return;

        initAnimator();
        InputManager();

    }

    private void LateUpdate()
    {
        if (!m_active) return;

        // The hit frame cancels the attack, the run and the movement.
        if (m_damaged)
        {
            m_attack = false;
            m_running = false;
            m_moveDirection = Vector3.zero;
        }

        // Example: the base speed of 2.5 becomes 1.25 while Heal's slow effect is on.
        float movingSpeed = !m_slower ? m_speed : m_speed / 2;

        m_controller.Move(m_moveDirection * movingSpeed * Time.deltaTime);

        //Stop gravity
        if (transform.position.y != 0)
            transform.position = new Vector3(transform.position.x, 0, transform.position.z);

        linkingAnimator();
    }
}
