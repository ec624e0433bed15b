/*
 * Passes num to TutorialController.SetChildNum whenever this object is clicked.
 */
using UnityEngine;

public class ChangePage : MonoBehaviour {
	public TutorialControl TutorialController;
	public int num;

	void OnMouseDown(){
		TutorialController.SetChildNum(num);
	}
}
