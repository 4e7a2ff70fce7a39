/*
 * Deals 15 damage to each overlapping enemy on every physics step it stays inside.
 */
using UnityEngine;

public class MagicRay : MonoBehaviour
{
    void OnTriggerStay(Collider other)
    {        
        Ennemy e = other.GetComponent<Ennemy>();
        if (e == null)
            return;
        e.takeDamages(15);
    }
}
