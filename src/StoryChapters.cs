/*
 * Holds Inspector-set chapters, each with number and name strings plus section objects, background
 * sprites and music clips.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryChapters : MonoBehaviour {
    [Array]
    public List<chapter> Chapter;

    [System.Serializable]
    public class chapter {
        public string chapterNum;
        public string chapterName;
        public GameObject[] sections;
        public Sprite[] backgrounds;
        public AudioClip[] backgroundmusics;
    }

}
