/*
 * Holds Inspector-set story data: integer background and music settings, plus events that each
 * give a start and end camera scale, background position and pivot, move time and text lines.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryInfo : MonoBehaviour {
    public int usingBG;
    public int usingBGM;
    public List<StoryEvent> storyEvent;

    public enum FadeType {
        Both, In, Out
    }
    [System.Serializable]
    public class StoryEvent {
        public float camScale_Start;
        public float camScale_End;
        public Vector3 BGPosition;
        public Vector3 BGPivot;
        public float moveTime;
        [Array]
        public string[] storyTexts;
    }
}
