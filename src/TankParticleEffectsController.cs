/*
 * Stops the particle system in Start and plays it when the hit hook message arrives.
 */
using UnityEngine;

public class TankParticleEffectsController : MonoBehaviour 
{
    public ParticleSystem _ParticleSystem;

    void Start()
    {
        _ParticleSystem.Stop();
    }

    void HealthControllerDeathHook()
    {
    }

    void HealthControllerHitHook()
    {
        _ParticleSystem.Play();
    }

    void Update()
    {
        
    }

}
