/*
 * Places an on-screen aim sprite over enemies and points the turret's gun and rockets at them.
 * Each LateUpdate raycasts forward from the child RocketController. A hit on an EnemyTank or SAM
 * puts the sprite over the hit object and aims the gun; on other frames the script rebuilds a
 * candidate list and hands the first visible, in-range candidate to SetAim. TargetTankRoutine runs
 * the same ray test every frame against one given tank for the tutorial. It shares the targeting
 * fields with LateUpdate and stops once it locks on or the tank is gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TurretAimScript : MonoBehaviour
{

    /// <summary>
    /// The aim object
    /// </summary>
    public GameObject AimSprite;
    /// <summary>
    /// The current target that we have.
    /// </summary>
    public GameObject cTarget;
    /// <summary>
    /// Is the tank targeted.
    /// </summary>
    public bool isTargeted;
    /// <summary>
    /// The targetting retiring time. Starts at 0 and grows every frame. Once it exceeds the
    /// reset time without a new hit, the tank is considered to be detargeted.
    /// </summary>
    private float targetRetireTime;
    /// <summary>
    /// The time for which the targetting is said to be reset. When the targetting retirement
    /// time hits this value, the tank is set as detargeted
    /// </summary>
    private float resetTime = 0.2f;
    /// <summary>
    /// Holds the candidate targets rebuilt by UpdateList; it is null until UpdateList first runs,
    /// so AimAir must come after it.
    /// </summary>
    private List<GameObject> helicopters;
    private Camera MainCameraObject;
    private Vector3 screenPos;
    private Vector3 AimspriteSmall;
    private Vector3 AimspriteLarge;
    public GameObject _Target { get { return target; } }

    private bool isLocked = false;
    private GameObject target;
    private RocketController _RocketCont;

    /// <summary>
    /// Compared against squared distance, so 22000 allows a real distance of about 148.3 units.
    /// </summary>
    private float MAXdistance = 22000f;
    private float MINdistance;
    private float MINdistance_HELICOPTER;
	void Start () {
        // Takes the aim sprite from beside the health bar of the first object tagged EnemyTank, so
        // such an object must exist in the scene at Start.
        GameObject thisTank = GameObject.FindGameObjectWithTag("EnemyTank");
        HealthController Health = thisTank.GetComponentInChildren<HealthController>();
        if (!Health) Health = thisTank.GetComponent<HealthController>();
        if (Health)
            AimSprite = Health.HealthBarSlider.transform.parent.FindChild("Aim").gameObject;
        AimspriteSmall = AimSprite.transform.localScale;
        AimspriteLarge = AimspriteSmall;
        // The small scale is one unit less per axis than the starting scale; for example, 3,3,3
        // gives 2,2,2.
        AimspriteSmall = new Vector3(AimspriteSmall.x-1f, AimspriteSmall.y-1f, AimspriteSmall.z-1f);
        targetRetireTime = 0f;
	isTargeted = false;
		MainCameraObject = GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<Camera>();
        _RocketCont = GetComponentInChildren<RocketController>();
        screenPos = new Vector3(-600f, 0f, 0f);
	}
	void LateUpdate () {
	    // The retire timer grows every frame and is zeroed by each enemy hit. A non-enemy hit
	    // clears the target only once more than resetTime (0.2 s) has passed, and a ray that hits
	    // nothing changes neither.
	    targetRetireTime += 1.0f * Time.deltaTime;
        RaycastHit hit;
        Vector3 fwd = gameObject.transform.TransformDirection(Vector3.forward);
        if (_RocketCont &&
            Physics.Raycast(_RocketCont.gameObject.transform.position, fwd, out hit))
        {
            if (hit.collider.gameObject.CompareTag("EnemyTank") || hit.collider.gameObject.CompareTag("SAM"))
            {
                screenPos = MainCameraObject.WorldToScreenPoint(hit.collider.gameObject.transform.position);
                targetRetireTime = 0f;
                isTargeted = true;
                GetComponentInChildren<GunController>().transform.LookAt(hit.collider.transform);
                target = hit.collider.gameObject;
            } else if (targetRetireTime > resetTime)
            {
                targetRetireTime = 0f;
                isTargeted = false;
                target = null;
            }
        }
        // isTargeted is cleared right after the sprite is placed, so the sprite follows the ray
        // only on frames with an enemy hit; every other frame falls through to AimAir.
        if (isTargeted)
        {
            isTargeted = false;
            AimSprite.transform.localPosition = new Vector3(screenPos.x, screenPos.y, 0);
        }
        else
        {
            UpdateList();
            AimAir();
        }
	}
	public void TargetTank (Transform tank)
	{
		StartCoroutine(TargetTankRoutine(tank));
	}
	
	/// <summary>
	/// Needs a Tank3DGamePlayTutorial in the scene. Each pass runs one ray test and then waits for
	/// the end of the frame. A match notifies the tutorial, turns the rocket and gun toward the
	/// tank, and ends the loop after that pass.
	/// </summary>
	IEnumerator TargetTankRoutine (Transform tank) {
		Tank3DGamePlayTutorial tut = GameObject.FindObjectOfType<Tank3DGamePlayTutorial>();
		bool brk = false;
		while (tank != null && !brk) {
		    targetRetireTime += 1.0f * Time.deltaTime;
            RaycastHit hit;
            Vector3 fwd = gameObject.transform.TransformDirection(Vector3.forward);
            if (Physics.Raycast(_RocketCont.gameObject.transform.position, fwd, out hit))
            {
                // Matching is by parent, so any collider under the same parent counts. A hit with no
                // parent (the ground) is no match; tank needs a parent.
                if (hit.collider.transform.parent != null && hit.collider.transform.parent.gameObject == tank.transform.parent.gameObject)
                {
                    screenPos = MainCameraObject.WorldToScreenPoint(hit.collider.gameObject.transform.position);
                    targetRetireTime = 0f;
                    isTargeted = true;
					isLocked = true;
					tut.OnTargetAchieved(tank);
                    gameObject.GetComponentInChildren<RocketController>().transform.LookAt(tank);
					gameObject.GetComponentInChildren<GunController>().transform.LookAt(tank);
					brk = true;
                    target = hit.collider.gameObject;
                }
                else if (targetRetireTime > resetTime)
                {
                    targetRetireTime = 0f;
                    isTargeted = false;
                    target = null;
                }
            }
            // On a match, isLocked is set and then cleared in the same pass. Otherwise the sprite
            // is first moved off screen to -600,0, and AimAir may move it back over a candidate.
            if (isTargeted)
            {
                isTargeted = false;
                AimSprite.transform.localPosition = new Vector3(screenPos.x, screenPos.y, 0);
                isLocked = false;
            }
            else
            {
                AimSprite.transform.localPosition = new Vector3(-600f, 0f, 0f);
                UpdateList();
                AimAir();
            }
			yield return new WaitForEndOfFrame();
		}
	}

    /// <summary>
    /// Sets the aim.
    /// </summary>
    /// <param name="go">Go.</param>
	public void SetAim(GameObject go)
	{		
		// A non-null go gets the sprite placed over it and a lock on its follow child. Null sets
		// the small scale, moves the sprite far off screen and unlocks.
		if (go)
		{
            Vector3 v = MainCameraObject.WorldToScreenPoint(go.transform.position);

			AimSprite.transform.localPosition = new Vector3(v.x + 1f, v.y, 0f);
            // A Transformer positions the sprite by its own position. Target switches to its
            // FlyingBot's follow child only while that bot is active; otherwise this branch leaves
            // isLocked as it was.
            if (go.name == "Transformer")
            {
                if (go.transform.Find("FlyingBot").gameObject.activeSelf)
                {
                    GameObject bot = go.transform.Find("FlyingBot").gameObject;
                    target = bot.transform.Find("follow").gameObject;
                    Debug.LogError("Following the flying bot");
                    isLocked = true;
                }
            }
            else if (go.name == "FlyingBot")
            {
                v = MainCameraObject.WorldToScreenPoint(go.transform.Find("follow").gameObject.transform.position);
                AimSprite.transform.localPosition = new Vector3(v.x + 2f, v.y, 0f);
                target = go.transform.Find("follow").gameObject;
                isLocked = true;
            }
            else
            {
                // Any other object is tracked through the follow child of its hierarchy root,
                // which must exist, and the sprite sits 2 pixels right of that point.
                v = MainCameraObject.WorldToScreenPoint(go.transform.root.transform.Find("follow").gameObject.transform.position);
                AimSprite.transform.localPosition = new Vector3(v.x + 2f, v.y, 0f);
                target = go.transform.root.transform.Find("follow").gameObject;
                isLocked = true;
            }
            
            setScale(go);
		}
		else {
            AimSprite.transform.localScale = AimspriteSmall;
            AimSprite.transform.localPosition = new Vector3(-60000f, -10000f, 0f) ;
            isLocked = false;
        }
	}

    /// <summary>
    /// Takes the first candidate that passes IsVisible and whose squared distance lies between
    /// MINdistance_HELICOPTER, which keeps its default of 0 in this class, and MAXdistance. If none
    /// qualifies, it clears target and hides the sprite through SetAim(null).
    /// </summary>
    public void AimAir()
    {
        if (helicopters.Count > 0)
        {
            foreach (GameObject go in helicopters)
            {
                if (IsVisible(go))
                {
                    float dist = (go.transform.position - transform.position).sqrMagnitude;
                    if (dist < MAXdistance && dist > MINdistance_HELICOPTER)
                    {
                        SetAim(go);
                        return;
                    }

                }
            }
        }
        target = null;
        SetAim(null);
    }
    /// <summary>
    /// Visible means within 63 degrees of this object's forward axis, with the first Renderer found
    /// under the root being drawn by some camera.
    /// </summary>
    bool IsVisible(GameObject go)
    {
        GameObject mainTank = go.transform.root.gameObject;
        if (Vector3.Angle(transform.forward, go.transform.position - transform.position) < 63f && mainTank.GetComponentInChildren<Renderer>().isVisible)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// If any flying-tagged object is visible, all flying objects become candidates; otherwise
    /// EnemyTank objects do, or EnemyUnit objects when there are no tanks.
    /// </summary>
    public void UpdateList()
    {
        bool visible = false;
        helicopters = new List<GameObject>();
        GameObject[] _helicopters = GameObject.FindGameObjectsWithTag("flying");
        if (_helicopters.Length > 0)
            foreach (GameObject Go in _helicopters)
            {
                if (IsVisible(Go))
                {
                    visible = true;
                }
            }
        GameObject[] _bad = GameObject.FindGameObjectsWithTag("EnemyUnit");
        {
            if (!visible)
            {
                _helicopters = GameObject.FindGameObjectsWithTag("EnemyTank");
                if (_helicopters.Length == 0) _helicopters = GameObject.FindGameObjectsWithTag("EnemyUnit");
                }
            helicopters.Clear();
            helicopters.AddRange(_helicopters);
        }
    }

    void setScale(GameObject go)
    {
        // Locks unless go is the non-null cTarget. It then moves the scale 2% of the way per call
        // toward the small size when locked, or toward the large size otherwise; for example, 3
        // heading to 2 becomes 2.98.
        if (go != cTarget || cTarget == null)
            isLocked = true;
        if(isLocked)
            AimSprite.transform.localScale = Vector3.Lerp(AimSprite.transform.localScale, AimspriteSmall, 0.02f);
        else
            AimSprite.transform.localScale = Vector3.Lerp(AimSprite.transform.localScale, AimspriteLarge, 0.02f);
    }
}
