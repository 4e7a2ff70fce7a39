/*
 * Opens and closes the door by firing the Animator's Open and Close triggers, and opens it on
 * Start when the inspector flag is set.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    [SerializeField]
    bool openAtBegining;

    Animator m_anim;

    void Start()
    {
        m_anim = GetComponent<Animator>();

        if (openAtBegining)
            open();
    }

    public void open()
    {
        m_anim.SetTrigger("Open");
    }

    public void close()
    {
        m_anim.SetTrigger("Close");
    }
}
