using UnityEngine;

/// <summary>
/// The scope's zoom slider: a dial turned by dragging between lowZRot and topZRot degrees; its turn sets the
/// sniper's zoom level, 0 at the low end and 1 at the top.
/// </summary>
public class ScopeZoomScript : MonoBehaviour
{
    /// <summary>Degrees the dial turns per unit of drag a second.</summary>
    public float rotTol = 10;
    public float lowZRot = 0;
    public float topZRot = 90;

    public void UpdateZoomLevel()
    {
        float z = transform.localRotation.eulerAngles.z;
        FindObjectOfType<MouseLook>().zoomLevel = Mathf.Clamp01((z - lowZRot) / (topZRot - lowZRot));
    }
}
