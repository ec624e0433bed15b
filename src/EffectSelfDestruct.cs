/*
 * Removes an effect one second after it spawns. A held effect instead follows any finger within 5
 * units and is removed a second after all fingers lift.
 */
using UnityEngine;

public class EffectSelfDestruct : MonoBehaviour {

	public bool forHolding;
	bool dying;
	int touchCount;
	Vector3 touchPos;
	bool iHaveAFingerPoint;

	// Use this for initialization
	void Start () {
		if(!forHolding){
			Invoke("selfDestruct",1f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(forHolding){
			touchCount = Input.touchCount;
			{
				if(!dying){
					if(touchCount>0){
						for(int i = 0; i < touchCount; i++){
							// Each touch is projected 5 units in front of the camera before the
							// distance is compared.
							touchPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(i).position.x,Input.GetTouch(i).position.y,5f));
							if(Vector3.Distance(transform.position, touchPos)<5f){
								iHaveAFingerPoint = true;
								transform.position = touchPos;
							}
						}
					}else{
						iHaveAFingerPoint = false;
						GetComponent<ParticleSystem>().startLifetime = 0;
						Invoke("selfDestruct",1f);
					}
				}
				if(iHaveAFingerPoint = false){
					dying = true;
				}
			}
		}
	}

	void selfDestruct(){
		Destroy(gameObject);
	}
}
