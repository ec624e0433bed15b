/*
 * Launches with velocity 200 times originalDirection and is destroyed on its first collision or
 * after 3 seconds.
 */
using UnityEngine;

public class NetworkSpaceshipBullet : MonoBehaviour {

	public Vector3 originalDirection;
	public NetworkSpaceship owner;

	void Start () {
		Destroy(gameObject, 3f);
		GetComponent<Rigidbody>().velocity = originalDirection * 200f;
		transform.forward = originalDirection;
	}

	void OnCollisionEnter () {
		Destroy(gameObject);
	}
}
