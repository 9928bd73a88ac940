/*
 * Scales a bar along X to show where a value sits between min and max, clamped to 0..1. The float
 * overload tweens there over 2 seconds. The other two read the value from valueText and set the
 * scale at once, and the bool overload draws the complement.
 */
using UnityEngine;

public class FillerBar : MonoBehaviour
{
	public float min = 0;
	public float max = 0;
	public float value = 0;
	public TextMesh valueText;
	
	
	void Start ()
	{

	}
	public void updateBar (float pValue)
	{
		this.value = pValue;

		float range = max - min;
		// When min equals max the scale is left alone, but value has already been stored.
		if (range == 0)
			return;
		// With min 0, max 200 and value 50, scaleX is 0.25.
		float scaleX = (value - min) / range;
		
		if (scaleX > 1)
			scaleX = 1;

		if (scaleX <= 0)
			scaleX = 0;

		iTween.ScaleTo(gameObject,new Vector3(scaleX,transform.localScale.y,transform.localScale.z),2);

	}
	public void updateBar ()
	{
		// Strips percent signs, so "75%" parses as 75, while text that isn't a number throws
		// FormatException.
		this.value = float.Parse(valueText.text.Replace("%", string.Empty));

		
		float range = max - min;
		if (range == 0)
			return;
		float scaleX = (value - min) / range;
		
		if (scaleX > 1)
			scaleX = 1;
		
		if (scaleX <= 0)
			scaleX = 0;
		
		transform.localScale = new Vector3(scaleX, this.transform.localScale.y, this.transform.localScale.z);
		
	}
	
	public void updateBar (bool inverse)
	{
		this.value = float.Parse(valueText.text.Replace("%", string.Empty));
		
		float range = max - min;
		if (range == 0)
			return;
		float scaleX = (value - min) / range;
		
		if (scaleX > 1)
			scaleX = 1;
		
		if (scaleX <= 0)
			scaleX = 0;
		
		// A 0.25 fill gives width 0.75, and true and false both give this inverted width.
		transform.localScale = new Vector3(1-scaleX, this.transform.localScale.y, this.transform.localScale.z);
		
	}
}
