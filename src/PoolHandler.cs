using System.Collections;
using UnityEngine;

/// <summary>
/// The sniper's pooled effects: the spent shell of each shot, the muzzle fire of the four gun families and the
/// blood splat of a hit. Each is taken from its pool where it shows and goes back after its time.
/// </summary>
public class PoolHandler : SingeltonBase<PoolHandler>
{
    private const float SHELL_TIME = 1f;
    private const float FIRE_TIME = 0.2f;
    private const float SPLAT_TIME = 0.5f;

    public Transform shellPrefab;
    public Transform splatPrefab;
    public Transform[] fireEffectPrefabs;

    void Awake()
    {
        shellPrefab.CreatePool();
        splatPrefab.CreatePool();
        foreach (Transform fire in fireEffectPrefabs)
        {
            fire.CreatePool();
        }
    }

    public void spawnShell(Vector3 position)
    {
        StartCoroutine(show(shellPrefab, position, shellPrefab.rotation, SHELL_TIME));
    }

    public void spawnFireEffect(Vector3 position, Vector3 eulerAngles, int gunFamily)
    {
        StartCoroutine(show(fireEffectPrefabs[gunFamily], position, Quaternion.Euler(eulerAngles), FIRE_TIME));
    }

    public void showSplat(Vector3 position)
    {
        StartCoroutine(show(splatPrefab, position, splatPrefab.rotation, SPLAT_TIME));
    }

    IEnumerator show(Transform prefab, Vector3 position, Quaternion rotation, float time)
    {
        Transform effect = prefab.Spawn(position, rotation);
        yield return new WaitForSeconds(time);
        effect.Recycle();
    }
}
