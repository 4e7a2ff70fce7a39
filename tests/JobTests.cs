/*
 * Plays each job as a player would, through the typed commands of Play, with the game freshly
 * started for every test. It checks what the player would see: scene names, menu objects,
 * positions, animator states and the life bar. Most tests pick a profile and a power with Choose,
 * walk into room 1 with EnterRoom1, then wait or attack, so the wait times follow the game's
 * speeds. An input given with move stays held until the next move command.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of ../shared/JOBS.md, played as a player plays it.</summary>
public class JobTests : Play
{
    [Fact]
    public void MainMenuShowsInstructionsPlaysAndQuits()
    {
        Assert.Equal("MainMenu", Scene);
        Do("click Instructions");
        // Opening the instructions adds a second object named Instructions, and Back removes it
        // again, leaving one.
        Assert.Equal(2, All("Instructions").Length);
        Do("click Back");
        Assert.Single(All("Instructions"));
        Do("click Play");
        Assert.Equal("MainScene", Scene);

        Program.Start();
        Do("click Quit");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void CharacterCreationNeedsProfileAndPowerThenStartsTheFight()
    {
        Do("click Play");
        Assert.NotNull(Find("CharacterMenu"));
        Assert.Equal("Choice", Find("GameManager").GetComponent<AudioSource>().clip.name);

        // Valid is clicked first with nothing chosen and then with only a profile; the menu
        // staying open both times shows that a profile and a power are needed.
        Do("click Valid", "click Profile0", "click Valid");
        Assert.NotNull(Find("CharacterMenu"));
        // Profile0 lights 8 attack images, 4 resistance images and 2 life images, counted by Lit
        // over each bar's eight images.
        Assert.Equal((8, 4, 2), (Lit("Attack"), Lit("Resistance"), Lit("Life")));
        Do("click Power2");
        Assert.Equal("You will become really slow after using your power", Find("SideEffect").GetComponent<UnityEngine.UI.Text>().text);
        // Forward input is held here, yet Dave's z stays 0 while the menu is open.
        Do("move 0 1", "wait 0.5");
        Assert.Equal(0, Position("Dave").z);

        Do("click Valid", "wait 1");
        Assert.Null(Find("CharacterMenu"));
        Assert.Equal("Fight", Find("GameManager").GetComponent<AudioSource>().clip.name);
        // The forward input from before is still held, so once the menu closes Dave walks about 5
        // units along z in the waited second.
        Assert.InRange(Position("Dave").z, 4.5f, 5.5f);
    }

    [Fact]
    public void MovingTurnsDaveAndTheCameraAndDuckFollow()
    {
        Choose(0, 0);
        Do("move 1 0", "wait 0.2");
        // After 0.2 s of moving right the duck sits at (1, 2, 0); the vectors are compared as
        // their printed strings.
        Assert.Equal(new Vector3(1, 2, 0).ToString(), Position("SpiritDuck").ToString());
        Do("wait 1");
        Do("move 0 0", "wait 0.5");
        Vector3 dave = Position("Dave");
        Assert.InRange(dave.x, 5.5f, 6.5f);
        // Dave faces along +x, which is 90 degrees about y, and the camera keeps a fixed offset of
        // (0, 25, -10) from him.
        Assert.Equal(90, Find("Dave").transform.eulerAngles.y, 1);
        Assert.Equal((dave + new Vector3(0, 25, -10)).ToString(), Position("Camera").ToString());
        // The duck trails within 5 units of Dave and has gone past x = 1.
        Assert.InRange(Vector3.Distance(Position("SpiritDuck"), dave), 0, 5);
        Assert.True(Position("SpiritDuck").x > 1);
    }

    [Fact]
    public void ARoomLocksSpawnsInTurnAndOpensWhenAllAreDefeated()
    {
        Choose(0, 0);
        EnterRoom1();
        Assert.Equal("Close", State("EntryDoor1"));
        // Just after entry, the first two minions stand on either side of x = 0.
        Assert.True(Position("MinionBasis").x < 0 && Position("MinionMasked").x > 0);

        var seen = new System.Collections.Generic.List<string>();
        var spawned = new System.Collections.Generic.HashSet<Minion>();
        // Attacks in rounds of 0.6 s, at most 60 rounds, until the exit door opens. Each round
        // records which minion names have appeared, in first-seen order, and every Minion instance
        // met.
        for (int i = 0; i < 60 && State("ExitDoor1") != "Open"; i++)
        {
            seen.AddRange(new[] { "MinionBasis", "MinionMasked", "MinionMaster" }.Where(n => All(n).Length > 0).Except(seen));
            spawned.UnionWith(Object.FindObjectsOfType<Minion>());
            // In no round are more than two minions activated at once.
            Assert.True(seen.Count > 0 && Object.FindObjectsOfType<Minion>().Count(m => m.Activated) <= 2);
            Do("press Fire1", "wait 0.6");
        }
        Assert.Equal(new[] { "MinionBasis", "MinionMasked", "MinionMaster" }, seen);
        Assert.Equal(3, spawned.Count);
        // Once the door is open, every minion left is deactivated, and the bar is below 1 from the
        // hits taken.
        Assert.All(Object.FindObjectsOfType<Minion>(), m => Assert.False(m.Activated));
        float life = LifeBar;
        Assert.True(life < 1);

        // Walking on until room 2 closes its entry door must refill the bar by more than 0.05.
        Do("move 0 1");
        WaitFor(() => State("EntryDoor2") == "Close", 6);
        Do("move 0 0", "wait 0.3");
        Assert.True(LifeBar > life + 0.05f);
    }

    [Fact]
    public void AttackDamagesByStrengthLessResistanceAndDefeatedMinionsFallAndDisappear()
    {
        Choose(0, 0);
        EnterRoom1();
        Do("press Fire1");
        Assert.Equal("Attack", State("Dave"));
        Do("wait 0.6");
        // One attack leaves both first minions standing; the second attack, 0.6 s later, downs
        // both.
        Assert.Equal(new[] { true, true }, Standing("MinionBasis").Concat(Standing("MinionMasked")));
        Do("press Fire1", "wait 0.6");
        Assert.Equal(new[] { false, false }, Standing("MinionBasis").Concat(Standing("MinionMasked")));
        // Two bones lose their kinematic flag, so physics makes them fall.
        Assert.Equal(2, All("Bone").Count(b => !b.GetComponent<Rigidbody>().isKinematic));
        Assert.Single(All("MinionMaster"));
        // Ten seconds later, the downed MinionBasis object is gone.
        Do("wait 10");
        Assert.Empty(All("MinionBasis"));
    }

    [Fact]
    public void ShockwaveStrikesAroundDaveThenHeDabsOncePerRoom()
    {
        Choose(2, 0);
        EnterRoom1();
        Do("press Fire2");
        Assert.Equal("Shockwave", State("Dave"));
        Do("wait 1");
        // The shockwave downs both minions within a second, and its object is removed.
        Assert.Equal(new[] { false, false }, Standing("MinionBasis").Concat(Standing("MinionMasked")));
        Assert.Null(Find("Shockwave"));

        float z = Position("Dave").z;
        // For nine seconds after the shockwave, Dave does not move at all despite the held input.
        Do("move 1 0", "wait 9");
        Assert.Equal(0, Position("Dave").x);
        // A second Fire2 in the same room starts no shockwave.
        Do("move 0 0", "press Fire2");
        Assert.NotEqual("Shockwave", State("Dave"));
        Do("move 1 0", "wait 1.5");
        // Afterwards Dave moves right again, more than 2 units in 1.5 s, and his z is unchanged.
        Assert.True(Position("Dave").x > 2);
        Assert.Equal(z, Position("Dave").z);
    }

    [Fact]
    public void AHitLowersTheLifeBarThenDaveIsSafeForAWhileAndAtZeroTheGameIsOver()
    {
        Choose(0, 0);
        EnterRoom1();
        WaitFor(() => LifeBar < 1, 3);
        Do("wait 1.2");
        // One hit takes (10 - 4) / 50 = 0.12 off the bar, leaving 0.88 to two decimals. Waiting
        // 1.2 s after the first drop shows that no second hit lands in that time.
        Assert.Equal(1 - (10 - 4) / 50f, LifeBar, 2);
        Assert.Null(Find("GameOver"));

        // Left alone for 30 s, the bar reaches 0. The game over object then appears, Dave's
        // animator stops and a bone falls freely.
        Do("wait 30");
        Assert.Equal(0, LifeBar, 2);
        Assert.NotNull(Find("GameOver"));
        Assert.False(Find("Dave").GetComponent<Animator>().enabled);
        Assert.False(Find("Bone").GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void RestartRoomKeepsTheStatsRestartAsksAgainAndQuitEnds()
    {
        Choose(0, 0);
        EnterRoom1();
        WaitFor(() => Find("GameOver") != null, 40);
        // RestartRoom reloads MainScene without the character menu and puts Dave at z = 14. The
        // same hit still costs 0.12 of the bar.
        Do("click RestartRoom");
        Assert.Equal("MainScene", Scene);
        Assert.Null(Find("CharacterMenu"));
        Assert.Equal(14, Position("Dave").z);
        WaitFor(() => LifeBar < 1, 3);
        Do("wait 1.2");
        Assert.Equal(1 - (10 - 4) / 50f, LifeBar, 2);

        WaitFor(() => Find("GameOver") != null, 40);
        // Restart instead brings back the character menu, with Dave at z = 0.
        Do("click Restart");
        Assert.NotNull(Find("CharacterMenu"));
        Assert.Equal(0, Position("Dave").z);

        Do("click Profile2", "click Power0", "click Valid");
        EnterRoom1();
        WaitFor(() => Find("GameOver") != null, 40);
        Do("click Quit");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void TheWinZoneLoadsWinSceneAndMenuGoesBack()
    {
        Choose(1, 0);
        Do("move 0 1");
        // WaitFor gives up silently after 20 s, so the assertion below is the one that fails if
        // the win zone is never reached.
        WaitFor(() => Scene == "WinScene", 20);
        Assert.Equal("WinScene", Scene);
        Do("click Menu");
        Assert.Equal("MainMenu", Scene);
    }
}
