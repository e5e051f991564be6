using LitJson;
using UnityEngine.UI;
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SceneManagement;

public class OptionsMenu : MonoBehaviour {
	void Start() {
		this.audioM = GameObject.Find("AudioManager").GetComponent<AudioManager>();
		this.updateSoundButtonText();
		this.updateMusicButtonText();
		this.updateGPGSignInButtonText();
	}
	
	void Update() {
		this.updateGPGSignInButtonText();
	}

	public GameProgress gameProgress;
	
	public Text soundButtonText;
	public Text musicButtonText;
	
	public Text gpgSignInButtonText;
	public Button gpgButton;
	public Button leaderboardButton;
	public Button achievementButton;
	
	private AudioManager audioM;

	private static bool sAutoAuthenticate = true;  // automatically attempt auth?
	
	public void GPGSignIn() {
		if (sAutoAuthenticate || !Social.localUser.authenticated) {
			#if (UNITY_ANDROID && GOOGLE_PLAY_GAMES)
				MyGooglePlayGames.Instance.Authenticate();
			#endif
			
			sAutoAuthenticate = false;
			this.gameProgress.setUsingGPG(true);
		}
		
		this.updateGPGSignInButtonText();
		audioM.roll();
	}
	
	private void updateGPGSignInButtonText() {
		#if (UNITY_ANDROID && GOOGLE_PLAY_GAMES)
			gpgSignInButtonText.text = MyGooglePlayGames.Instance.signInButtonText();
			switch(gpgSignInButtonText.text) {
				case "Sign in to Google Play":
					gpgButton.enabled = true;
					leaderboardButton.enabled = false;
					achievementButton.enabled = false;
					break;
				case "Signing in...":
					gpgButton.enabled = false;
					leaderboardButton.enabled = false;
					achievementButton.enabled = false;
					break;
				case "Signed in to Google Play":
					gpgButton.enabled = false;
					leaderboardButton.enabled = true;
					achievementButton.enabled = true;
					break;
			}
		#endif
	}
	
	public void optionsDone() {
		SceneManager.LoadScene("Start");
		this.audioM.roll();
	}
	
	public void showLeaderboard() {
		#if (UNITY_ANDROID && GOOGLE_PLAY_GAMES)
			MyGooglePlayGames.Instance.ShowLeaderboardUI();
		#endif
		this.audioM.roll();
	}
	
	public void showAchievements() {
		#if (UNITY_ANDROID && GOOGLE_PLAY_GAMES)
			MyGooglePlayGames.Instance.ShowAchievementsUI();
		#endif
		this.audioM.roll();
	}
	
	public void showCredits() {
		SceneManager.LoadScene("Credits");
		this.audioM.roll();
	}
	
	public void toggleSound() {
		PlayerPrefs.SetInt("Sound", 1 - PlayerPrefs.GetInt("Sound"));
		updateSoundButtonText();
		
		Debug.Log(soundButtonText.text + " - " + PlayerPrefs.GetInt("Sound"));
		this.audioM.roll();
	}
	
	public void toggleMusic() {
		PlayerPrefs.SetInt("Music", 1 - PlayerPrefs.GetInt("Music"));
		updateMusicButtonText();
		
		Debug.Log(musicButtonText.text + " - " + PlayerPrefs.GetInt("Music"));
		
		if (PlayerPrefs.GetInt("Music") == 1) {
			audioM.PlayMusic();
		} else {
			audioM.StopMusic();
		}
		this.audioM.roll();
	}
	
	private void updateSoundButtonText() {
		if (PlayerPrefs.GetInt("Sound") == 0) {
			soundButtonText.text = "SFX off";
		} else {
			soundButtonText.text = "SFX on";
		}
	}
	
	private void updateMusicButtonText() {
		if (PlayerPrefs.GetInt("Music") == 0) {
			musicButtonText.text = "Music off";
		} else {
			musicButtonText.text = "Music on";
		}
	}
}
