/*
 * Preloads "Prologue" with activation held back, shows the continue button once loading and
 * playerData.songSetReady allow, and activates the scene one second after the button is used.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Load_Scene : MonoBehaviour
{
    AsyncOperation op;
    public GameObject button;
    bool pressed;

    // Use this for initialization
    void Start()
    {
        button.SetActive(false);
        op = Application.LoadLevelAsync("Prologue");
        op.allowSceneActivation = false;
        Invoke("turnOnTheButton", 3.5f);
    }
    void turnOnTheButton()  //  For the bug of the flashing images.
    {
        // With activation off, progress stops at 0.9, so passing 0.85 means loading has finished.
        if (op.progress > 0.85 && playerData.songSetReady)
            button.SetActive(true);
        else
            Invoke("turnOnTheButton", 0.5f);
    }


    public void goToNextScene()
    {
        if (pressed)
            return;
        pressed = true;
        GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
        Invoke("allowIt", 1f);
    }

    void allowIt()
    {
        op.allowSceneActivation = true;        
    }
}
