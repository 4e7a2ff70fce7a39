/*
 * Short-lived hit area: it destroys itself at the end of its first frame, and any enemy whose
 * trigger entry is reported before then takes 50 damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shockwave : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(WaitAndDestroy());
    }

    IEnumerator WaitAndDestroy()
    {
        yield return new WaitForEndOfFrame();
        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        Ennemy e = other.GetComponent<Ennemy>();
        if (e == null) 
            return;
        e.takeDamages(50);
    }
}
