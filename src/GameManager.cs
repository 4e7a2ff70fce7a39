/*
 * Sets up a scene. It starts the looping choice music and moves Dave to the respawn point of the
 * stored room when that room id is not 0. It then applies the stored Caracteristics or asks the UI
 * for a choice. The static fields belong to the class rather than to this component, so their
 * values last across scene loads. startFight switches to the looping fight music, and Dave's
 * onPlayerLoose is forwarded to the UI game-over screen.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    Dave m_dave;
    UiManager m_ui;

    public static int m_currentRoom = 0;
    public static Caracteristics m_caracteristics = null;
    public static bool m_gameStarted = false;
    public static RoomManager m_currentRoomManager;

    [SerializeField]
    private AudioClip m_musicChoice;
    [SerializeField]
    private AudioClip m_musicFight;
    private AudioSource m_source;

    public int CurrentRoom { get { return m_currentRoom; } set { m_currentRoom = value; } }

    /// <summary>
    /// Returns the first RoomManager in the scene whose RoomId equals m_currentRoom, or null if
    /// none matches.
    /// </summary>
    private RoomManager GetRoomById(){
        RoomManager[] rooms = FindObjectsOfType<RoomManager>();

        for (int i = 0; i < rooms.Length; i++)
        {
            if (rooms[i].RoomId == m_currentRoom)
                return rooms[i];
        }

        return null;
    }

    public void startFight()
    {
        m_source.clip = m_musicFight;
        m_source.loop = true;
        m_source.Play();
    }

    private void Start()
    {
        m_dave = FindObjectOfType<Dave>();
        m_dave.onPlayerLoose.AddListener(gameOver);
        m_ui = FindObjectOfType<UiManager>();
        m_source = GetComponent<AudioSource>();

        m_source.clip = m_musicChoice;
        m_source.loop = true;
        m_source.Play();
        
        if (m_currentRoom != 0){
            RoomManager currentRoom = GetRoomById();
            // If no room matches, Dave keeps his scene position.
            m_dave.transform.position = (currentRoom == null) ? m_dave.transform.position : currentRoom.RespawnPoint.transform.position;
        }

        if (m_caracteristics != null)
            m_dave.initDave(m_caracteristics);
        else
            m_ui.ActiveCaracChoices();
    }

    void gameOver()
    {
        m_ui.GameOver();
    }

    private void Update()
    {
        
    }
}
