using UnityEngine;

/// <summary>
/// Moves its object's localPosition and localRotation to slot index of positionTarget and rotationTarget (Euler
/// angles) over time seconds; the garage camera uses it. A slot missing from an array leaves that part as it is.
/// </summary>
public class AnimateTweenUsingPositionRotationArray : AnimateTweenUsingPositionArray
{
    public Vector3[] rotationTarget;

    protected override void Place(int index, Vector3 fromPosition, Quaternion fromRotation, float t)
    {
        base.Place(index, fromPosition, fromRotation, t);
        if (rotationTarget != null && index < rotationTarget.Length)
        {
            transform.localRotation = Quaternion.Lerp(fromRotation, Quaternion.Euler(rotationTarget[index]), t);
        }
    }
}
