/*
 * Animates the result screen. Start treats an active WinTitle as a win, hides the title that will
 * be shown, and runs AnimateWinFail. On a win, the title is tilted and scaled up 6x almost
 * instantly, then revealed and eased back over 0.5 seconds, followed by camera shake and a sound.
 * The bars slide apart, and this object drifts left while pulsing. A fail does the same scaling
 * without the tilt, spin or sound. Update spins this object while rotate is set.
 */
using UnityEngine;
using System.Collections;

public class VictorySparkAnim : MonoBehaviour
{
		public GameObject TopBar;
		public GameObject BottomBar;
		public GameObject WinTitle;
		public GameObject FailTitle;

		private bool won;
		private bool rotate = true;
		private float rotationThreshold = -100;
		// Use this for initialization
		void Start ()
		{
				// If WinTitle is inactive, FailTitle is assumed to be the one shown and is hidden
				// until its reveal.
				if (WinTitle.activeInHierarchy) {
						won = true;
						WinTitle.SetActive (false);
				} else {
						won = false;
						FailTitle.SetActive (false);
				}
				StartCoroutine (AnimateWinFail ());
		}

		IEnumerator AnimateWinFail ()
		{
				if (won) {
						yield return new WaitForSeconds (0.5f);

				}
				// The break at the end means this loop body runs at most once.
				while (won) {		
			LeanTween.rotateZ(WinTitle,20.8f,0.005f);
			LeanTween.scale(WinTitle,Vector3.one * 6.0f,0.005f);
						

						StartCoroutine (AnimateBars ());
						yield return new WaitForSeconds (0.5f);
			
						WinTitle.SetActive (true);
				

			LeanTween.rotateZ(WinTitle,0.0f,0.5f);
			LeanTween.scale(WinTitle,Vector3.one,0.5f).setOnComplete(()=> {
				// This needs an object tagged MainCamera and a CameraShake component on the title.
				WinTitle.GetComponent<CameraShake>().camTransform = GameObject.FindGameObjectWithTag("MainCamera").transform;
				WinTitle.GetComponent<CameraShake>().enabled = true;
				Invoke("playSound",0);
			});
						StartCoroutine (AnimateSpark ());
						
						
						yield return new WaitForSeconds (2.5f);
						break;
				}

				if (!won) {
			LeanTween.scale(FailTitle,Vector3.one * 6.0f,0.005f);

			yield return new WaitForSeconds(0.5f);
			
			FailTitle.SetActive (true);
			
			LeanTween.scale(FailTitle,Vector3.one,0.5f).setOnComplete(()=> {
				FailTitle.GetComponent<CameraShake>().camTransform = GameObject.FindGameObjectWithTag("MainCamera").transform;
				FailTitle.GetComponent<CameraShake>().enabled = true;
			});
						StartCoroutine (AnimateBars ());
			
			yield return new WaitForSeconds(0.2f);
				}
		}

		void playSound()
		{
			WinTitle.GetComponent<AudioSource>().PlayOneShot(WinTitle.GetComponent<AudioSource>().clip);
		}
		/// <summary>
		/// TopBar moves 600 local units left 0.3 seconds in. BottomBar moves 600 right half a
		/// second later, or straight away if there is no TopBar.
		/// </summary>
		IEnumerator AnimateBars ()
		{
				yield return new WaitForSeconds (0.3f);

				if (TopBar) {
			LeanTween.moveLocalX(TopBar,TopBar.transform.localPosition.x - 600,2.0f).setEase(LeanTweenType.easeInOutExpo);

						yield return new WaitForSeconds (0.5f);
				}

				if (BottomBar) {
			LeanTween.moveLocalX(BottomBar,BottomBar.transform.localPosition.x + 600,2.0f).setEase(LeanTweenType.easeInOutExpo);
				}

				yield return new WaitForSeconds (0.5f);
		}

		IEnumerator AnimateSpark ()
		{
			LeanTween.moveLocalX(this.gameObject,transform.localPosition.x - 700,3.0f).setEase(LeanTweenType.easeInOutExpo);
			
						// The scale ping-pongs between the current size and half size every 1.5
						// seconds, with no end.
						LeanTween.scale (this.gameObject, Vector3.one * 0.5f, 1.5f).setLoopPingPong ();

						yield return new WaitForSeconds (2.0f);

						rotate = true;
		}

		// Update is called once per frame
		void Update ()
		{
			if (rotate) {
				// While rotate is true, the object spins 300 degrees per second about negative Z,
				// independent of frame rate.
				transform.Rotate (0, 0, -300 * Time.deltaTime);
						
				}
		}
}
