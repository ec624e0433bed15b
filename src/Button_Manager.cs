/*
 * Drives the main-menu hub. It fades idle highlights on four icons, shows a hint dialog while the
 * mouse is held over a hotspot, and plays a sound on press. On release it opens a settings or
 * equipment board behind a growing camera blur. Each Update runs the fade, visibility check, hold,
 * press and release handling in that order, then animates whichever board is open. A board opens
 * only when press and release both land on its icon: isSetting and isSelectingEquipment go from 0
 * to 1 to 2. listOpened blocks clicks while anything is open, and Book_Anim_MList also reads it.
 */
using UnityEngine;

using UnityStandardAssets.ImageEffects;

using UnityEngine.UI;

public class Button_Manager : MonoBehaviour {

    public GameObject letter;
    public GameObject scroll;
    public GameObject inkBottle;
    public GameObject chest;
    public GameObject clock;
    public GameObject bird;

    /// <summary>
    /// Hotspot centres in world units at z = -2. Hit tests use these constants, not the icons'
    /// transforms, so moving an icon in the scene does not move its hotspot.
    /// </summary>
    Vector3 scrollPos = new Vector3(4.9f, -4.2f, -2);
    Vector3 inkBottlePos = new Vector3(7.7f, 1.3f, -2);
    Vector3 chestPos = new Vector3(-6.8f, 2.4f, -2);
    Vector3 clockPos = new Vector3(8.2f, -1.6f, -2);
    Vector3 birdPos = new Vector3(-8.5f, -2.8f, -2);

    Vector3 mousePos;

    public AudioClip[] SEs;

    public GameObject settingBoard;
    public GameObject equipmentBoard;

    public int isSetting;
    public int isSelectingEquipment;
    BlurOptimized myCameraBlur;

    public bool listOpened;

    /// <summary>
    /// Stays 0 while a board eases down toward y = -1. It becomes 1 once the board passes y = -0.5,
    /// after which the board moves at a steady 2 units per second to rest at y = 0.
    /// </summary>
    public int openPhase;

    public GameObject birdDialog;

    public Text birdText;

    /// <summary>
    /// Reset to π whenever neither board has been armed or opened.
    /// </summary>
    public float angle = Mathf.PI;

	// Use this for initialization
	void Start () {
        // Fetched once, so the main camera must carry a BlurOptimized component when this starts.
        myCameraBlur = Camera.main.GetComponent<BlurOptimized>();
	}
	
	// Update is called once per frame
    void Update()
    {
        GetComponent<AudioSource>().volume = Vars.soundEffect;

        // Each icon's alpha eases toward a slow pulse. PingPong(Time.time / 8, 0.3) climbs from 0
        // to 0.3 over 2.4 seconds and falls back over the next 2.4. The Lerp smooths any jump,
        // such as after a held hotspot forced alpha to 1.
        chest.GetComponent<SpriteRenderer>().color = Color.Lerp(chest.GetComponent<SpriteRenderer>().color, new Color(1, 1, 1, Mathf.PingPong(Time.time / 8f, 0.3f)), Time.deltaTime * 2f);
        bird.GetComponent<SpriteRenderer>().color = Color.Lerp(bird.GetComponent<SpriteRenderer>().color, new Color(1, 1, 1, Mathf.PingPong(Time.time / 8f, 0.4f)), Time.deltaTime * 2f);
        clock.GetComponent<SpriteRenderer>().color = Color.Lerp(clock.GetComponent<SpriteRenderer>().color, new Color(1, 1, 1, Mathf.PingPong(Time.time / 8f, 0.34f)), Time.deltaTime * 2f);
        inkBottle.GetComponent<SpriteRenderer>().color = Color.Lerp(inkBottle.GetComponent<SpriteRenderer>().color, new Color(1, 1, 1, Mathf.PingPong(Time.time / 8f, 0.36f)), Time.deltaTime * 2f);

        // When the camera has panned more than 1 unit from x = 0, the icons are made transparent
        // and the frame ends here. This skips all input and board animation.
        if (Mathf.Abs(Camera.main.transform.position.x) > 1)
        {
            chest.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            bird.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            clock.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            inkBottle.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);

            return;
        }
        else
        {
            chest.GetComponent<SpriteRenderer>().enabled = true;
            bird.GetComponent<SpriteRenderer>().enabled = true;

            letter.GetComponent<SpriteRenderer>().enabled = true;
            scroll.GetComponent<SpriteRenderer>().enabled = true;
            clock.GetComponent<SpriteRenderer>().enabled = true;
            inkBottle.GetComponent<SpriteRenderer>().enabled = true;
        }

        // The depth -camZ - 2 lands the point at world z = -2 for a camera looking down +z,
        // matching the hotspot constants.
        mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1 - 2));

        // Runs every frame the button is held. The hint stays up and the held icon's alpha is
        // forced to 1, overriding the pulse above.
        if (Input.GetMouseButton(0))
        {
            if (listOpened)
                return;
            if (Vector3.Distance(mousePos, chestPos) < 2.3f)
            {
                birdDialog.SetActive(true);
                birdText.text = "寶箱裡放著你的藏品~";
                chest.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                
            }
            if (Vector3.Distance(mousePos, birdPos) < 2f)
            {
                birdDialog.SetActive(true);
                birdText.text = "要幫黑胖胖換衣服了嗎？它穿不下啦~";
                bird.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            }
            // The two rectangular hotspots have no icon of their own; they only show a hint and
            // play a sound.
            if (mousePos.x > -5.3f && mousePos.x < -1f && mousePos.y > -4.5f && mousePos.y < -2.2f)
            {
                birdDialog.SetActive(true);
                birdText.text = "該功能未開放。";
            }
            if (mousePos.x > 2f && mousePos.x < 8f && mousePos.y > -4.5f && mousePos.y < -3.8)
            {
                birdDialog.SetActive(true);
                birdText.text = "該功能未開放。";
            }
            if (Vector3.Distance(mousePos, clockPos) < 1.3f)//dev diary
            {
                birdDialog.SetActive(true);
                birdText.text = "那時間的洪流裡，創世者們在歇息。";
                clock.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            }
            if (Vector3.Distance(mousePos, inkBottlePos) < 1.3f)
            {
                birdDialog.SetActive(true);
                birdText.text = "拿起羽毛筆，這裡的規矩任由你改寫。";
                inkBottle.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            }
        }

        // Press handling only plays sounds and arms the settings or equipment state to 1; nothing
        // opens until release.
        if(Input.GetMouseButtonDown(0))
        {
            if (listOpened)
                return;
            if (Vector3.Distance(mousePos, chestPos) < 2.3f)
            {
                GetComponent<AudioSource>().PlayOneShot(SEs[2]);
            }
            if (Vector3.Distance(mousePos, birdPos) < 2f)
            {
                isSelectingEquipment = 1;
                GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
            }
            if (mousePos.x > -5.3f && mousePos.x < -1f && mousePos.y > -4.5f && mousePos.y < -2.2f)
            {
                GetComponent<AudioSource>().PlayOneShot(SEs[0]);
            }
            if (mousePos.x > 2f && mousePos.x < 8f && mousePos.y > -4.5f && mousePos.y < -3.8)
            {
                GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
            }
            if (Vector3.Distance(mousePos, clockPos) < 1.3f)//dev diary
            {
                GetComponent<AudioSource>().PlayOneShot(SEs[3]);
            }
            if (Vector3.Distance(mousePos, inkBottlePos) < 1.3f)
            {
                isSetting = 1;
                GetComponent<AudioSource>().PlayOneShot(SEs[1]);
            }
        }

        if (Input.GetMouseButtonUp(0)) 
		{
            // Any hint closes on release, whatever was under the cursor.
            birdDialog.SetActive(false);

            if (listOpened)
                return;
            // A board opens only if release lands on the icon that was pressed (state 1). The
            // state then becomes 2, and the blur is switched on at size 0 so the board code below
            // can grow it.
            if (Vector3.Distance(mousePos, inkBottlePos) < 1.3f && isSetting == 1)
            {
                listOpened = true;
                if (isSetting == 1)
                    isSetting = 2;
                myCameraBlur.enabled = true;
                myCameraBlur.downsample = 0;
                myCameraBlur.blurSize = 0;
                myCameraBlur.blurIterations = 1;
            }
            else if (Vector3.Distance(mousePos, birdPos) < 2f && isSelectingEquipment == 1)
            {
                listOpened = true;
                if (isSelectingEquipment == 1)
                    isSelectingEquipment = 2;
                myCameraBlur.enabled = true;
                myCameraBlur.downsample = 0;
                myCameraBlur.blurSize = 0;
                myCameraBlur.blurIterations = 1;
            }
            else if (isSetting != 2 && isSelectingEquipment != 2)
            {
                // Releasing elsewhere while no board is open cancels an armed press. For example,
                // pressing the ink bottle and releasing away from it opens nothing.
                listOpened = false;
                isSetting = 0;
                isSelectingEquipment = 0;
            }

            // The chest and clock act on release alone, with no press check. They hand off to
            // other screens through static flags and set listOpened to block further clicks here.
            if (Vector3.Distance(mousePos, chestPos) < 2.3f)
            {
                Camera_Ctrl.goToCollectionPage = true;
                CollectionsPageManager.tempPhase = 1;//collection
                listOpened = true;
            }
            if (Vector3.Distance(mousePos, clockPos) < 1.3f)//dev diary
            {
                Camera_Ctrl.goToTeamIntro = true;
                listOpened = true;
            }
		}


        // While settings are open the blur grows at 2 per second until it passes 2.5, taking about
        // 1.25 seconds from 0.
        if (isSetting == 2)
        {
            if (myCameraBlur.blurSize < 2.5f)
                myCameraBlur.blurSize += Time.deltaTime * 2f;
            if (settingBoard.transform.position.y < -0.5f && openPhase == 0)
                openPhase = 1;

            if (openPhase == 0)
                settingBoard.transform.position = Vector3.Lerp(settingBoard.transform.position, new Vector3(settingBoard.transform.position.x, -1f, settingBoard.transform.position.z), Time.deltaTime * 4f);
            else if (openPhase == 1)
                settingBoard.transform.position = Vector3.MoveTowards(settingBoard.transform.position, new Vector3(settingBoard.transform.position.x, 0f, settingBoard.transform.position.z), Time.deltaTime * 2f);
        }
        else if (isSelectingEquipment != 2)
        {
            // Both else branches run each frame when neither board is open, so the blur fades at
            // up to 6 per second. It turns off once the blur reaches 0 or below. Neither runs while
            // the other board is open, or it would undo that board's blur.
            if (myCameraBlur.blurSize > 0)
            {
                myCameraBlur.blurSize -= Time.deltaTime * 3f;
            }
            else
            {
                myCameraBlur.enabled = false;
            }

            if (isSelectingEquipment == 0)
                angle = Mathf.PI;

            settingBoard.transform.position = Vector3.Lerp(settingBoard.transform.position, new Vector3(settingBoard.transform.position.x, 18f, settingBoard.transform.position.z), Time.deltaTime * 4f);
        }


        // The equipment board uses the same two-phase slide and blur growth as the settings board.
        if (isSelectingEquipment == 2)
        {
            if (myCameraBlur.blurSize < 2.5f)
                myCameraBlur.blurSize += Time.deltaTime * 2f;
            if (equipmentBoard.transform.position.y < -0.5f && openPhase == 0)
                openPhase = 1;

            if (openPhase == 0)
                equipmentBoard.transform.position = Vector3.Lerp(equipmentBoard.transform.position, new Vector3(equipmentBoard.transform.position.x, -1f, equipmentBoard.transform.position.z), Time.deltaTime * 4f);
            else if (openPhase == 1)
                equipmentBoard.transform.position = Vector3.MoveTowards(equipmentBoard.transform.position, new Vector3(equipmentBoard.transform.position.x, 0, equipmentBoard.transform.position.z), Time.deltaTime * 2f);
        }
        else if (isSetting != 2)
        {
            if (myCameraBlur.blurSize > 0)
            {
                myCameraBlur.blurSize -= Time.deltaTime * 3f;
            }
            else
            {
                myCameraBlur.enabled = false;
            }

            if (isSetting == 0)
                angle = Mathf.PI;

            // An unopened board is pulled back toward its parked height of y = 18.
            equipmentBoard.transform.position = Vector3.Lerp(equipmentBoard.transform.position, new Vector3(equipmentBoard.transform.position.x, 18, equipmentBoard.transform.position.z), Time.deltaTime * 4f);
        }

    }
}
