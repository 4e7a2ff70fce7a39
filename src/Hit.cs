/*
 * Weapon hitbox for an Entity. Trigger enter and exit keep a list of opposing entities currently
 * overlapping it. Each call to Active deals the owner's Strength to every entity in that list and
 * alternates two hit sounds. The owner is assigned by Entity.Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hit : MonoBehaviour
{
    Entity m_owner;

    List<Entity> m_entities;

    AudioSource m_audio;
    [SerializeField]
    AudioClip hit1;
    [SerializeField]
    AudioClip hit2;
    int indexHit = 0;

    public Entity Owner { set { m_owner = value; } }

    void Start()
    {
        m_entities = new List<Entity>();
        m_audio = GetComponent<AudioSource>();
    }

    public void Active()
    {
        if (m_entities.Count == 0) return;

        // Destroyed entities are gathered and removed after the loop, because a List cannot change
        // while foreach walks it.
        List<Entity> _entitiesToRemove = new List<Entity>();

        foreach (Entity e in m_entities)
        {
            if (e == null){
                _entitiesToRemove.Add(e);
                continue;
            }

            if(m_audio != null)
            {
                // The sounds alternate per struck entity: hit2, then hit1, then hit2, and so on.
                m_audio.clip = (indexHit == 0) ? hit2 : hit1;
                m_audio.Play();
                indexHit = (indexHit == 0) ? 1 : 0;
            }

            // Each listed entity is hit once per Active call. Its resistance and invulnerability
            // are handled in its own takeDamages.
            e.takeDamages(m_owner.Strength);
        }

        foreach (Entity e in _entitiesToRemove)
        {
            m_entities.Remove(e);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.GetComponent<Entity>()) return;
        Entity entity = other.GetComponent<Entity>();

        // Only entities other than the owner and outside its team are collected.
        if (entity != m_owner &&
            entity.Team != m_owner.Team)
            m_entities.Add(entity);
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.GetComponent<Entity>()) return;
        Entity entity = other.GetComponent<Entity>();

        if (m_entities.Contains(entity))
            m_entities.Remove(entity);
    }
}
