/*
 * Draws touch feedback. Each new touch spawns a tap effect, except in the Game_Play scene, plus a
 * hold effect kept per finger id that follows the finger. When the touch ends or is cancelled, the
 * hold effect's particles get zero start lifetime and its EffectSelfDestruct component is enabled.
 * With no touches, a left click spawns only the tap effect.
 */
using UnityEngine;

public class Touch_Performance : MonoBehaviour
{
    public GameObject touch;
    public GameObject hold;
    public GameObject touchStart;
    GameObject[] holdEffects;
    int touchCount;
    public Camera myCamera;

    void Start()
    {
        // Indexed by fingerId, so finger ids 0 to 10 fit.
        holdEffects = new GameObject[10 + 1];
    }

    void Update()
    {
        touchCount = Input.touchCount;//size of touches
        if (touchCount > 0)
        {

            for (int i = 0; i < touchCount; i++)
            {
                // A z of 5 is the distance in front of the camera at which effects appear.
                Vector3 effectPos = myCamera.ScreenToWorldPoint(new Vector3(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y, 5));
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    if (Application.loadedLevelName != "Game_Play")
                    {
                        Instantiate(touch, effectPos, transform.rotation);
                    }
                    holdEffects[Input.GetTouch(i).fingerId] = Instantiate(hold, effectPos, transform.rotation) as GameObject;
                }
                else if (Input.GetTouch(i).phase == TouchPhase.Stationary || Input.GetTouch(i).phase == TouchPhase.Moved)
                {
                    holdEffects[Input.GetTouch(i).fingerId].transform.position = effectPos;
                }
                else if (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
                {
                    // Zero start lifetime on both particle systems, including the first child's,
                    // makes newly emitted particles expire at once.
                    holdEffects[Input.GetTouch(i).fingerId].GetComponent<ParticleSystem>().startLifetime = 0;
                    holdEffects[Input.GetTouch(i).fingerId].transform.GetChild(0).GetComponent<ParticleSystem>().startLifetime = 0;
                    holdEffects[Input.GetTouch(i).fingerId].GetComponent<EffectSelfDestruct>().enabled = true;
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 effectPos = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 5));
                if (Application.loadedLevelName != "Game_Play")
                {
                    Instantiate(touch, effectPos, transform.rotation);
                }
            }
        }
    }

}
