/*
 * Shows the pressed sprite while the mouse is held down on this object.
 */
using UnityEngine;

public class buttonBehavior : MonoBehaviour {

	public Sprite pressed;
	public Sprite unpressed;
	void OnMouseDown()
	{
		GetComponent<SpriteRenderer>().sprite = pressed;
	}

	void OnMouseUp()
	{
		GetComponent<SpriteRenderer>().sprite = unpressed;
	}
}
