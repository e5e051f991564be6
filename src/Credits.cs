using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Credits : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}


	
	
	
	// Update is called once per frame
	void Update () {
		// Any key press returns to the Start scene.
		if (Input.anyKeyDown) 
		{
			SceneManager.LoadScene ("Start");
		}
	}
}
