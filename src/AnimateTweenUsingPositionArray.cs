using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Slides its object's localPosition to one of positionTarget over time seconds. In the menu panels slot 0 is
/// usually on screen and 1 off screen. An index with no target leaves the object where it is.
/// </summary>
public class AnimateTweenUsingPositionArray : MonoBehaviour
{
    public Vector3[] positionTarget;
    public float time = 0.5f;

    public void MoveToPostion(int index, bool deactivateOnArrival = false, float delay = 0f, Action onComplete = null)
    {
        StopAllCoroutines();
        StartCoroutine(Move(index, deactivateOnArrival, delay, onComplete));
    }

    IEnumerator Move(int index, bool deactivateOnArrival, float delay, Action onComplete)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        Vector3 fromPosition = transform.localPosition;
        Quaternion fromRotation = transform.localRotation;
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            Place(index, fromPosition, fromRotation, t / time);
            yield return null;
        }
        Place(index, fromPosition, fromRotation, 1);
        if (deactivateOnArrival)
        {
            gameObject.SetActive(false);
        }
        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>Puts the object the share t of the way from where it was to slot index.</summary>
    protected virtual void Place(int index, Vector3 fromPosition, Quaternion fromRotation, float t)
    {
        if (positionTarget != null && index < positionTarget.Length)
        {
            transform.localPosition = Vector3.Lerp(fromPosition, positionTarget[index], t);
        }
    }
}
