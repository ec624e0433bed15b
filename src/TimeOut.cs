/*
 * Owns the pause state. Each frame it copies paused to board_Controller, and NoteBehavior and
 * SlideNoteBehavior read the same field to freeze their timers. A click on the top-right pause
 * button pauses play; while paused, that button or the central box starts a three-second countdown
 * that ends by setting paused back to 0. maskAnimation fades a black mask and switches between the
 * pause menu and the countdown visuals.
 */
using UnityEngine;

public class TimeOut : MonoBehaviour
{
    #region reference
    public board_Controller bC;
    /// <summary>
    /// 0 while playing, 1 while paused; the game starts unpaused.
    /// </summary>
    public int paused = 0;
    Vector3 mousePos;

    public SpriteRenderer myMask;
    public GameObject timeOutButtons;
    public SpriteRenderer myTOButton;
    public Sprite[] timeOutSprite;
    /// <summary>
    /// Transparent black; maskAnimation changes only its alpha.
    /// </summary>
    Color color = new Color32(0, 0, 0, 0);

    public GameObject[] myButtons;

    public float resumingCountDown;
    public UnityEngine.UI.Text resumeCDText;
    public UnityEngine.UI.Image resumeCDPic;
    public Sprite[] resumeCDPics;
    #endregion
    // Use this for initialization
    void Start()
    {
        resumeCDText.gameObject.SetActive(false);
        resumeCDText.enabled = false;
        resumeCDPic.gameObject.SetActive(false);


        timeOutButtons.SetActive(false);
        GetComponent<AudioSource>().volume = Vars.soundEffect;
    }

    // Update is called once per frame
    void Update()
    {
        mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
                                                                Input.mousePosition.y,
                                                                Camera.main.transform.position.z * -1));

        bC.paused = paused;
        timeOutAnimation();

        // This return comes after the board state and button sprite are updated. So once a menu
        // button is chosen, only input, the countdown and the mask stop.
        if (Button_Menu.pressed) return;
        if (Input.GetMouseButtonDown(0) &&
            mousePos.x > 7.9f && mousePos.x < 9.1f &&
            mousePos.y > 3.8f && mousePos.y < 5f)
        {
            // A click here during a running countdown falls to the else branch, which leaves
            // paused at 1 and only replays the sound.
            if (paused == 1 && resumingCountDown == 0)
            {
                resumingCountDown = 3;
                GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
            }
            else
            {
                paused = 1;
                GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
            }
        }

        if (Input.GetMouseButtonDown(0) && paused == 1)
        {
            if (mousePos.x > -1.3f && mousePos.x < 1.3f &&
                mousePos.y > -1.3f && mousePos.y < 1.3f)
            {
                if (resumingCountDown == 0)
                {
                    resumingCountDown = 3;
                    GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
                }
                timeOutAnimation();
            }
        }

        if (resumingCountDown > 0)
        {
            resumingCountDown -= Time.deltaTime;
            // The text shows the whole seconds left plus one, so 2.4 shows 3 and 0.6 shows 1. The
            // sprite index uses the same value, so resumeCDPics needs indices up to 3.
            resumeCDText.text = ((int)resumingCountDown + 1).ToString();
            resumeCDPic.sprite = resumeCDPics[(int)resumingCountDown + 1]; 
            // Ending once less than a frame remains zeroes the count and resumes play on that same
            // frame.
            if(resumingCountDown < Time.deltaTime)
            {
                resumingCountDown = 0;
                paused = 0;
                resumeCDText.gameObject.SetActive(false);
                resumeCDPic.gameObject.SetActive(false);
            }
        }

        maskAnimation();
    }

    void maskAnimation()
    {
        if (resumingCountDown > 0)
        {
            timeOutButtons.SetActive(false);
            resumeCDText.gameObject.SetActive(true);
            resumeCDPic.gameObject.SetActive(true);
        }
        else if (paused == 1)
        {
            // Alpha grows by one per second and stops rising once it reaches 0.4 or slightly
            // above.
            if (color.a < 0.4f)
                color.a += Time.deltaTime;
            timeOutButtons.SetActive(true);
            resumeCDText.gameObject.SetActive(false);
            resumeCDPic.gameObject.SetActive(false);
        }
        else
        {
            if (color.a > 0)
                color.a -= Time.deltaTime;
        }
        myMask.color = color;
    }

    void timeOutAnimation()
    {
        if (paused == 0)
            myTOButton.sprite = timeOutSprite[0];
        else
            myTOButton.sprite = timeOutSprite[1];
    }
}
