using UnityEngine;

/// <summary>
/// Redraws the line between the two transforms every frame so it follows them as they move.
/// </summary>
public class laserScript : MonoBehaviour {

    public Transform startPoint;
    public Transform endPoint;
    private LineRenderer laserLine;
	// Use this for initialization
	void Start () {

        laserLine = GetComponentInChildren<LineRenderer>();
        // Fixed 0.2 width at both ends.
        laserLine.SetWidth(0.2f, 0.2f);

	}
	
	// Update is called once per frame
	void Update () {

        laserLine.SetPosition(0, startPoint.position);
        laserLine.SetPosition(1, endPoint.position);
	
	}
}
