/*
 * Checks the rules behind the jobs by reading hidden state and timing effects. The attack combo
 * counter is read through reflection. The heal and magic ray powers' side effects last until the
 * current room's exit door opens.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on: the combo and the powers' side effects.</summary>
public class RuleTests : Play
{
    [Fact]
    public void ComboCountsOneTwoThreeThenWrapsAndResetsAfterAPause()
    {
        Choose(0, 0);
        // m_combo is a private instance field of Dave, read after each press.
        FieldInfo combo = typeof(Dave).GetField("m_combo", BindingFlags.Instance | BindingFlags.NonPublic);
        var combos = new List<int>();
        // Four presses 0.2 s apart read 1, 2, 3 and then 0 as the count wraps. A fifth press
        // followed by a 0.6 s wait reads 0 again, because the pause reset it.
        foreach (string wait in new[] { "wait 0.2", "wait 0.2", "wait 0.2", "wait 0.2", "wait 0.6" })
        {
            Do("press Fire1", wait);
            combos.Add((int)combo.GetValue(Object.FindObjectOfType<Dave>()));
        }
        Assert.Equal(new[] { 1, 2, 3, 0, 0 }, combos);
    }

    [Fact]
    public void HealRefillsTheLifeBarAndHalvesDavesSpeedUntilTheRoomIsClear()
    {
        Choose(0, 2);
        EnterRoom1();
        WaitFor(() => LifeBar < 1, 3);
        Do("press Fire2", "wait 1.1");
        Assert.Equal(1, LifeBar, 2);
        float x = Position("Dave").x;
        Do("move 1 0", "wait 0.4", "move 0 0");
        // While the heal's side effect lasts, 0.4 s of walking covers about 1 unit. After the room
        // is fought clear it covers about 2, compared to one decimal.
        Assert.Equal(1, Position("Dave").x - x, 1);

        Fight("ExitDoor1");
        x = Position("Dave").x;
        Do("move 1 0", "wait 0.4", "move 0 0");
        Assert.Equal(2, Position("Dave").x - x, 1);
    }

    [Fact]
    public void MagicRayDamagesFor1Point5SecondsThenABoatEvery10SecondsUntilTheRoomIsClear()
    {
        bool[] Boats() => Enumerable.Range(0, 3).Select(i => Find("Boat" + i) != null).ToArray();
        Choose(0, 1);
        // A brief step right turns Dave to face +x before the ray is fired.
        Do("move 1 0", "wait 0.1", "move 0 0", "press Fire2");
        Assert.NotNull(Find("MagicRay"));
        Do("wait 1.6");
        Assert.Null(Find("MagicRay"));
        Assert.Equal(90, Find("Dave").transform.eulerAngles.y, 1);
        // One boat exists after the ray, and a second appears ten seconds later.
        Assert.Equal(new[] { true, false, false }, Boats());
        Do("wait 10");
        Assert.Equal(new[] { true, true, false }, Boats());

        EnterRoom1();
        Fight("ExitDoor1");
        Assert.Equal(new[] { false, false, false }, Boats());

        Do("move 0 1");
        WaitFor(() => State("EntryDoor2") == "Close", 6);
        Do("move 0 0", "wait 0.3", "press Fire2", "wait 1.6");
        // In room 2 a single ray clears the room: its exit door opens and no boats remain.
        Assert.Equal("Open", State("ExitDoor2"));
        Assert.Equal(new[] { false, false, false }, Boats());
    }
}
