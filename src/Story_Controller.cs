/*
 * Leaves for the Loading scene, with theSceneToLoad set to 2, on Space or a left click, or once
 * the background animator's StoryBG1_1_4 state has played through. Start only logs the leading
 * digits of a fixed string.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

public class Story_Controller : MonoBehaviour {
    public Animator backgroundAnim;
    public Animator textfieldAnim;
    private string numbers;

    [System.Serializable]
    public struct TestThings {
        public int a;
        public string b;
        public Vector3 c;
        public float[] d;
    }

    public TestThings[] test;

	void Start () {
        numbers = Regex.Match("1103hello world", @"\d+").Value;
        Debug.Log(numbers);
	}
	
	void Update () {
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0)) {
            Application.LoadLevel("Loading");
            Loading_Manager.theSceneToLoad = 2;
        }
        if (backgroundAnim.GetCurrentAnimatorStateInfo(0).IsName("StoryBG1_1_4")) {
            // A normalizedTime above 1 means one full pass of that state is complete.
            if (backgroundAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1) {
                Application.LoadLevel("Loading");
                Loading_Manager.theSceneToLoad = 2;
            }
        }
	}
}
