/*
 * Enemy kinds that RoomManager maps to prefabs; FinalBoss falls to its default basic minion.
 */
using UnityEngine;
using UnityEngine.Events;

public enum EnnemyType
{
    MinionBasis = 0,
    MinionMasked = 1,
    MinionMaster = 2,
    FinalBoss = 3,
}
