/*
 * Tweens the ship around the WayPoint children of targetParent in a closed cycle, taking
 * moveTimeEach seconds per leg. Each leg sets a heading that Update eases toward while the AI
 * reports the player out of range. While the player is in range, Update hands facing to
 * LookAtScript instead.
 */
using UnityEngine;

public class MoveHoverShip : MonoBehaviour {

    public Transform targetParent;

    private WayPoint[] Target;
    public float moveTimeEach = 4;
    private Quaternion targetRotation;

    private AIController ai;
    private LookAtScript lookscript;
    int i;

	// Use this for initialization
	void Start () {

        Target = targetParent.GetComponentsInChildren<WayPoint>();

        GetComponentInChildren<LookAtMoveDirection>().enabled = false;
        lookscript = GetComponentInChildren<LookAtScript>();
        ai = GetComponentInChildren<AIController>();
        MoveShipLoop();

	}
	
	// Update is called once per frame
	void Update () 
    {
        if (ai.PlayerInRange)
        {
            if (!lookscript.enabled)
            {
                lookscript.enabled = true;
            }
        }
        else
        {
            if (lookscript.enabled)
            {
                lookscript.enabled = false;
            }
            // Easing by deltaTime times 2 closes a share of the remaining angle each frame, so the
            // turn slows as the ship nears the heading.
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 2f);
        }
	}

    void MoveShipLoop()
    { 
        targetRotation = Quaternion.LookRotation(Target[i].transform.position - transform.position, transform.up);

        LeanTween.move(gameObject, Target[i].transform.position, moveTimeEach)
            .setEase(LeanTweenType.easeInOutSine)
            .setOnComplete(obj =>
            {
                // The index wraps after the last waypoint, so with 3 points it goes 0, 1, 2, 0.
                // Each call only starts a tween and returns.
                i = (i + 1) % Target.Length;
                MoveShipLoop();
            });
    }

    
}
