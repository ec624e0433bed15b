/*
 * Shows Vars.offset as a seconds label and shifts it by num hundredths of a second per click.
 */
using UnityEngine;

public class ManualOffset : MonoBehaviour {
	public int num;
	public TextMesh offset;
	// Use this for initialization
	void Start () {
		Vars.offset = (float)System.Math.Round(Vars.offset, 2);
		// Pads the rounded value to two decimals by its string length: "0" shows "0.00s", "0.1"
		// shows "0.10s", "-0.1" shows "-0.10s", and "0.15" or "-0.15" keep 4 or 5 characters.
		if(Vars.offset.ToString().Length == 1)
		   offset.text = "0.00s";
		else if(Vars.offset.ToString().Length == 3)
			offset.text = Vars.offset.ToString() + "0s";
		else if(Vars.offset.ToString().Length == 4 && Vars.offset.ToString().Contains("-"))
			offset.text = Vars.offset.ToString() + "0s";
		else
		   offset.text = Vars.offset.ToString().Substring(0,Vars.offset>0? 4 : 5) + "s";
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown(){
		Vars.offset += 0.01f*num;
		// Rounding removes float drift from adding 0.01f, so the string stays short enough for the
		// length checks below.
		Vars.offset = (float)System.Math.Round(Vars.offset, 2);
		if(Vars.offset.ToString().Length == 1)
			offset.text = "0.00s";
		else if(Vars.offset.ToString().Length == 3)
			offset.text = Vars.offset.ToString() + "0s";
		else if(Vars.offset.ToString().Length == 4 && Vars.offset.ToString().Contains("-"))
			offset.text = Vars.offset.ToString() + "0s";
		else
			offset.text = Vars.offset.ToString().Substring(0,Vars.offset>0? 4 : 5) + "s";

	}
}
