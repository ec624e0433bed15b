using UnityEngine;

public class ExplainWord : MonoBehaviour {
	public OffsetAdjust _offsetadjust; 
	public TextMesh text;

	// Use this for initialization
	void Start () {
		text = GetComponent<TextMesh>();
	}
	
	// Update is called once per frame
	void Update () {
		// Shows how many more taps are needed until 8 are recorded.
		if(_offsetadjust.howmanyTimes < 8)
			{
			text.text = "請依照節拍的聲音\n在數字為0時點擊按鍵\n再點擊至少" + (8-_offsetadjust.howmanyTimes).ToString() + "次後計算校準";
			}
	}
}
