using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GoBackToStart : MonoBehaviour {

	void Update () {
		// The Cancel input, bound to Escape by default, returns to the Start scene.
		if(Input.GetButtonDown("Cancel")){
			
			SceneManager.LoadScene("Start");
		}
	}
}
