using UnityEngine;

/// <summary>
/// The animation of a special (rotary) gun: it spins up while fired, stops, or plays its reload; the state is the
/// gun's animator trigger.
/// </summary>
public class SpecialGunAnimScript : MonoBehaviour
{
    public enum GunState
    {
        Fire,
        Stop,
        Reload
    }

    public GunState state = GunState.Stop;

    public void playAnim(GunState pState)
    {
        state = pState;
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetTrigger(pState.ToString());
        }
    }
}
