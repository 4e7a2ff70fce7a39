/*
 * Melee enemy. While active, it runs toward Dave when farther than 3 units and otherwise attacks
 * whenever its cooldown has expired. While inactive, it shows the idle pose, but only while the
 * Animator is still enabled. Attacks step the animation index and then wait m_delayAtack seconds
 * before the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Minion : Ennemy
{
    private int m_combo;
    private int m_index;

    [SerializeField]
    private int m_maxIndexAttack;
    [SerializeField]
    private float m_delayAtack = 1;

    void followDave()
    {
        m_anim.SetBool("Running", true);

        transform.LookAt(m_dave.transform);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);

        // With m_speed 15, t is 0.25 at 60 fps, so each frame covers a quarter of the remaining
        // gap. Within 3 units it stops following and attacks instead.
        transform.position = Vector3.Lerp(transform.position, m_dave.transform.position, m_speed * Time.deltaTime);
    }

    float distanceToDave()
    {
        return Vector3.Distance(transform.position, m_dave.transform.position);
    }

    protected override void attack()
    {
        base.attack();

        m_anim.SetBool("Running", false);
        m_anim.SetTrigger("Attack");
        
        // Example with m_maxIndexAttack = 2: the indexes run 1, 2, 0, 1, …
        if (m_index < m_maxIndexAttack)
            m_index++;
        else
            m_index = 0;

        m_anim.SetInteger("index", m_index);
        m_anim.SetInteger("Combo", 1);

        m_canAttack = false;
        StartCoroutine(WaitAndAttackAgain());
    }

    IEnumerator WaitAndAttackAgain()
    {
        yield return new WaitForSeconds(m_delayAtack);

        m_canAttack = true;
    }

    private void Update()
    {
        if (!m_active)
        {
            // Entity.defeated disables the Animator, so a defeated minion skips these calls.
            if (m_anim.enabled)
            {
                m_anim.SetBool("Idle", true);
                m_anim.SetBool("Running", false);
            }
        }
        else
        {
            m_anim.SetBool("Idle", false);

            if (distanceToDave() > 3)
                followDave();
            else if (m_canAttack)
                attack();
        }
    }

}
