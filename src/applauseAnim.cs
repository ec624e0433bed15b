/*
 * Gives a crowd sprite an idle motion picked by animatingType: 0 spins, 1 hops, 2 shakes sideways,
 * and 3 shakes and floats. The shake and float flags are also checked on their own, so setting
 * them directly adds that motion to any type. Start records startPos and derives the shake and
 * float bounds from it, then starts a spin speed that drifts randomly for the object's lifetime.
 */
using UnityEngine;

public class applauseAnim : MonoBehaviour
{

    public int animatingType;

    [Header("spin")]
    public float spinningSPD;

    [Header("jump")]
    public float jumpForce;
    public float fakeGravity;
    public float jumpFrequency;

    [Header("shake")]
    public bool shake;
    public float shakeRange;
    public float shakeSPD;
    int shakeDir;
    Vector3 leftPos, rightPos;

    [Header("floating")]
    public bool floating;
    public float floatingRange;
    public float floatSPD;
    int floatDir;
    Vector3 upperPos, lowerPos;

    [Header("common variables")]
    public Vector3 startPos;
    public float timer, timerRange;

    // Use this for initialization
    void Start()
    {
        startPos = transform.localPosition;
        setFloatStates();
        setShakeStates();
        setSpinSPD();
    }

    // Update is called once per frame
    void Update()
    {
        if (animatingType == 0)
        {
            // Degrees per frame, so the spin rate follows the frame rate.
            transform.Rotate(0, 0, spinningSPD);
        }
        else if (animatingType == 1)
        {
            if (transform.localPosition.y <= startPos.y)
            {
                // On or below the start height, the hop waits timerRange / jumpFrequency seconds,
                // then draws a new force between 0.32 and 0.38. A force outside 0.34 to 0.36
                // returns early, so that hop only starts rising on the next frame.
                if (timer < timerRange / jumpFrequency)
                {
                    timer += Time.deltaTime;
                }
                else
                {
                    timer = 0;
                    jumpForce = Random.Range(0.32f, 0.38f);
                    timerRange = jumpForce;
                    if (!(jumpForce <= 0.36 && jumpForce >= 0.34))
                        return;
                }
            }
            else
            {
                // While the sprite is airborne, fakeGravity per second first slows the rise and
                // then pulls it down; each frame moves it by 0.005 times the force.
                jumpForce -= fakeGravity * Time.deltaTime;
            }
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + jumpForce * 0.005f, transform.localPosition.z);
            if (transform.localPosition.y <= startPos.y)
            {
                jumpForce = 0;
            }
        }
        else if (animatingType == 2)
        {
            shake = true;
        }
        else if (animatingType == 3)
        {
            shake = true;
            floating = true;
        }

        //floating and shaking action.
        if (shake)
        {
            if (shakeDir == 0)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(leftPos.x, transform.localPosition.y, transform.localPosition.z),
                    Time.deltaTime * shakeSPD);
                // The direction flips halfway to each bound. For example, startPos.x 0 and
                // shakeRange 0.1 flip at -0.05 and +0.05, so the sprite swings between about those
                // two points.
                if (transform.localPosition.x < leftPos.x + shakeRange / 2)
                {
                    shakeDir = 1;
                }
            }
            else
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(rightPos.x, transform.localPosition.y, transform.localPosition.z),
                    Time.deltaTime * shakeSPD);
                if (transform.localPosition.x > rightPos.x - shakeRange / 2)
                {
                    shakeDir = 0;
                }
            }
        }
        if (floating)
        {
            if (floatDir == 0)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x, upperPos.y, transform.localPosition.z),
                    Time.deltaTime * floatSPD);
                // Floating flips a third of the range short of each bound. For example,
                // floatingRange 0.06 around y 0 turns at +0.04 and -0.04.
                if (transform.localPosition.y > upperPos.y - floatingRange / 3)
                {
                    floatDir = 1;
                }
            }
            else
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x, lowerPos.y, transform.localPosition.z),
                    Time.deltaTime * floatSPD);
                if (transform.localPosition.y < lowerPos.y + floatingRange / 3)
                {
                    floatDir = 0;
                }
            }
        }
    }

    void setSpinSPD()
    {
        // A random walk of up to one degree per step, clamped to ±3.
        spinningSPD += Random.Range(-1.0f, 1.0f);
        if (spinningSPD > 3)
            spinningSPD = 3;
        else if (spinningSPD < -3)
            spinningSPD = -3;
        // Random.Range with int arguments excludes the maximum, so the next change always comes
        // after 2 seconds.
        Invoke("setSpinSPD", Random.Range(2, 3));
    }

    void setFloatStates()
    {
        floatingRange = Random.Range(0.02f, 0.08f);
        upperPos = startPos;
        upperPos.y += floatingRange;
        lowerPos = startPos;
        lowerPos.y -= floatingRange;
    }

    void setShakeStates()
    {
        leftPos = startPos;
        leftPos.x -= shakeRange;
        rightPos = startPos;
        rightPos.x += shakeRange;
    }
}
