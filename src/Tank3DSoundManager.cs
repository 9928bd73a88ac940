/*
 * Plays and stops the game's sound effects, each bound to one AudioSource field chosen through the
 * Sound enum. Play does nothing while PreferenceManager reports sound off. Most sounds fire as
 * one-shots of their source's clip, GunFire and TankMove start only when not already playing, and
 * Garage plays twice on a delay. Stop halts the matching source. Both methods log and swallow any
 * exception, such as one from an unassigned source.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tank3DSoundManager : MonoBehaviour {

    /// <summary>
    /// Each member selects the AudioSource field of the same name in both Play and Stop.
    /// </summary>
    public enum Sound
    {
        TurretFire,
        TankFire,
        HitExplosion,
        Garage,
        TankMove,
        Purchase,
        GunFire,
        Shield,
        Nos,
        EMP,
        Heal,
        Walk,
        FallImpact,
        ObjectHit
    }
    public AudioSource TurretFire;
    public AudioSource TankFire;
    public AudioSource HitExplosion;
    public AudioSource Garage;
    public AudioSource TankMove;
    public AudioSource Purchase;
    public AudioSource GunFire;
    public AudioSource Shield;
    public AudioSource Nos;
    public AudioSource EMP;
    public AudioSource Heal;
    public AudioSource Walk;
    public AudioSource FallImpact;
    public AudioSource ObjectHit;

    float MoveVolume = 0.6f;
    void Start ()
    {
    }

    void Update ()
    {   
    }

    public void Play(Sound sound)
    {
        // The sound setting is checked before anything starts, so with sound off even Garage's
        // delayed plays are not scheduled; Stop has no such check.
        if(!PreferenceManager.getSoundStatus()) {
            return;
        }
        try{
            // The tests are separate ifs, but at most one matches, since each compares with a
            // different enum value.
            if(sound == Sound.TurretFire)
            {
                // PlayOneShot overlaps any clip already sounding on the same source, so rapid
                // calls layer shots rather than cutting each other off.
                TurretFire.PlayOneShot(TurretFire.clip);
            }
            if(sound == Sound.TankFire)
            {
                TankFire.PlayOneShot(TankFire.clip);
            }
            // GunFire loops until Stop(Sound.GunFire), and repeated Play calls while it sounds do
            // not restart it.
            if(sound == Sound.GunFire && !GunFire.isPlaying)
            {
                GunFire.loop = true;
                GunFire.Play();
            }
            if(sound == Sound.HitExplosion)
            {
                HitExplosion.PlayOneShot(HitExplosion.clip);
            }
            if(sound == Sound.Garage)
            {
                // The clip plays after 0.5 s and again 3 s later, 3.5 s from the call; each call
                // starts its own coroutine, so two quick calls give four plays.
                StartCoroutine(DelayedPlay(Garage, 0.5f, 3f));
            }	
            
            // TankMove uses Play rather than a one-shot, so it is not restarted while sounding,
            // and whether it loops depends on the source's own setting.
            if(sound == Sound.TankMove && !TankMove.isPlaying)
            {
                TankMove.Play();
            }

            if(sound == Sound.Shield)
            {
                Shield.PlayOneShot(Shield.clip);
            }
            if(sound == Sound.EMP)
            {
                EMP.PlayOneShot(EMP.clip);
            }
            if(sound == Sound.Heal)
            {
                Heal.PlayOneShot(Heal.clip);
            }
            if(sound == Sound.Nos)
            {
                Nos.PlayOneShot(Nos.clip);
            }
            if(sound == Sound.Purchase)
            {
                Purchase.PlayOneShot(Purchase.clip);
            }
            if(sound == Sound.Walk)
            {
                Walk.PlayOneShot(Walk.clip);
            }
            if(sound == Sound.FallImpact)
            {
                FallImpact.PlayOneShot(FallImpact.clip);
            }
            if(sound == Sound.ObjectHit)
            {
                ObjectHit.PlayOneShot(ObjectHit.clip);
            }
        }
        catch(System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Plays the source's own clip after delay seconds and again secondDelay seconds later.
    /// </summary>
    IEnumerator DelayedPlay(AudioSource source, float delay, float secondDelay)
    {
        yield return new WaitForSeconds(delay);
        source.PlayOneShot(source.clip);
        yield return new WaitForSeconds(secondDelay);
        source.PlayOneShot(source.clip);
    }
    public void Stop(Sound sound)
    {
        try{
            if(sound == Sound.TurretFire)
            {
                // Stop halts everything on that source, one-shots included.
                TurretFire.Stop();
            }
            if(sound == Sound.TankFire)
            {
                TankFire.Stop();
            }
            if(sound == Sound.HitExplosion)
            {
                HitExplosion.Stop();
            }
            if(sound == Sound.Garage)
            {
                // Also ends a DelayedPlay still waiting, this script's only coroutine.
                StopAllCoroutines();
                Garage.Stop();
            }		
            if(sound == Sound.TankMove)
            {
                TankMove.Stop();
            }
            if(sound == Sound.Purchase)
            {
                Purchase.Stop();
            }
            if(sound == Sound.GunFire)
            {
                // Clears the loop flag that Play set, as well as stopping the sound.
                GunFire.loop = false;
                GunFire.Stop();
            }
            if(sound == Sound.Shield)
            {
                Shield.Stop();
            }
            if(sound == Sound.EMP)
            {
                EMP.Stop();
            }
            if(sound == Sound.Heal)
            {
                Heal.Stop();
            }
            if(sound == Sound.Nos)
            {
                Nos.Stop();
            }
            if(sound == Sound.Walk)
            {
                Walk.Stop();
            }
            if(sound == Sound.FallImpact)
            {
                FallImpact.Stop();
            }
            if(sound == Sound.ObjectHit)
            {
                ObjectHit.Stop();
            }
        }
        catch(System.Exception e)
        {
            // Only the message is logged, and an exception skips the remaining tests of that call.
            Debug.Log(e.Message);
        }
    }
}
