/*
 * Loads the scene whose build index is in theSceneToLoad in the background, holding activation
 * back. It switches once loading is nearly done and at least one second has passed. Callers set
 * that static before loading this scene.
 */
using UnityEngine;
using System.Collections;

public class Loading_Manager : MonoBehaviour {

    public static int theSceneToLoad;

    AsyncOperation loadingLevel;

    float timePassed;

    public float thatprogress;

    IEnumerator loadTheLevel()
    {
        loadingLevel = Application.LoadLevelAsync(theSceneToLoad);
        loadingLevel.allowSceneActivation = false;
        yield return 0;
    }

	// Use this for initialization
    void Start()
    {
        Resources.UnloadUnusedAssets();
        StartCoroutine("loadTheLevel");
    }
	// Update is called once per frame
	void Update () {
        timePassed += Time.deltaTime;

        thatprogress = loadingLevel.progress;

        // With activation held back, Unity stops progress at 0.9, so passing 0.85 means loading
        // has finished.
        if (loadingLevel.progress > 0.85f && timePassed > 1f)
            loadingLevel.allowSceneActivation = true;

	}
}
