using UnityEngine;

/// <summary>
/// An armed jeep: it fires at the player from its post, or drives from its start to its exit on an escort level.
/// </summary>
public class EnemyHUMVScript : EnemyScript
{
    public void onHUMVSpawnSAD(EnemyDO pData)
    {
        onSpawn(pData);
    }

    public void onHUMVSpawnPAB(EnemyDO pData, Transform et)
    {
        onSpawn(pData, et);
    }
}
