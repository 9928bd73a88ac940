using UnityEngine;

/// <summary>
/// Mouse-driven touch base class; LateUpdate turns the left mouse button into start, move,
/// long-touch and end callbacks for subclasses.
/// </summary>
public abstract class TouchHandler : MonoBehaviour
{
	[SerializeField]
	protected Camera cam=null;
	private bool touchStarted=false,touchIsMoving=false,touchEnded=false;
	private float touchStartTime=0;
	private float duration=0;
	
	/// <summary>
	/// guides onTouchMove call,if true TOUCH_MOVE is fire when tap move if not true then it wait until 
	/// /valid distance of the tap from its initial posion
	/// </summary>
	public bool isTouchMovedConstantlyCalled=false;
	
	public enum ScreenTouchType
	{
		TouchNormal=0,TouchLong=
		1	
	}

	private ScreenTouchType touchType;
	
	[SerializeField]
	protected float touchLongTriggTime; //trigger time for Touch Long event
	
	private bool touchLongIsDone=false;
	
	#region ABSTRACT METHODS
	/// <summary>
	/// called when touch start
	/// </summary>
	/// <param name="tapPositon">Tap position.</param>
	/// <param name="touchType">Touch type.</param>
	protected abstract void OnTouchStart (Vector3 tapPositon, ScreenTouchType touchType);
	
	/// <summary>
	/// called when touch move
	/// </summary>
	/// <param name="tapPosition">Tap position.</param>
	/// <param name="deltaMove">Delta move.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="touchType">Touch type.</param>
	protected abstract void OnTouchMoved (Vector3 tapPosition, Vector3 deltaMove, float duration,ScreenTouchType touchType);
	
	/// <summary>
	/// called when touch end
	/// </summary>
	/// <param name="tapPosition">Tap position.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="touchType">Touch type.</param>
	protected abstract void OnTouchEnd (Vector3 tapPosition, float duration,ScreenTouchType touchType);
	
	/// <summary>
	/// Raises the touch long event. it is callback method and you can 
	/// override it in subclass to handle touch long event
	/// </summary>
	protected virtual void OnTouchLong ( ){
	
	}
	#endregion
	
	#region GAMEOBJECT GETTERS
	/// <summary>
	/// Requires cam to be assigned; unlike the raycast getters this one has no null check.
	/// </summary>
	public Vector3 ConvertScreenToWorld(Vector3 tapPosition)
	{
		return cam.ScreenToWorldPoint (tapPosition);
	}
	
	public GameObject GetTouchedGameObj(Vector3 tapPosition)
	{
		if (cam!=null) {
			RaycastHit hit;
			
			// Ray length is the camera's far clip distance, so objects beyond it are never
			// reported.
			if (Physics.Raycast (cam.ScreenPointToRay(tapPosition), out hit, cam.far)) {
				return hit.transform.gameObject;
			}
			else
				return null;
		} else
			return null;
	}
	
	public GameObject[] GetTouchedGameObjs(Vector3 tapPosition)
	{
		if (cam!=null) {
			// Casts through the camera from the tap, as GetTouchedGameObj does.
			RaycastHit[] hits = Physics.RaycastAll(cam.ScreenPointToRay(tapPosition),cam.far);
			
			if (hits.Length > 0) {
				GameObject[] goTouched=new GameObject[hits.Length];
				for (int i=0;i<hits.Length;i++)
				goTouched[i]=hits[i].transform.gameObject;
				return goTouched;
			}
			else
				return null;
		} else
			return null;
	}
	#endregion
	Vector3 currMousePos=Vector3.zero,prevMousePos=Vector3.zero,deltaMove=Vector3.zero,initialMousePos=Vector3.zero;
	
	[SerializeField]
	protected float touchLongSensitivity=20; 
	void LateUpdate(){
		
		currMousePos = Input.mousePosition;
		// Measured from the last touch start, so it is only meaningful while a touch is in
		// progress.
		duration = Time.time - touchStartTime;
		// Computed against the previous frame's position before any branch runs; on the first
		// pressed frame it is relative to whatever prevMousePos held, which is zero after a reset.
		deltaMove=currMousePos-prevMousePos;
		if(Input.GetMouseButton(0) && !touchStarted){
			
			currMousePos = Input.mousePosition;
			touchStarted = true;
			prevMousePos = currMousePos;
			initialMousePos = currMousePos;
			touchStartTime = Time.time;
			
			OnTouchStart(currMousePos,touchType); 
										
		}
		else if(Input.GetMouseButton(0) && touchStarted){
			touchIsMoving = true;
			SetTouchTypeAndTriggerEvent();
			// Updated after the long-touch check and before the move callback, so the next frame's
			// deltaMove covers exactly one frame.
			prevMousePos = currMousePos;
			if(isTouchMovedConstantlyCalled)
			OnTouchMoved(currMousePos,deltaMove,duration,touchType);
			else if(deltaMove!=Vector3.zero)
			OnTouchMoved(currMousePos,deltaMove,duration,touchType);
										
		}
		else if(!Input.GetMouseButton(0)){
			if (touchStarted ||touchIsMoving) {
				// OnTouchEnd receives this touch's type before the state is reset.
				OnTouchEnd(currMousePos,duration,touchType);
				ResetAllVarOnTouchEnd();
			}
		}
	}
	
	/// <summary>
	/// sets thr touch type TouchNormal /TouchLong
	/// </summary>
	private void SetTouchTypeAndTriggerEvent(){
		 float distance = Vector3.Distance(initialMousePos, currMousePos);
		 // Fires at most once per touch: the pointer must stay within touchLongSensitivity pixels
		 // (20 by default) of its start and be held for touchLongTriggTime seconds.
		 if (!touchLongIsDone && distance <= touchLongSensitivity && duration>=touchLongTriggTime) {
			touchType = ScreenTouchType.TouchLong;
			OnTouchLong ();
			touchLongIsDone=true;
		}
	}
	
	/// <summary>
	/// Resets the variables on touch end
	/// </summary>
	private void ResetAllVarOnTouchEnd (){
		touchStarted = false;
		touchIsMoving = false;
		touchLongIsDone = false;
		touchType = ScreenTouchType.TouchNormal;
		// Zeroing these makes the first deltaMove of the next touch equal to the full cursor
		// position.
		prevMousePos = Vector3.zero;
		initialMousePos = Vector3.zero;
	}
	
	#region GETTER SETTER
	public ScreenTouchType TouchType {
		get {
			return this.touchType;
		}
		set {
			touchType = value;
		}
	}

	
	public Camera Cam {
		get {
			return this.cam;
		}
		set {
			cam = value;
		}
	}

	public bool IsTouchMovedConstantlyCalled {
		get {
			return this.isTouchMovedConstantlyCalled;
		}
		set {
			isTouchMovedConstantlyCalled = value;
		}
	}
	#endregion
}
