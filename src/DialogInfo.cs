/*
 * Holds dialog data set in the Inspector: a background sprite, an integer music setting and an
 * ordered list of events. Each event has character entries (sprite, name, fade type, action, left
 * or right side), text lines and a sound clip. The enums give the allowed fade, action and side
 * values.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogInfo : MonoBehaviour {
    public Sprite usingBG;
    public int usingBGM;
    public List<DialogEvent> dialogEvent;

    [System.Serializable]
    public class DialogEvent {
        public CharacterInfo[] Characters;
        [Array]
        public string[] dialogTexts;
        public AudioClip SE;
    }

    [System.Serializable]
    public class CharacterInfo {
        public Sprite cSprite;
        public string cName;
        public FadeType fadeType;
        public Act CharaAct;
        public CPosition cPosition;
    }

    public enum JoinType {
        Add, Solo
    }

    public enum FadeType {
        In, Stay, Out, Both
    }

    public enum Act {
        None, Shake
    }

    public enum CPosition {
        Left, Right
    }
}
