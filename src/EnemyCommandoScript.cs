using UnityEngine;

/// <summary>
/// A foot soldier who fires rockets at the player instead of bullets; a rocket hurts the player when it reaches him.
/// </summary>
public class EnemyCommandoScript : EnemyScript
{
    public oldRocketScript rocketPrefab;

    public void onRocketSpawnSAD(EnemyDO pData)
    {
        onSpawn(pData);
    }

    public void onRocketSpawnPAB(EnemyDO pData, Transform et)
    {
        onSpawn(pData, et);
    }

    public override void OnStartingFire()
    {
        rocketPrefab.CreatePool();
        if (animScript != null)
        {
            animScript.playAnim(ANIMSTATES.Infantry.FIRE);
        }
    }

    public override void OnGunFired()
    {
        rocketPrefab.Spawn(transform.position).launch(getTarget().transform.position, myData.damage);
    }
}
