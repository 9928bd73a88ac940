using UnityEngine;

/// <summary>
/// The sniper's gun as a scene part; MouseLook holds it but nothing is asked of it.
/// </summary>
public class Canon : MonoBehaviour
{
}
