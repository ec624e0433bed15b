/*
 * Copies the attached Text component's string into storyText once at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBehavior : MonoBehaviour {
    public string storyText;

    // Use this for initialization
    void Start () {
        storyText = gameObject.GetComponent<Text>().text;
    }
}
