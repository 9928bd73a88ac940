using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// On the player's tank: applies the power-ups it picks up. NOS runs the tank's drive (its animator) at double speed,
/// SHIELD raises its Shield (untagged, so hits land on the shield, not on the tank) and ROCKETS adds a round to each
/// rocket volley, each for Duration seconds; HEALTH fills its health; EMP hits every enemy tank with the tank's own
/// damage. OnShiledPickedEvent tells listeners a shield was picked.
/// </summary>
public class PowerUpManager : MonoBehaviour
{
    public static event Action OnShiledPickedEvent;

    public GameObject Shield;
    public float Duration = 10;

    public void PowerUpAcquired(PickUpItem.PickUpItemEnumeration type)
    {
        Tank3DSoundManager sounds = FindObjectOfType<Tank3DSoundManager>();
        HealthController tank = GetComponent<HealthController>();
        BotControl bot = GetComponent<BotControl>();
        switch (type)
        {
            case PickUpItem.PickUpItemEnumeration.NOS:
                bot._AnimControl.speed = 2;
                StartCoroutine(Lasting(() => bot._AnimControl.speed = 1));
                sounds.Play(Tank3DSoundManager.Sound.Nos);
                break;
            case PickUpItem.PickUpItemEnumeration.SHIELD:
                Shield.SetActive(true);
                StartCoroutine(Lasting(() => Shield.SetActive(false)));
                sounds.Play(Tank3DSoundManager.Sound.Shield);
                if (OnShiledPickedEvent != null)
                {
                    OnShiledPickedEvent();
                }
                break;
            case PickUpItem.PickUpItemEnumeration.HEALTH:
                tank.health = tank.TotalHealth;
                tank.HealthBarSlider.transform.localScale = Vector3.one;
                sounds.Play(Tank3DSoundManager.Sound.Heal);
                break;
            case PickUpItem.PickUpItemEnumeration.EMP:
                foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("EnemyTank"))
                {
                    enemy.GetComponentInChildren<HealthController>().getHitWithDamage(tank.damage);
                }
                sounds.Play(Tank3DSoundManager.Sound.EMP);
                break;
            case PickUpItem.PickUpItemEnumeration.ROCKETS:
                bot._Rocket.Rounds++;
                StartCoroutine(Lasting(() => bot._Rocket.Rounds--));
                break;
        }
    }

    IEnumerator Lasting(Action end)
    {
        yield return new WaitForSeconds(Duration);
        end();
    }
}
