using UnityEngine;

/// <summary>
/// Rotates continuously; Start adds a random initial phase so copies are not in step.
/// </summary>
public class Rotate1 : MonoBehaviour {

    public Vector3 speed;

    void Start()
    {
        transform.Rotate(speed * Random.Range(0f, 1f));
    }
	// Update is called once per frame
	void Update () {
        transform.Rotate(speed * Time.deltaTime);
	}
}
