/*
 * Plays an intro and an outro for a top bar by stepping through its AnimateTweenUsingPositionArray
 * children by index. The intro moves the first three to position 0, then a second later shows the
 * fourth and fifth, setting them to scale 6 and tweening them back to 1. The outro hides the fifth
 * and fourth and moves the first three back to position 1. Both need at least five such children
 * in hierarchy order.
 */
using UnityEngine;
using System.Collections;

public class TopBarComponentsAnim : MonoBehaviour {

    public AnimateTweenUsingPositionArray[] comps;
    int i;

    // Use this for initialization
	void Start () {

        // Replaces any list set in the inspector with the children found here, so their order
        // decides which item gets which animation.
        comps = GetComponentsInChildren<AnimateTweenUsingPositionArray>();
		StartCoroutine("AnimateObjects");
	}

    public void animateTopBarObjects()
    {
        StartCoroutine("AnimateObjects");
    }

    IEnumerator AnimateObjects()
    {
        i = 0;
        yield return new WaitForSeconds(0.1f);
        comps[i].MoveToPostion(0, false, 0.1f);
        i++;
        comps[i].MoveToPostion(0, false, 0.1f);
        i++;
        comps[i].MoveToPostion(0, false, 0.1f);
        i++;
        yield return new WaitForSeconds(1f);
        LeanTween.scale(comps[i].gameObject, Vector3.one * 6, 0.005f);
        comps[i].gameObject.SetActive(true);
        LeanTween.scale(comps[i].gameObject, Vector3.one, 0.2f);
        i++;
        LeanTween.scale(comps[i].gameObject, Vector3.one * 6, 0.005f);
        comps[i].gameObject.SetActive(true);
        LeanTween.scale(comps[i].gameObject, Vector3.one, 0.2f);
    }

    public void MovetoDefault()
    {
        StartCoroutine("MoveToDefaultPos");
    }


    IEnumerator MoveToDefaultPos()
    {
        // Index 4 is the fifth child, the last one the intro shows.
        i = 4;

        LeanTween.scale(comps[i].gameObject, Vector3.one * 6, 0.3f);
        comps[i].gameObject.SetActive(false);
        i--;
        LeanTween.scale(comps[i].gameObject, Vector3.one * 6, 0.3f);
        comps[i].gameObject.SetActive(false);
        i--;
        yield return new WaitForSeconds(0.3f);
        comps[i].MoveToPostion(1, false, 0.1f);
        i--;
        comps[i].MoveToPostion(1, false, 0.1f);
        i--;
        comps[i].MoveToPostion(1, false, 0.1f);
    }
	// Update is called once per frame
	void Update () {
	
	}
}
