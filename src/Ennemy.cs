/*
 * Base for opponents. It joins team 1 so that it and Dave's hitbox can damage each other, and
 * caches the Dave instance for subclasses. On defeat it runs the ragdoll handling of Entity,
 * announces itself through onEnnemyDefeated, and destroys its GameObject 10 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class OnEnnemyDefeated : UnityEvent<Ennemy>
{}

public class Ennemy : Entity
{
    [SerializeField]
    protected EnnemyType m_type;
    [SerializeField]
    protected float m_speed = 15;
    protected Dave m_dave;
    protected bool m_canAttack;

    private RoomManager m_room;
    /// <summary>
    /// Created in the field initializer so listeners can subscribe before this object's Start runs.
    /// </summary>
    public OnEnnemyDefeated onEnnemyDefeated =  new OnEnnemyDefeated();

    public EnnemyType TypeEnnemy { get { return m_type; } }

    protected override void Start()
    {
        base.Start();

        m_team = 1;
        m_dave = FindObjectOfType<Dave>();
        m_canAttack = true;
    }

    IEnumerator WaitAndDisapear()
    {
        yield return new WaitForSeconds(10);
        Destroy(gameObject);
    }

    protected override void defeated()
    {
        base.defeated();
        StartCoroutine(WaitAndDisapear());

        onEnnemyDefeated.Invoke(this);
    }
}
