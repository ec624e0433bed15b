/*
 * Handles clicks on the song-selection book. Two hit boxes turn the page forward or back by
 * playing the page_down clip at speed 1 or -1, swapping two page materials between the page
 * meshes. After any click it resets playerData.tempSerial for the page now shown and schedules
 * playMusic, which starts that page's preview song once per turn.
 */
using UnityEngine;

//控制選曲畫面點擊後 覺得要怎麼顯示資訊
//包含改控制參數以便播放動畫
public class Book_Usage : MonoBehaviour
{
    public AnimationClip openBook;
    public AnimationClip pageDown;
    AnimationClip closeBook;
    Vector3 mousePos;
    public GameObject bookUp;
    public Material nextPage;
    public Material lastPage;
    /// <summary>
    /// After each swap this holds the same material as lastPage, so its name tells which page is
    /// showing.
    /// </summary>
    public Material tempPage;
    public GameObject page16;
    public GameObject page17;
    public AudioClip pressSE;
    public AudioClip diffSE;
    public AudioClip backSE;
    public AudioClip playSE;
    public AudioClip pageChangingSE;
    public AudioClip bookOpenSE;
    /// <summary>
    /// Set once a preview starts. A page turn clears it so the next playMusic call can switch
    /// songs, while other clicks leave it set so the song is not restarted.
    /// </summary>
    bool shownMusic;
    public AudioClip[] theSongs;
    public Song_List_Manager mySongListManager;

    // Use this for initialization
    void Start()
    {
        tempPage = lastPage;
        playMusic();
    }

    // Update is called once per frame
    void Update()
    {
        // Using the camera's negated z as depth puts the point on the plane z = 0 for a camera on
        // negative z facing +z, so the hit boxes below are world coordinates.
        mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1));
        if (Input.GetMouseButtonDown(0))
        {
            if (mousePos.x > 6.2f && mousePos.x < 7.5f && mousePos.y > -5.2f && mousePos.y < -4.4f)
            {
                // Clicks during a turn are ignored so the material swap cannot happen again
                // mid-animation.
                if (GetComponent<Animation>().IsPlaying("page_down"))
                {
                    return;
                }
                shownMusic = false;
                GetComponent<AudioSource>().PlayOneShot(pageChangingSE);
                // These three steps exchange nextPage and lastPage; tempPage ends up equal to the
                // new lastPage.
                tempPage = nextPage;
                nextPage = lastPage;
                lastPage = tempPage;

                page16.GetComponent<SkinnedMeshRenderer>().material = lastPage;
                page17.GetComponent<SkinnedMeshRenderer>().material = nextPage;

                GetComponent<Animation>()["page_down"].speed = 1f;
                GetComponent<Animation>()["page_down"].time = 0;
                GetComponent<Animation>().Play("page_down");

            }
            else if (mousePos.x > -9.5f && mousePos.x < -8.6f && mousePos.y > -5.2f && mousePos.y < -4.4f)
            {
                if (GetComponent<Animation>().IsPlaying("page_down"))
                {
                    return;
                }
                shownMusic = false;
                GetComponent<AudioSource>().PlayOneShot(pageChangingSE);

                tempPage = nextPage;
                nextPage = lastPage;
                lastPage = tempPage;

                page17.GetComponent<SkinnedMeshRenderer>().material = lastPage;
                page16.GetComponent<SkinnedMeshRenderer>().material = nextPage;

                // The backward turn plays the same clip in reverse from its end, with the two
                // meshes' materials assigned the other way round.
                GetComponent<Animation>()["page_down"].speed = -1f;
                GetComponent<Animation>()["page_down"].time = GetComponent<Animation>()["page_down"].clip.length;
                GetComponent<Animation>().Play("page_down");
                Debug.Log(2);

            }
            else
            {
                // Clicks outside both arrows only play the press sound, but still reach the serial
                // reset below.
                GetComponent<AudioSource>().PlayOneShot(pressSE);
            }

            // The preview starts one second later, after the page turn; the serial is reset to 0
            // for the UV02 page, or to 4 (song 1) plus the difficulty otherwise.
            if (tempPage)
            {
                Invoke("playMusic", 1);
                if (tempPage.name != "UV02")
                {
                    playerData.tempSerial = 4;

                    // Difficulty is added to 4, so difficulty 2 gives serial 6.
                    playerData.tempSerial += mySongListManager.difficulty;
                }
                else
                {
                    playerData.tempSerial = 0;
                }
            }
        }
    }

    /// <summary>
    /// Plays theSongs[1] for any page but UV02 and theSongs[0] for UV02, only if no preview has
    /// started since the last turn. After a backward turn, the clip must also be below 10% of its
    /// normalized time, that is, the reverse turn nearly done.
    /// </summary>
    void playMusic()
    {
        if (tempPage.name != "UV02")
        {
            if (!shownMusic)
            {
                if ((GetComponent<Animation>()["page_down"].normalizedTime < 0.1 && GetComponent<Animation>()["page_down"].speed == -1) || GetComponent<Animation>()["page_down"].speed == 1)
                {
                    shownMusic = true;
                    GetComponent<AudioSource>().clip = theSongs[1];
                    GetComponent<AudioSource>().Play();
                }
            }
        }
        else
        {
            if (!shownMusic)
            {
                if ((GetComponent<Animation>()["page_down"].normalizedTime < 0.1 && GetComponent<Animation>()["page_down"].speed == -1) || GetComponent<Animation>()["page_down"].speed == 1)
                {
                    shownMusic = true;
                    GetComponent<AudioSource>().clip = theSongs[0];
                    GetComponent<AudioSource>().Play();
                }
            }
        }
    }
}
