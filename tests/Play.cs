using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as `dotnet run --project play` does, in a fresh process's state, and plays it from the
/// start's typed commands.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        GameManager.m_currentRoom = 0;
        GameManager.m_caracteristics = null;
        GameManager.m_gameStarted = false;
        GameManager.m_currentRoomManager = null;
        Application.hasQuit = false;
        Program.Start();
        Do("move 0 0");
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Assert.Equal("", Program.Command(command));
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>The active objects of that name.</summary>
    protected static GameObject[] All(string name) =>
        Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray();

    protected static GameObject Find(string name) => All(name).FirstOrDefault();

    protected static Vector3 Position(string name) => Find(name).transform.position;

    protected static string State(string name) => Find(name).GetComponent<Animator>().state;

    /// <summary>For each active object of that name, whether it still stands (its animator runs).</summary>
    protected static bool[] Standing(string name) => All(name).Select(g => g.GetComponent<Animator>().enabled).ToArray();

    protected static float LifeBar => Find("LifeBar").transform.localScale.x;

    protected static int Lit(string bar) => Enumerable.Range(0, 8).Count(i => Find(bar + i).GetComponent<UnityEngine.UI.Image>().enabled);

    protected static void Choose(int profile, int power) =>
        Do("click Play", "click Profile" + profile, "click Power" + power, "click Valid");

    /// <summary>Walks from the start into room 1 and lets its first minions close in.</summary>
    protected static void EnterRoom1() => Do("move 0 1", "wait 2.4", "move 0 0", "wait 0.3");

    protected static void WaitFor(System.Func<bool> seen, float seconds)
    {
        for (float waited = 0; !seen() && waited < seconds; waited += 0.1f)
            Do("wait 0.1");
    }

    /// <summary>Attacks until the room's exit door opens.</summary>
    protected static void Fight(string exitDoor)
    {
        for (int i = 0; i < 60 && State(exitDoor) != "Open"; i++)
            Do("press Fire1", "wait 0.6");
    }
}
