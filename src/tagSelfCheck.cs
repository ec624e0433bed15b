/*
 * Resizes a UI tag each frame by its x in the grandparent's space, which is its own local x plus
 * the parent's. The size eases toward one of three targets, with the bands set by tagsInterval on
 * the SongSelection object's QSongSelection.
 */
using UnityEngine;

public class tagSelfCheck : MonoBehaviour {
    public float mypos;
    public RectTransform myparent;
    public QSongSelection myCanvas;

	// Use this for initialization
	void Start () {
        myparent = transform.parent.gameObject.GetComponent<RectTransform>();
        myCanvas = GameObject.Find("SongSelection").GetComponent<QSongSelection>();
    }
	
	// Update is called once per frame
	void Update () {
        mypos = GetComponent<RectTransform>().localPosition.x + myparent.localPosition.x;
        // Example: with an interval of 200, |mypos| under 100 grows the tag to 179×579, under 240
        // sets 160×520, and anything else 140×460.
        if (Mathf.Abs(mypos) < myCanvas.tagsInterval/2) {
            GetComponent<RectTransform>().sizeDelta = Vector3.Lerp(GetComponent<RectTransform>().sizeDelta, new Vector3(179,  579, 0), Time.deltaTime*5);
        } else if (Mathf.Abs(mypos) < myCanvas.tagsInterval * 1.2f) {
            GetComponent<RectTransform>().sizeDelta = Vector3.Lerp(GetComponent<RectTransform>().sizeDelta, new Vector3(160, 520, 0), Time.deltaTime*5);
        } else{
            GetComponent<RectTransform>().sizeDelta = Vector3.Lerp(GetComponent<RectTransform>().sizeDelta, new Vector3(140, 460, 0), Time.deltaTime*5);
        }
    }
}
