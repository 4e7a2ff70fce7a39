/*
 * A trigger entry calls activeRoom once, which registers the room with GameManager, restores
 * Dave's life, closes the entry door and starts spawning. SpawnEnnemy and trySpawnEnnemy then call
 * each other until the live count reaches m_maxEnnemy or every count is zero. Each defeat reported
 * through an enemy's onEnnemyDefeated event frees a slot for the next spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Drives one room: locks the entry door when the player enters, spawns minions in waves from the
/// remaining counts, and opens the exit door once all counts reach zero and the last minion is defeated.
/// </summary>
public class RoomManager : MonoBehaviour
{
    [SerializeField]
    private int m_roomId;

    [SerializeField]
    private int m_maxEnnemy;
    private int m_currentEnnemies;

    /// <summary>
    /// Remaining minions of each type still to be spawned; each spawn lowers its type's count.
    /// </summary>
    [SerializeField] private int m_basisEnnemies = 5;

    [SerializeField] private int m_maskedEnnemies = 0;

    [SerializeField] private int m_masterEnnemies = 0;

    [SerializeField]
    private List<Ennemy> m_initialEnnemies;

    [SerializeField]
    private GameObject[] m_spawners;
    private Dave m_dave;

    [SerializeField]
    private Door m_enterDoor;

    [SerializeField]
    private Door m_outDoor;

    [SerializeField]
    private GameObject m_PlayerRespawn;

    private bool m_clear;
    private bool m_roomActivated;
    private int m_indexSpawner;

    public int RoomId { get => m_roomId; }
    public bool Clear { get => m_clear; }
    public GameObject RespawnPoint { get => m_PlayerRespawn; }

    /// <summary>
    /// Round-robin over the spawners: with 3 spawners successive calls return indices 0, 1, 2, 0;
    /// an empty array throws.
    /// </summary>
    private GameObject getNextSpawnLocation()
    {
        GameObject ob = m_spawners[m_indexSpawner];
        if(m_indexSpawner < m_spawners.Length - 1)
            m_indexSpawner++;
        else
            m_indexSpawner = 0;
        return ob;
    }
    /// <summary>
    /// Loads the prefab from Resources under Ennemies/ and lowers the matching count; the default
    /// case, reached by FinalBoss, loads the basic minion without lowering any count.
    /// </summary>
    private void SpawnEnnemy(EnnemyType level)
    {
        GameObject e = null;        
        string ennemyPath = "Ennemies/";
        switch (level)
        {
            case EnnemyType.MinionBasis:
                ennemyPath += "MinionBasis";
                m_basisEnnemies--;
                break;
            case EnnemyType.MinionMasked:
                ennemyPath += "MinionMasked";
                m_maskedEnnemies--;
                break;
            case EnnemyType.MinionMaster:
                ennemyPath += "MinionMaster";
                m_masterEnnemies--;
                break;
            default:
                ennemyPath += "MinionBasis";
                break;
        }

        e = Resources.Load(ennemyPath) as GameObject;

        GameObject spawnLocation = getNextSpawnLocation(); 
        e = Instantiate(e, spawnLocation.transform.position, spawnLocation.transform.rotation);
        Ennemy en = e.GetComponent<Ennemy>();
        en.Activated = true;
        en.onEnnemyDefeated.AddListener(ennemyDefeated);
        // Recursing through trySpawnEnnemy fills the room at once: with a max of 3 and 5 basic
        // minions, three spawn now and two wait for defeats.
        m_currentEnnemies++;
        if (m_currentEnnemies < m_maxEnnemy)
            trySpawnEnnemy();
    }

    public void ennemyDefeated(Ennemy e)
    {
        // Unsubscribing means each enemy is counted down once by this room.
        e.onEnnemyDefeated.RemoveListener(ennemyDefeated);
        m_currentEnnemies--;

        if(m_basisEnnemies > 0 || m_maskedEnnemies > 0 || m_masterEnnemies > 0)
            trySpawnEnnemy();
        else if (m_currentEnnemies == 0)
            roomClean();
    }
    private void trySpawnEnnemy()
    {
        // Types spawn in strict order: every basic minion before any masked one, then masters.
        // With nothing left to spawn and nobody alive, as when all counts start at zero, the room
        // clears at once.
        if (m_basisEnnemies > 0)
            SpawnEnnemy(EnnemyType.MinionBasis);

        else if(m_maskedEnnemies > 0)
            SpawnEnnemy(EnnemyType.MinionMasked);

        else if (m_masterEnnemies > 0)
            SpawnEnnemy(EnnemyType.MinionMaster);

        else if (m_currentEnnemies == 0)
            roomClean();
    }

    private void roomClean()
    {
        m_clear = true;
        m_outDoor.open();
        m_dave.endSideEffect();
    }

    private void activeRoom()
    {
        // Later trigger entries do nothing once the room is active.
        if (m_roomActivated)
            return;
        m_roomActivated = true;
        GameManager.m_currentRoom = m_roomId;
        GameManager.m_currentRoomManager = this;
        m_dave.fullLife();
        m_enterDoor.close();
        // With m_maxEnnemy at zero or below nothing spawns, so the room never clears.
        if (m_currentEnnemies < m_maxEnnemy)
            trySpawnEnnemy();
    }

    public void leaveRoom()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        m_dave = FindObjectOfType<Dave>();        
        m_currentEnnemies = 0;
    }

    private IEnumerator waitAndInitialize()
    {
        yield return new WaitForEndOfFrame();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Returns only for colliders without Dave once the game has started; before that any
        // collider activates the room.
        if (other.GetComponent<Dave>() == null && GameManager.m_gameStarted)
            return;
        activeRoom();
    }
}
