using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves its object's localPosition and localRotation to slot index of positionTarget and rotationTarget (Euler
/// angles) over time seconds; the garage camera uses it. A slot missing from an array leaves that part as it is.
/// </summary>
public class AnimateTweenUsingPositionRotationArray : MonoBehaviour
{
    public Vector3[] positionTarget;
    public Vector3[] rotationTarget;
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
        bool movePosition = positionTarget != null && index < positionTarget.Length;
        bool moveRotation = rotationTarget != null && index < rotationTarget.Length;
        Vector3 fromPosition = transform.localPosition;
        Quaternion fromRotation = transform.localRotation;
        Quaternion toRotation = moveRotation ? Quaternion.Euler(rotationTarget[index]) : fromRotation;
        if (movePosition || moveRotation)
        {
            for (float t = 0; t < time; t += Time.deltaTime)
            {
                if (movePosition)
                {
                    transform.localPosition = Vector3.Lerp(fromPosition, positionTarget[index], t / time);
                }
                transform.localRotation = Quaternion.Lerp(fromRotation, toRotation, t / time);
                yield return null;
            }
            if (movePosition)
            {
                transform.localPosition = positionTarget[index];
            }
            transform.localRotation = toRotation;
        }
        if (deactivateOnArrival)
        {
            gameObject.SetActive(false);
        }
        if (onComplete != null)
        {
            onComplete();
        }
    }
}
