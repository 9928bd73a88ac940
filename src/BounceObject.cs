/*
 * Makes the object bob along MoveVector around its starting local position, following a sine of
 * time since the level loaded.
 */
using UnityEngine;

public class BounceObject : MonoBehaviour
{
    public bool Move = true;
    public Vector3 MoveVector = Vector3.up;
    public float MoveRange = 2f;
    public float MoveSpeed = 0.5f;
 
	Vector3 startPosition;
 
    void Start()
    {
        startPosition = transform.localPosition;
    }
 
    void Update()
    {
        // The offset peaks at MoveRange times MoveVector, and MoveSpeed sets the rate of the sine.
        if (Move)
            transform.localPosition = startPosition + MoveVector * (MoveRange * Mathf.Sin(Time.timeSinceLevelLoad * MoveSpeed));
    }
}
