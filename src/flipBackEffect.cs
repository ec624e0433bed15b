/*
 * Pulses this object's scale through three steps, up to 2.1, down to 1.5, then up to 1.8, and
 * destroys the object when the last step ends.
 */
using UnityEngine;

public class flipBackEffect : MonoBehaviour {

	public float beat;
	int phase;
	float timer;
	public float SPDRate;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

		timer += Time.deltaTime;

		if (phase == 0) {
			// The ifs run in sequence, so a step change continues in the same frame. The rate is
			// 1.5/beat·SPDRate per second.
			transform.localScale = Vector2.MoveTowards (transform.localScale, new Vector2 (2.1f, 2.1f), Time.deltaTime * 1.5f / beat * SPDRate);
			if (transform.localScale.x > 2.09) {
				phase = 1;

			}
		}

		if (phase == 1) {
			transform.localScale = Vector2.MoveTowards (transform.localScale, new Vector2 (1.5f, 1.5f), Time.deltaTime * 1.5f / beat * SPDRate);
			if (transform.localScale.x < 1.51) {
				phase = 2;
				
			}
		}

		if (phase == 2) {
			transform.localScale = Vector2.MoveTowards (transform.localScale, new Vector2 (1.8f, 1.8f), Time.deltaTime * 1.5f / beat * SPDRate);
			if (transform.localScale.x > 1.79) {
				Destroy(gameObject);
			}
		}

	}
}
