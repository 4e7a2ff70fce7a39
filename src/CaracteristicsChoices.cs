/*
 * Runs the character setup menu. OnOpenCaracMenus resets the pending stats and choice flags,
 * ChoosePower and chooseConfig fill them in and update the stat bars and side-effect text, and
 * validCaracs commits them only once both choices are made. Committing hands the stats to Dave and
 * GameManager, reactivates Dave, hides the menu and starts the fight. Start finds Dave and
 * deactivates him, so he stays inactive until the player validates.
 */
using UnityEngine;

public class CaracteristicsChoices : MonoBehaviour
{
    private Caracteristics m_currentCaracs;
    [SerializeField]
    private UnityEngine.UI.Image[] m_attackImages;

    [SerializeField]
    private UnityEngine.UI.Image[] m_resistanceImages;

    [SerializeField]
    private UnityEngine.UI.Image[] m_lifeImages;

    [SerializeField]
    private UnityEngine.UI.Text m_sideEffectText;

    /// <summary>
    /// Both flags must be true before validCaracs commits; OnOpenCaracMenus clears them.
    /// </summary>
    private bool m_configChosen;
    private bool m_powerChosen;
    private Dave m_dave;

    private void disableAllImages()
    {
        for (int i=0; i<m_attackImages.Length; i++)
        {
            m_attackImages[i].enabled = false;
        }

        for (int i = 0; i < m_resistanceImages.Length; i++)
        {
            m_resistanceImages[i].enabled = false;
        }

        for (int i = 0; i < m_lifeImages.Length; i++)
        {
            m_lifeImages[i].enabled = false;
        }
    }

    public void OnOpenCaracMenus()
    {
        m_currentCaracs = new Caracteristics();
        disableAllImages();
        m_sideEffectText.text = "";
        m_powerChosen = m_configChosen = false;
    }

    /// <summary>
    /// Casts the index straight to Power, so 0, 1 and 2 pick Shockwave, MagicRay and Heal; any
    /// other index still marks the power as chosen but matches no case and leaves the text
    /// unchanged.
    /// </summary>
    public void ChoosePower(int index)
    {
        m_powerChosen = true;
        m_currentCaracs.Power = (Power)index;
        switch(m_currentCaracs.Power)
        {
            case Power.Heal:
                m_sideEffectText.text = "You will become really slow after using your power";
                break;
            case Power.MagicRay:
                m_sideEffectText.text = "Random pictures of boat will pass in front of your screen";
                break;
            case Power.Shockwave:
                m_sideEffectText.text = "You will DAB for 10 seconds after using your power";
                break;
        }
    }
    /// <summary>
    /// Applies one of three fixed presets and lights each stat bar fully, half or a quarter using
    /// integer division, e.g. 8 images lit as 8, 4 or 2. The bars are cleared first so a new choice
    /// never keeps old images. An index outside 0–2 marks the config chosen but leaves the stats
    /// unchanged and every bar empty.
    /// </summary>
    public void chooseConfig(int index)
    {
        m_configChosen = true;
        disableAllImages();
        switch (index)
        {

            case 0:
                m_currentCaracs.Attack = 30;
                m_currentCaracs.Resistance = 4;
                m_currentCaracs.LifeAmount = 50;
                for(int i = 0; i < m_attackImages.Length; i++)
                    m_attackImages[i].enabled = true;

                for (int i = 0; i < m_resistanceImages.Length/2; i++)
                    m_resistanceImages[i].enabled = true;

                for (int i = 0; i < m_lifeImages.Length/4; i++)
                    m_lifeImages[i].enabled = true;

                break;

            case 1:
                m_currentCaracs.Attack = 7;
                m_currentCaracs.Resistance = 9;
                m_currentCaracs.LifeAmount = 75;
                for (int i = 0; i < m_attackImages.Length/4; i++)
                    m_attackImages[i].enabled = true;

                for (int i = 0; i < m_resistanceImages.Length; i++)
                    m_resistanceImages[i].enabled = true;

                for (int i = 0; i < m_lifeImages.Length / 2; i++)
                    m_lifeImages[i].enabled = true;
                break;
            case 2:
                m_currentCaracs.Attack = 15;
                m_currentCaracs.Resistance = 0;
                m_currentCaracs.LifeAmount = 100;
                for (int i = 0; i < m_attackImages.Length / 2; i++)
                    m_attackImages[i].enabled = true;

                for (int i = 0; i < m_resistanceImages.Length/4; i++)
                    m_resistanceImages[i].enabled = true;

                for (int i = 0; i < m_lifeImages.Length; i++)
                    m_lifeImages[i].enabled = true;
                break;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        m_dave = FindObjectOfType<Dave>();
        m_dave.Activated = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void validCaracs()
    {
        // Does nothing until both a config and a power have been picked.
        if (!m_configChosen || !m_powerChosen)
            return;
        m_dave.initDave(m_currentCaracs);
        GameManager.m_caracteristics = m_currentCaracs;
        m_dave.Activated = true;
        gameObject.SetActive(false);

        GameManager.m_gameStarted = true;

        FindObjectOfType<GameManager>().startFight();
    }
}
