using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A sniper level's enemy unit, spawned from the spawner's pool. On a stand-and-deliver level it fires at the
/// player from where it spawned; on an escort level it runs to its exit point and escapes there. The player's shots
/// take its health; at 0 it dies, is counted and goes back to its pool once its death has played.
/// </summary>
public class EnemyScript : MonoBehaviour
{
    private const float RECYCLE_DELAY = 4f;
    private const float EXIT_REACHED = 0.1f;

    public static event Action OnEnemyKilled;
    public static event Action OnEnemyExit;

    public EnemyAnimScript animScript;
    public AudioSource deathSound, crashAudio;

    protected EnemyDO myData;
    private float health;
    private bool isDead;
    private Transform exitPoint;

    /// <summary>Infantry bleeds when hit and earns a kill shot.</summary>
    public bool isSoldier
    {
        get { return this is EnemySoldierScript || this is EnemyCommandoScript; }
    }

    protected void onSpawn(EnemyDO pData)
    {
        onSpawn(pData, null);
    }

    protected void onSpawn(EnemyDO pData, Transform exit)
    {
        myData = pData;
        health = pData.health;
        isDead = false;
        exitPoint = exit;
        StopAllCoroutines();
        StartCoroutine(exit == null ? "fireRoutine" : "runToExit");
    }

    IEnumerator fireRoutine()
    {
        OnStartingFire();
        while (true)
        {
            yield return new WaitForSeconds(myData.fireDelay);
            yield return Methods._sync(this);
            if (!LMC.gameplayOver)
            {
                OnGunFired();
            }
        }
    }

    IEnumerator runToExit()
    {
        while (Vector3.Distance(transform.position, exitPoint.position) > EXIT_REACHED)
        {
            transform.LookAt(exitPoint.position);
            transform.position = Vector3.MoveTowards(transform.position, exitPoint.position, myData.moveSpeed * Time.deltaTime);
            yield return null;
        }
        LMC.totalEnemyUnitsInScene--;
        if (OnEnemyExit != null)
        {
            OnEnemyExit();
        }
        this.Recycle();
    }

    /// <summary>Takes the damage off the unit's health; true when this hit killed it.</summary>
    public bool setDamage(float damage)
    {
        if (isDead)
        {
            return false;
        }
        health -= damage;
        if (health > 0)
        {
            return false;
        }
        isDead = true;
        StopAllCoroutines();
        LMC.g_enemyUnitsRemaining--;
        LMC.totalEnemyUnitsInScene--;
        playDeathAnimation();
        if (OnEnemyKilled != null)
        {
            OnEnemyKilled();
        }
        Invoke("recycle", RECYCLE_DELAY);
        return true;
    }

    void recycle()
    {
        this.Recycle();
    }

    /// <summary>The player, whom the unit aims at.</summary>
    protected GameObject getTarget()
    {
        return FindObjectOfType<PlayerScript>().gameObject;
    }

    public virtual void OnStartingFire()
    {
    }

    /// <summary>A shot: it hits the player for the unit's damage.</summary>
    public virtual void OnGunFired()
    {
        getTarget().GetComponent<PlayerScript>().setDamage(myData.damage);
    }

    public virtual void playDeathAnimation()
    {
        Methods.playSound(deathSound);
    }

    void crashSound()
    {
        Methods.playSound(crashAudio);
    }
}
