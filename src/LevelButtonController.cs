/*
 * Level-select button that sets its look from the player's progress and, when pressed, walks the
 * player off before the camera fades. init must run before a press: it finds the three state
 * children, reads xp and kp from the level data, and shows the current, completed or locked state
 * by comparing unlockXP with the value passed in. A press reports the level to the initializer,
 * then starts a walk two seconds later, a stepped turn and the fade.
 */
using UnityEngine;
using System.Collections;

public class LevelButtonController : MonoBehaviour {

    public Animator animator;
    public int Episode=1;
	public int level=1;
    private CameraFade fade;
    public MissionType type;
	public int xp;
	public int kp;
	public int unlockXP=1;
	public string message="Kill 2 Dragons.";
	public int reward=10;
	public bool isSniperLevel=true;
	public bool isLocked=true;
	public GameObject currentState;
	public GameObject lockedState;
	public GameObject previosState;
	private LevelButtonsInitializer initHandler;

	public TextMesh[] missionNoTxt;
	public TextMesh[] KPCount;
	public Transform bar;
	public GameObject SelectedState;
	private int xpNew;
	private int kpNew;
	public GameObject player;
	
	// Use this for initialization
	void Start () {
        fade = GameObject.Find("fadeIn").GetComponent<CameraFade>();
	}

	public void init(int currentXP,LevelButtonsInitializer initalizer)
	{
		initHandler=initalizer;
		currentState=transform.FindChild ("SerialCurrent").gameObject;
		lockedState=transform.FindChild ("SerialNew").gameObject;
		previosState=transform.FindChild ("SerialOld").gameObject;
		LevelData data= LevelDataLoader.Instance.getLevelData(Episode,level);
		xp=kp=LMC.calculateKp(data);
		// Equal values mark the next level to play, and only this branch clears isLocked, e.g.
		// with currentXP 3, unlockXP 3 shows current, 2 shows completed and 4 shows locked.
		if(unlockXP==currentXP)
		{
			currentState.SetActive(true);
			lockedState.SetActive(false);
			isLocked=false;
		}else if(unlockXP<currentXP)
		{
			previosState.SetActive(true);
			currentState.SetActive(false);
			lockedState.SetActive(false);
		}else
		{
			currentState.SetActive(false);
			lockedState.SetActive(true);
		}
	}

	public void OnSerialHuntPressed()
	{
		initHandler.LevelSelected(this);
		// Invoke looks the method up by its name string, so renaming DelayWalk stops the walk
		// without a compile error.
		Invoke ("DelayWalk",2f);
	}

	public void DelayWalk()
	{
		animator.SetFloat ("Horizontal", 0.7f);	
		StartCoroutine (TurnPlayer ());
	}

	IEnumerator TurnPlayer ()
	{
		yield return new WaitForSeconds (3.5f);
		animator.SetFloat ("Horizontal", 0f);	
		Vector3 oldAngle = player.transform.rotation.eulerAngles;

		Vector3 targetAngle = oldAngle;
		
		// Ten steps of 10 degrees, 0.02 s apart, turn the player 100 degrees about y in about 0.2
		// s.
		for (int i = 0; i < 10; i++) {
			targetAngle.y -= 10f;
			player.transform.eulerAngles = targetAngle;
			yield return new WaitForSeconds (0.02f);
		}
		animator.SetFloat ("Horizontal", 0.7f);
		fade.CallFade ();
	}
	
	public enum MissionType
	{
		StandAndDeliever =0,
		AtoB=1
	}
}
