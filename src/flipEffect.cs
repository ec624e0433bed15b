/*
 * Grows this object's scale to 2.1, then shrinks it to zero and destroys it.
 */
using UnityEngine;

public class flipEffect : MonoBehaviour {

	public float beat;
	public float baseSPD;
	int phase;
	public float SPDRate;

	float timer;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

		timer += Time.deltaTime;

		if (phase == 0) {
			transform.localScale = Vector2.MoveTowards (transform.localScale, new Vector2 (2.1f, 2.1f), Time.deltaTime / beat * baseSPD * SPDRate);
			if (transform.localScale.y > 2.09) {
				phase = 1;
			}
		} else {
			// The shrink rate is 2.1 times the grow rate, so shrinking from 2.1 takes
			// beat/(baseSPD·SPDRate) seconds.
			transform.localScale = Vector2.MoveTowards (transform.localScale, new Vector2 (0f, 0f), Time.deltaTime / beat * baseSPD * 2.1f * SPDRate);
			if (transform.localScale.y < 0.01) {
				Destroy (gameObject);
			}
		}

	}
}
