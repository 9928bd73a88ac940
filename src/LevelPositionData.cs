using System;
using UnityEngine;

/// <summary>
/// One set of a sniper scene's spawn points: for each kind of unit, the object whose children are the points
/// (on an escort level, its "Start" child holds s0..sN and its "Exit" child e0..eN).
/// </summary>
[Serializable]
public class LevelPositionData
{
    public GameObject SoldierSpawnPointParent;
    public GameObject TankSpawnPointParent;
    public GameObject CopterSpawnPointParent;
}
