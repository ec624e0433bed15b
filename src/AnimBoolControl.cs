/*
 * Sets static fadeMiddle true on exiting the attached state; never reset here.
 */
using UnityEngine;

public class AnimBoolControl : StateMachineBehaviour {
    static public bool fadeMiddle = false;
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
        fadeMiddle = true;
    }
}
