/*
 * Main menu button handlers: load MainScene, show or hide the instructions panel, or quit the
 * application, which Application.Quit ignores in the editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject m_instructions;

    public void startGame()
    {
        SceneManager.LoadScene("MainScene");
    }

    public void showInstructions()
    {
        m_instructions.SetActive(true);
    }
    public void hideInstructions()
    {
        m_instructions.SetActive(false);
    }

    public void quit()
    {
        Application.Quit();
    }
}
