/*
 * Button handler that returns to the MainMenu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinalQUit : MonoBehaviour
{
    public void finalQUit()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
