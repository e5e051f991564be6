/*
 * Sets up one button on the level-select screen. It reads this level's score, easy score and lock
 * status for the current chapter from GameProgress. It shows the earned rolls and makes the button
 * clickable only when the level is unlocked. Clicking sets the current level in GameProgress and
 * then loads that level's scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour {
	public int levelID;
	private int chapterID;
	public Transform button;
	private GameProgress gameProgress;
	private Text levelButtonText;
	private int score; 
	private int easyScore;
	private Image roll1, roll2, roll3, easyRoll1, easyRoll2, easyRoll3;
	
	private bool unlocked;
	
	private AudioManager audioM;

	public void OpenLevel(){
		// Clicks in the first 0.1 s after the scene loads are ignored.
		if(Time.timeSinceLevelLoad>0.1f){
			
			// The current level is set before loading, so GameProgress already holds this level
			// when the level scene starts.
			gameProgress.setCurrentLevel(levelID);
			SceneManager.LoadScene(levelIDToString());
			audioM.roll();
		}
	}

	void Start () {
		audioM = GameObject.Find("AudioManager").GetComponent<AudioManager>();
		
		gameProgress = GameObject.Find("GameProgress").GetComponent<GameProgress>();
		// The chapter comes from GameProgress, while levelID is set per button in the inspector.
		chapterID = gameProgress.getCurrentChapter();
		
		levelButtonText = transform.FindChild("Text").GetComponent<Text>();
		
		score = gameProgress.GetScore(levelID, chapterID);
		easyScore = gameProgress.GetEasyScore(levelID, chapterID);
		levelButtonText.text = levelID.ToString();
		showHideRolls();
		
		// Only a lock status of exactly 1 counts as unlocked.
		unlocked = (gameProgress.GetLockStatus(levelID, chapterID)==1);
		
		button.GetComponent<Button>().interactable = unlocked;
		
		Debug.Log("Level: "+levelID+"    Unlocked: "+unlocked);
	}
	
	private void showHideRolls(){
		roll1 = transform.FindChild("Roll1").GetComponent<Image>();
		roll2 = transform.FindChild("Roll2").GetComponent<Image>();
		roll3 = transform.FindChild("Roll3").GetComponent<Image>();
		// Unearned rolls are dimmed to alpha 0.1 instead of being hidden. For example, a score of
		// 2 shows rolls 1 and 2 at full alpha and roll 3 at 0.1. A score outside 0 to 3 leaves the
		// images unchanged.
		switch(score){
			case 0:
				roll1.CrossFadeAlpha(0.1f,0.0f,true);
				roll2.CrossFadeAlpha(0.1f,0.0f,true);
				roll3.CrossFadeAlpha(0.1f,0.0f,true);
				break;

			case 1:
				roll1.CrossFadeAlpha(1.0f,0.0f,true);
				roll2.CrossFadeAlpha(0.1f,0.0f,true);
				roll3.CrossFadeAlpha(0.1f,0.0f,true);
				break;

			case 2:
				roll2.CrossFadeAlpha(1.0f,0.0f,true);
				roll1.CrossFadeAlpha(1.0f,0.0f,true);
				roll3.CrossFadeAlpha(0.1f,0.0f,true);
				break;

			case 3:	
				roll3.CrossFadeAlpha(1.0f,0.0f,true);
				roll2.CrossFadeAlpha(1.0f,0.0f,true);
				roll1.CrossFadeAlpha(1.0f,0.0f,true);
				break;

			default:
				break;
		}
		
		easyRoll1 = transform.FindChild("EasyRoll1").GetComponent<Image>();
		easyRoll2 = transform.FindChild("EasyRoll2").GetComponent<Image>();
		easyRoll3 = transform.FindChild("EasyRoll3").GetComponent<Image>();
		// The easy row follows the same rules, using its own score.
		switch(easyScore){
			case 0:
				easyRoll1.CrossFadeAlpha(0.1f,0.0f,true);
				easyRoll2.CrossFadeAlpha(0.1f,0.0f,true);
				easyRoll3.CrossFadeAlpha(0.1f,0.0f,true);
				break;

			case 1:
				easyRoll1.CrossFadeAlpha(1.0f,0.0f,true);
				easyRoll2.CrossFadeAlpha(0.1f,0.0f,true);
				easyRoll3.CrossFadeAlpha(0.1f,0.0f,true);
				break;

			case 2:
				easyRoll2.CrossFadeAlpha(1.0f,0.0f,true);
				easyRoll1.CrossFadeAlpha(1.0f,0.0f,true);
				easyRoll3.CrossFadeAlpha(0.1f,0.0f,true);
				break;

			case 3:	
				easyRoll3.CrossFadeAlpha(1.0f,0.0f,true);
				easyRoll2.CrossFadeAlpha(1.0f,0.0f,true);
				easyRoll1.CrossFadeAlpha(1.0f,0.0f,true);
				break;

			default:
				break;
		}
	}
	
	/// <summary>
	/// For example, chapter 1 level 12 gives "S01E12".
	/// </summary>
	private string levelIDToString(){
		string levelString, chapterString;
		
		if(levelID.ToString().Length == 1){
			levelString = "E0"+levelID;
		}else{
			levelString = "E"+levelID;
		}
		if(chapterID.ToString().Length == 1){
			chapterString = "S0"+chapterID;
		}else{
			chapterString = "S"+chapterID;
		}
		return chapterString+levelString;
	}
}
