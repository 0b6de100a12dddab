/*
 * Moves this object right once at start, so both widgets keep at least Margin of space from the
 * widest text on their row.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class CheckTextSizes : MonoBehaviour
{

	public GameObject textUp1, textUp2, textDown1, textDown2;
	public GameObject widgetUp, widgetDown;
	public float Margin = 0.2f;

	private Settings.Languages currentLanguage;
	private float maxUpX, maxDownX, minMargin;

	void Start()
	{
		CheckGuiBounds();

	}

	private void CheckGuiBounds()
	{
		maxUpX = Mathf.Max(textUp1.GetComponent<Renderer>().bounds.max.x, textUp2.GetComponent<Renderer>().bounds.max.x);
		maxDownX = Mathf.Max(textDown1.GetComponent<Renderer>().bounds.max.x, textDown2.GetComponent<Renderer>().bounds.max.x);

		// The smaller of the two gaps decides the shift. For example, gaps of 0.1 and 0.5 with
		// Margin 0.2 move the object 0.1 right.
		minMargin = Mathf.Min(widgetUp.GetComponent<Renderer>().bounds.min.x - maxUpX, widgetDown.GetComponent<Renderer>().bounds.min.x - maxDownX);
		if (minMargin < Margin)
		{
			var p = transform.position;
			p.x += Margin - minMargin;
			transform.position = p;
		}
	}
}
