using UnityEngine;

/// <summary>
/// Shows the current running combo, not the best.
/// </summary>
public class showCombo : MonoBehaviour {
	UnityEngine.UI.Text myText;
	// Use this for initialization
	void Start () {
		myText = GetComponent<UnityEngine.UI.Text> ();
	}
	
	// Update is called once per frame
	void Update () {
		myText.text = Score.tempCombo.ToString ();
	}
}
