/*
 * Fires rockets in two phases. Each shot dips the barrel, spawns a rocket and a fire effect, and
 * flies the rocket straight up to ShootHeight with its RocketScript off. It then aims the rocket
 * at the player, marks the player's spot with the warning disc, and drives the rocket forward
 * until it is destroyed or drops below y -65. After TimeBetweenFire the cannon enables its sibling
 * cannons under the same parent and disables itself, so the cannons take turns. Deactivate waits
 * for a shot in flight before switching the object off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tank3DSAMCannon : MonoBehaviour {
    public GameObject BulletPrefab;
    public float ShootHeight;
    public float TimeBetweenFire;
    public float LaunchSpeed;
    public float StrikeSpeed;
    public GameObject FireEffect;
    Transform Player;
    public Transform WarningDisc;

    Transform Target;
    public GameObject Barrel;
    public bool IsFiring;
    public GameObject temp;
    void Start ()
    {
        // Player is looked up once; if no "PlayerTank" exists at start it stays null and the
        // warning disc is not shown.
        temp = GameObject.FindGameObjectWithTag ("PlayerTank");
        if (temp != null) {
            Player = temp.transform;
        }
    }
    void Update()
    {
    }
    void OnEnable()
    {
        // Started by name so the routine belongs to this component; enabling the cannon is what
        // triggers a shot. A shot still in flight keeps its routine, which hands on the turn; one
        // waiting between shots gives way to the new one.
        if (IsFiring)
            return;
        StopCoroutine("FireRoutine");
        StartCoroutine("FireRoutine");
    }
    void OnDisable()
    {
    }

    IEnumerator FireRoutine()
    {
        float distance = 1f;
        float moveDur = 0.25f;
        IsFiring = true;
        // The barrel dips by distance over half of moveDur and rises back over the other half,
        // 0.125 s each way.
        LeanTween.moveLocalY(Barrel, Barrel.transform.localPosition.y - distance, moveDur / 2f).setOnComplete(delegate{
            LeanTween.moveLocalY(Barrel, Barrel.transform.localPosition.y + distance, moveDur / 2f);
        });

        // Euler(-90, 0, 0) points the rocket's forward axis upward, which the climb loop relies on
        // since it moves along forward.
        GameObject rocket = Instantiate(BulletPrefab, transform.position, Quaternion.Euler(Vector3.left * 90)) as GameObject;
        GameObject fireEffect = Instantiate(FireEffect, transform.position, Quaternion.Euler(Vector3.right * 90)) as GameObject;
        Vector3 upPosition = rocket.transform.position + (Vector3.up * ShootHeight);
        // The climb ends once the rocket is within 2 units of the point ShootHeight above the
        // spawn, moving LaunchSpeed units per second.
        float maxDistance = 2f;
        // RocketScript stays off for the whole climb and is switched on only after the rocket is
        // aimed.
        rocket.GetComponent<RocketScript>().enabled = false;
        while(Vector3.Distance(rocket.transform.position, upPosition) > maxDistance)
        {
            rocket.transform.Translate(rocket.transform.forward * LaunchSpeed * Time.deltaTime, Space.World);
            yield return new WaitForEndOfFrame();
        }

        rocket.transform.LookAt(Player);
        if(Player != null && WarningDisc != null) {
            WarningDisc.gameObject.SetActive(true);
            WarningDisc.renderer.enabled = true;
            // The disc keeps its own height and moves to the player's x and z at the moment of
            // aiming.
            WarningDisc.position = new Vector3(Player.transform.position.x, WarningDisc.position.y, Player.transform.position.z);
        }
        rocket.GetComponent<RocketScript>().enabled = true;

        // Ends when the rocket object has been destroyed or has fallen below y = -65.
        while(rocket != null && rocket.transform.position.y > -65f)
        {
            rocket.transform.Translate(rocket.transform.forward * StrikeSpeed * Time.deltaTime, Space.World);
            yield return new WaitForEndOfFrame(); 
        }

        if(WarningDisc) {
            WarningDisc.gameObject.SetActive(false);
        }

        // IsFiring clears before the gap, so OnEnable and DeactivateAfterFire treat the cannon as
        // idle during the wait.
        IsFiring = false;
        yield return new WaitForSeconds(TimeBetweenFire);
        // Waits TimeBetweenFire before passing the turn, so cannons alternate with that gap; a cannon switched off
        // meanwhile passes it to none.
        if (enabled)
            EnableSiblingCannon();
    }
    void EnableSiblingCannon()
    {
        // The search covers every cannon under the parent, this one included and skipped; with
        // three cannons both others are enabled, and each starts a shot.
        Tank3DSAMCannon[] cannons = transform.parent.GetComponentsInChildren<Tank3DSAMCannon>();
        foreach(Tank3DSAMCannon cannon in cannons)
        {
            if(cannon != this)
            {
                cannon.enabled = true;
            }
        }
        // Being disabled lets the next enable start a new FireRoutine.
        enabled = false;
    }
    public void Deactivate()
    {
        StartCoroutine(DeactivateAfterFire());
    }
    IEnumerator DeactivateAfterFire()
    {
        // Polls once a frame until the current shot clears IsFiring, then deactivates the whole
        // GameObject.
        while(IsFiring)
        {
            yield return new WaitForEndOfFrame();
        }

        gameObject.SetActive(false);
    }
}
