using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class showFPS : MonoBehaviour {

    // Use this for initialization
    void Awake () {
        // Keeps this object when scenes load, so only one persists per session.
        DontDestroyOnLoad(transform.gameObject);
    }
	void Start () {
		
	}
    // Update is called once per frame
    void Update()
    {
        GetComponent<Text>().text = (1f / Time.deltaTime).ToString("F0");
    }
}
