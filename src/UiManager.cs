/*
 * Drives the in-game HUD: Start subscribes to Dave's life and boat events, the life bar scale is
 * animated toward each new value, and buttons restart the scene, show the game-over screen, open
 * the characteristics menu or quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UiManager : MonoBehaviour
{
	[SerializeField]
	private UnityEngine.UI.Image m_lifebar;

	[SerializeField]
	private AnimationCurve m_lifeUpdateCurve;

	[SerializeField]
	private GameObject m_gameOverScreen;
	
	private Coroutine m_updateLifeCoroutine;
	private float m_lifebarMaxSize;
	Dave m_dave;
	private GameManager m_gameManager;

    [SerializeField]
    private GameObject CaracteristicMenu;

    [SerializeField]
    UnityEngine.UI.Image[] m_boats;

    void Start()
	{
		// The bar's starting x scale is taken as the full-life size.
		m_lifebarMaxSize = m_lifebar.rectTransform.localScale.x;
		m_dave = FindObjectOfType<Dave>();
		m_dave.onLifeUpdated.AddListener(UpdateLifeBar);
        m_dave.onRandomBoat.AddListener(RandomBoat);
        m_dave.onRandomBoatStop.AddListener(DisableBoats);
    }


    /// <summary>
    /// Clears GameManager's room and stats before reloading; RestartLastRoom reloads without
    /// touching them.
    /// </summary>
    public void restartLevel()
	{		
		// Restart Main Scene
        GameManager.m_currentRoom = 0;
        GameManager.m_caracteristics = null;
		SceneManager.LoadScene("MainScene", LoadSceneMode.Single);
	}

	public void RestartLastRoom()
	{
		// Restart Main Scene
		SceneManager.LoadScene("MainScene", LoadSceneMode.Single);
	}

	public void GameOver()
	{
		m_gameOverScreen.SetActive(true);
	}

	void UpdateLifeBar(float lifeRemaining)
	{
		// Maps life on a 0–100 scale to bar width: 50 life with a full scale of 2 gives 1. Any
		// running animation is stopped so only one drives the bar.
		float xValue = lifeRemaining * m_lifebarMaxSize / 100;
		if(m_updateLifeCoroutine != null)
			StopCoroutine(m_updateLifeCoroutine);
		m_updateLifeCoroutine = StartCoroutine(UpdatingLife(xValue));
	}

	IEnumerator UpdatingLife(float xValue)
	{
		float elapsed = 0;
		float duration = 1;
        // Starting from the current scale lets an interrupted animation continue without a jump;
        // the curve shapes the one-second lerp.
        float beginAmount = m_lifebar.transform.localScale.x;
        while (elapsed < duration)
		{
			float evaluate =  m_lifeUpdateCurve.Evaluate(elapsed / duration);
			float newX = Mathf.Lerp(beginAmount,  xValue, evaluate);
			m_lifebar.transform.localScale = new Vector3(newX, 1, 1);
			elapsed+= Time.deltaTime;
			yield return null;
		}
		m_updateLifeCoroutine = null;
	}

    public void ActiveCaracChoices()
    {
        CaracteristicMenu.SetActive(true);
        CaracteristicMenu.GetComponent<CaracteristicsChoices>().OnOpenCaracMenus();
    }

    public void quit()
    {
        Application.Quit();
    }

    int currentBoat = 0;
    /// <summary>
    /// Shows boats one at a time in a cycle, wrapping after the last; shown boats stay visible
    /// until DisableBoats.
    /// </summary>
    public void RandomBoat()
    {
        m_boats[currentBoat].gameObject.SetActive(true);
        if (currentBoat != m_boats.Length - 1)
            currentBoat++;
        else
            currentBoat = 0;
    }

    public void DisableBoats()
    {
        for (int i = 0; i < m_boats.Length; i++)
            m_boats[i].gameObject.SetActive(false);
    }
}
