/*
 * Cycles a set of arrows as a repeating reveal: on enable every arrow is hidden, and then a
 * coroutine shows them one at a time in array order at ArrowsPerSecond steps per second. The step
 * that shows the last arrow also hides all of them, and the cycle starts again from the first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tank3DAnimator : MonoBehaviour {

    public Transform[] Arrows;
    public int ArrowsPerSecond;
    void Start ()
    {
    }

    void OnEnable()
    {
        HideArrows();
        StartCoroutine(AnimateArrows());
    }
    void OnDisable()
    {
        // Ends this loop (OnEnable starts a new one) and leaves all arrows visible.
        StopAllCoroutines();
        foreach (Transform element in Arrows) {
            if(element != null){
                element.gameObject.SetActive(true);
            }
        }
    }
    IEnumerator AnimateArrows()
    {
        int i = 0;
        while(true)
        {
            // Delay between steps, for example ArrowsPerSecond 4 gives 0.25 s per arrow.
            yield return new WaitForSeconds(1f/ArrowsPerSecond);
            Arrows[i++].gameObject.SetActive(true);
            if(i == Arrows.Length)
            {
                i = 0;
                HideArrows();
            }
        }
    }

    void HideArrows()
    {
        foreach(Transform arrow in Arrows)
        {
            arrow.gameObject.SetActive(false);
        }
    }

    void Update ()
    {
    }
}
