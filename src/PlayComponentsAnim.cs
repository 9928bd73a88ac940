/*
 * Plays a button's build-up and press animations by tweening two arrays of pieces in timed steps
 * 0.1 s apart. The build-up walks ButtonUpComp from index 0 to 14, and the press walks
 * ButtonDownComp from 14 down to 0, so each array needs at least 15 entries. Each sequence first
 * resets the other group through the enable and disable helpers, so the next play starts from a
 * known layout. The two flags swap once a sequence finishes.
 */
using UnityEngine;
using System.Collections;

public class PlayComponentsAnim : MonoBehaviour {
	public AnimateTweenUsingPositionArray[] ButtonUpComp;
	public AnimateTweenUsingPositionArray[] ButtonDownComp;

	public GameObject UpComp, DownComp;
	public GameObject animationSprite;
	/// <summary>
	/// This is the cursor shared by both coroutines, and each one resets it before stepping through
	/// its array.
	/// </summary>
	int i;
	public bool buttonUpAnimationPlayed;
	public bool buttonClickAnimPlayed;

	float waitTime = 0.1f;

	// Use this for initialization
	void Start () {
		// The build-up plays once on start, with no press needed.
		StartCoroutine("AnimateButtonUpComp");
	}

	public void buttonUpAnim()
	{
		StartCoroutine ("AnimateButtonUpComp");
	}

	IEnumerator AnimateButtonUpComp()
	{
		i = 0;

		enableUpComponents ();
		disableDownComponents ();
		// The mask and button stay off until the last piece has started its pop-in.
		this.GetComponent<AnimateMask> ().enabled = false;						//for Stencil Masking object
		this.GetComponent<tk2dButton>().enabled = false;

		yield return new WaitForSeconds (waitTime);
		
		// A very short tween toward 6x, then a 0.2 s tween back to normal size, make the first two
		// pieces pop in.
		LeanTween.scale(ButtonUpComp[i].gameObject, Vector3.one*6, 0.005f);
		ButtonUpComp[i].gameObject.SetActive(true);
		LeanTween.scale(ButtonUpComp[i].gameObject, Vector3.one, 0.2f);
		i++;

		yield return new WaitForSeconds (waitTime);
		
		LeanTween.scale(ButtonUpComp[i].gameObject, Vector3.one*6, 0.005f);
		ButtonUpComp[i].gameObject.SetActive(true);
		LeanTween.scale(ButtonUpComp[i].gameObject, Vector3.one, 0.2f);
		i++;

		yield return new WaitForSeconds (waitTime);

		// Pieces 2 to 5 glide to position 0 together. The later batches are 6 to 8, 9 to 11, then
		// 12 and 13 on their own.
		ButtonUpComp [i].MoveToPostion (0,false, 0.1f);
		i++;
		ButtonUpComp [i].MoveToPostion (0,false, 0.1f);
		i++;
		ButtonUpComp [i].MoveToPostion (0,false, 0.1f);
		i++;
		ButtonUpComp [i].MoveToPostion (0,false, 0.1f);
		i++;

		yield return new WaitForSeconds (waitTime);

		ButtonUpComp [i].MoveToPostion (0,false, 0.1f);
		i++;
		ButtonUpComp [i].MoveToPostion (0,false, 0.1f);
		i++;
		ButtonUpComp [i].MoveToPostion (0,false, 0.1f);
		i++;


		yield return new WaitForSeconds (waitTime);

		ButtonUpComp [i].MoveToPostion (0,false, 0.1f);
		i++;
		ButtonUpComp [i].MoveToPostion (0,false, 0.1f);
		i++;
		ButtonUpComp [i].MoveToPostion (0,false, 0.1f);
		i++;

		yield return new WaitForSeconds (waitTime);

		ButtonUpComp [i].MoveToPostion (0,false, 0.1f);
		i++;

		yield return new WaitForSeconds (waitTime);

		ButtonUpComp [i].MoveToPostion (0,false, 0.1f);
		i++;

		yield return new WaitForSeconds (waitTime);

		// Piece 14 pops in from 5x. When its tween completes it plays the hit sound and starts its
		// camera shake.
		LeanTween.scale(ButtonUpComp[i].gameObject, Vector3.one*5, 0.005f);
		ButtonUpComp[i].gameObject.SetActive(true);
		// The callback runs after the loop ends, so it shakes the piece kept here, not the one at the
		// shared i that a press's collapse changes meanwhile.
		AnimateTweenUsingPositionArray shaken = ButtonUpComp[i];
		LeanTween.scale(shaken.gameObject, Vector3.one, 0.2f).setOnComplete(()=>{
			FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.ObjectHit);		//Play sound!
			shaken.GetComponent<CameraShake>().camTransform =  GameObject.FindGameObjectWithTag("MainCamera").transform;		//Shake Camera
			shaken.GetComponent<CameraShake>().enabled = true;							//enable Camera Shake Effect
			
		});
		
		this.GetComponent<AnimateMask> ().enabled = true;							//for Stencil Masking object
		this.GetComponent<tk2dButton>().enabled = true;

		yield return new WaitForSeconds (waitTime);

		// These flags are set only after one more wait, so they mark a finished sequence.
		buttonUpAnimationPlayed = true;
		buttonClickAnimPlayed = false;

	}


	public void buttonClickAnim()
	{
		StartCoroutine ("AnimateButtonClickComp");
	}

	IEnumerator AnimateButtonClickComp()
	{
		// The press runs the build-up in reverse, from the last piece down to the first.
		i = 14;

		AnimateMask am = this.GetComponent<AnimateMask> ();
		this.GetComponent<tk2dButton>().enabled = false;
		// The depth mask is hidden and the mask and button are left off here, and the next
		// build-up sequence turns them back on.
		am.depthMask.SetActive (false);
		am.enabled = false;

		animationSprite.SetActive (false);
		disableUpComponents ();
		enablePressedComponents ();
		

		// Piece 14 is blown up to 5x and then hidden.
		LeanTween.scale(ButtonDownComp[i].gameObject, Vector3.one*5, 0.09f).setOnComplete(()=>{
			
			ButtonDownComp[i].gameObject.SetActive(false);
		});
		
		yield return new WaitForSeconds(waitTime);
		
		i--;

		// Pieces 13 down to 2 move to position 1 in batches: 13, then 12, then 11 to 9, 8 to 6,
		// and 5 to 2.
		ButtonDownComp[i].MoveToPostion(1,false, 0.1f);
		
		yield return new WaitForSeconds(waitTime);

		i--;

		ButtonDownComp[i].MoveToPostion(1,false, 0.1f);

		yield return new WaitForSeconds(waitTime);
		
		i--;

		ButtonDownComp[i].MoveToPostion(1,false, 0.1f);
		
		i--;

		ButtonDownComp[i].MoveToPostion(1,false, 0.1f);

		i--;

		ButtonDownComp[i].MoveToPostion(1,false, 0.1f);
		
		yield return new WaitForSeconds(waitTime);
		
		i--;

		ButtonDownComp[i].MoveToPostion(1,false, 0.1f);

		i--;

		ButtonDownComp[i].MoveToPostion(1,false, 0.1f);

		
		i--;

		ButtonDownComp[i].MoveToPostion(1,false, 0.1f);

		yield return new WaitForSeconds(waitTime);
		
		i--;

		ButtonDownComp[i].MoveToPostion(1,false, 0.1f);

		i--;

		ButtonDownComp[i].MoveToPostion(1,false, 0.1f);

		i--;

		ButtonDownComp[i].MoveToPostion(1,false, 0.1f);

		i--;

		ButtonDownComp[i].MoveToPostion(1,false, 0.1f);

		yield return new WaitForSeconds(waitTime);
		
		i--;
		// Pieces 1 and 0, the ones that pop in during the build-up, are blown up to 6x and hidden.
		LeanTween.scale(ButtonDownComp[i].gameObject, Vector3.one*6, 0.09f).setOnComplete(()=>{
			
			ButtonDownComp[i].gameObject.SetActive(false);
		});
		
		
		yield return new WaitForSeconds(waitTime);
		
		i--;
		LeanTween.scale(ButtonDownComp[i].gameObject, Vector3.one*6, 0.005f).setOnComplete(()=>{
			
			ButtonDownComp[i].gameObject.SetActive(false);
		});
		
		yield return new WaitForSeconds(waitTime);

		buttonClickAnimPlayed = true;
		buttonUpAnimationPlayed = false;
	}


	void disableUpComponents(){

		foreach (AnimateTweenUsingPositionArray piece in ButtonUpComp) {
			// Equal targets mark a piece that does not move, and it is hidden. Every other piece
			// jumps to position 1 at once, ready to glide back to 0 in the next build-up.
			if(piece.positionTarget[0].Equals(piece.positionTarget[1]))
				piece.gameObject.SetActive(false);
			else
				piece.MoveToPostion (1,false, 0f);
		}
		// The shake on piece 14 is turned off and its amount reset, so the next build-up can
		// trigger it again.
		ButtonUpComp [14].GetComponent<CameraShake> ().enabled = false;
		ButtonUpComp [14].GetComponent<CameraShake>().shake = 0.2f;

		UpComp.SetActive(false);

	}

	void enableUpComponents(){
		UpComp.SetActive(true);
	}
	void disableDownComponents(){
		foreach (AnimateTweenUsingPositionArray piece in ButtonDownComp) {
			// This undoes what the press did. Pieces that do not move get normal scale and become
			// active again, and moving pieces go back to target 0 so the next press can move them
			// to 1.
			if(piece.positionTarget[0].Equals(piece.positionTarget[1])){
				piece.transform.localScale = Vector3.one;
				piece.gameObject.SetActive(true);

			}
			else
				piece.transform.localPosition = new Vector3 (piece.positionTarget [0].x,piece.positionTarget [0].y,piece.positionTarget [0].z);

		}

		DownComp.SetActive(false);
	}
	void enablePressedComponents(){
		DownComp.SetActive(true);
	}

	void Update(){
	
	}
}
