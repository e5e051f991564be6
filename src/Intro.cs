using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Intro : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameObject.Find("GameProgress").GetComponent<GameProgress>().RunStartup();
	}
	
	
	
	// Update is called once per frame
	void Update () {
		// Any key press leaves the intro and opens chapter selection.
		if (Input.anyKeyDown) 
		{
			SceneManager.LoadScene ("ChapterSelect");
		}
	}
}
