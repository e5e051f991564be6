using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Result screen after a completed level. It reads the run just finished and the stored bests from
/// GameProgress, then shows rolls and times and unlocks achievements.
/// </summary>
public class CompleteLevel : MonoBehaviour{
	public Transform canvas;
	public Transform bestCanvas;
	
	private int levelID;
	private int Score;
	private int chapterID;
	private int bestScore;
	private int bestEasyScore;
	public Text timeText;
	public Text titleText;
	private float bestTime; //GameProgress
	private float thisTime; //GameProgress;
	private GameProgress gp; //MANAGER
	public Transform newChapter;
	
	
	private Image roll1, roll2, roll3, roll4, roll5, roll6, roll7, roll8, roll9, roll10, roll11, roll12;
	
	private AudioManager audioM;
	
	private float startTime;

	/// <summary>
	/// Order matters here. hideAllRolls sets all twelve roll images to alpha 0 first, and the two
	/// show methods then raise only the earned ones. Run the other way round, every roll would end
	/// up hidden.
	/// </summary>
	void Start(){
		startTime = Time.timeSinceLevelLoad;
		
		hideAllRolls();
		
		audioM = GameObject.Find("AudioManager").GetComponent<AudioManager>();
		
		gp = GameObject.Find("GameProgress").GetComponent<GameProgress>();
		levelID = gp.getCurrentLevel();
		Score = gp.getCurrentScore();
		chapterID = gp.getCurrentChapter();
		
		bestScore = gp.GetScore(levelID, chapterID);
		bestEasyScore = gp.GetEasyScore(levelID, chapterID);
		
		thisTime = gp.getCurrentCompleteTime();
		bestTime = gp.GetLevelTimeRecord(levelID, chapterID);
		
		showTimes();
		showHideRolls();
		showHideBestRolls();
		titleText.text = "Chapter "+gp.getCurrentChapter()+" Level "+gp.getCurrentLevel();
		
		
		// The NewChapter flag is used up here. It is reset to 0 so the alert appears only once; if
		// it is not set, the alert object is destroyed.
		if(PlayerPrefs.GetInt("NewChapter") == 1){
			PlayerPrefs.SetInt("NewChapter", 0);
		}else{
			hideNewChapterAlert();
		}
		
		#if (UNITY_ANDROID && GOOGLE_PLAY_GAMES)
		// 3 is the highest score. Only the exact string "Hard" gives the hard achievement; every
		// other difficulty value counts as easy.
		if(Score==3){
			if(gp.getDifficulty()=="Hard"){
				MyGooglePlayGames.Instance.UnlockAchievement("ACHIEVEMENT_ID_PERFECT_HARD"); //PerfectHardEasy
			}else{
				MyGooglePlayGames.Instance.UnlockAchievement("ACHIEVEMENT_ID_PERFECT_EASY"); //PerfectEasy
			}
		}
		
		// 36 is half of the 72 that LevelSelect shows as 100%. Chapters other than 1 to 3 unlock
		// nothing.
		if(gp.getChapterScore(gp.getCurrentChapter()) >= 36f){
			switch(gp.getCurrentChapter()){
				case 1:
					MyGooglePlayGames.Instance.UnlockAchievement("ACHIEVEMENT_ID_CHAPTER1_EASY"); //CompleteChapter1_1E3E
					break;
				case 2:
					MyGooglePlayGames.Instance.UnlockAchievement("ACHIEVEMENT_ID_CHAPTER2_EASY"); //CompleteChapter2_1E3E
					break;
				case 3:
					MyGooglePlayGames.Instance.UnlockAchievement("ACHIEVEMENT_ID_CHAPTER3_EASY"); //CompleteChapter3_1E3E
					break;
				default:
					break;
			}
		}
		
		// This check is separate from the one above, so a score of 72 fires both unlocks. Both run
		// again on every visit to this screen.
		if(gp.getChapterScore(gp.getCurrentChapter()) >= 72f){
			switch(gp.getCurrentChapter()){
				case 1:
					MyGooglePlayGames.Instance.UnlockAchievement("ACHIEVEMENT_ID_CHAPTER1_HARD");//CompleteChapter1_HardEasy
					break;
				case 2:
					MyGooglePlayGames.Instance.UnlockAchievement("ACHIEVEMENT_ID_CHAPTER2_HARD");//CompleteChapter2_HardEasy
					break;
				case 3:
					MyGooglePlayGames.Instance.UnlockAchievement("ACHIEVEMENT_ID_CHAPTER3_HARD");//CompleteChapter3_HardEasy
					break;
				default:
					break;
			}
		}
		
		// 216 is 3 chapters times 72.
		if(gp.getWholeGameScore() >= 216){
			MyGooglePlayGames.Instance.UnlockAchievement("ACHIEVEMENT_ID_COMPLETE_GAME");//CompleteGame
		}
		#endif
	}
	
	/// <summary>
	/// Rolls play in turn: roll 1 before 0.5 s, roll 2 from 0.5 s, roll 3 from 1 s, and nothing
	/// after 1.5 s. animateRoll plays only while the roll's x scale is still 0, so later ticks in
	/// the same window don't restart it.
	/// </summary>
	void FixedUpdate(){
		if(Time.timeSinceLevelLoad >= (startTime + 1.5f)){
			
		}else if(Time.timeSinceLevelLoad >= (startTime + 1f)){
			animateRoll(3);
			
		}else if(Time.timeSinceLevelLoad >= (startTime + 0.5f)){
			animateRoll(2);
			
		}else{
			animateRoll(1);
		}
	
		//Set the references for the rolls
		
		roll1 = canvas.FindChild("UIRoll1").GetComponent<Image>();
		roll2 = canvas.FindChild("UIRoll2").GetComponent<Image>();
		roll3 = canvas.FindChild("UIRoll3").GetComponent<Image>();
		roll4 = canvas.FindChild("UIHardRoll1").GetComponent<Image>();
		roll5 = canvas.FindChild("UIHardRoll2").GetComponent<Image>();
		roll6 = canvas.FindChild("UIHardRoll3").GetComponent<Image>();
		roll7 = bestCanvas.FindChild("UIRoll1").GetComponent<Image>();
		roll8 = bestCanvas.FindChild("UIRoll2").GetComponent<Image>();
		roll9 = bestCanvas.FindChild("UIRoll3").GetComponent<Image>();
		roll10 = bestCanvas.FindChild("UIHardRoll1").GetComponent<Image>();
		roll11 = bestCanvas.FindChild("UIHardRoll2").GetComponent<Image>();
		roll12 = bestCanvas.FindChild("UIHardRoll3").GetComponent<Image>();
		
	}
	
	/// <summary>
	/// Plays the normal and hard roll of the same index together, but only the normal roll's scale
	/// is checked.
	/// </summary>
	private void animateRoll(int rollNumber){
		if(canvas.FindChild("UIRoll" + rollNumber).GetComponent<RectTransform>().localScale.x == 0){
			canvas.FindChild("UIRoll" + rollNumber).GetComponent<Animation>().Play();
			canvas.FindChild("UIHardRoll" + rollNumber).GetComponent<Animation>().Play();
		}
	}
	
	private void rollExplosion(int rollNumber){
		
	}
	
	public void hideNewChapterAlert(){
		Destroy(newChapter.gameObject);
	}
	
	private void showTimes(){
		timeText.text = "Time: "+thisTime+"s   Best: "+bestTime+"s";
	}
	
	public void replayCurrentLevel(){
		SceneManager.LoadScene(levelIDToString());
		audioM.roll();
	}
	public void backToMainMenu(){
		SceneManager.LoadScene("LevelSelect");
		audioM.roll();
	}
	
	/// <summary>
	/// The level is advanced in GameProgress before loading, so the next scene reads the new
	/// current level. The ad only plays when due and ready, and the scene loads either way.
	/// </summary>
	public void OpenNextLevel(){
		gp.setCurrentLevel(levelID+1);
		if(gp.TimeForAnAd()){
			if (Advertisement.IsReady()){
				Advertisement.Show();
			}
		}
		SceneManager.LoadScene(GetNextLevelString());
		audioM.roll();
	}
	
	
	
	/// <summary>
	/// CrossFadeAlpha with a duration of 0 applies at once, and true makes it ignore time scale.
	/// </summary>
	private void hideAllRolls(){
		roll1 = canvas.FindChild("UIRoll1").GetComponent<Image>();
		roll2 = canvas.FindChild("UIRoll2").GetComponent<Image>();
		roll3 = canvas.FindChild("UIRoll3").GetComponent<Image>();
		roll4 = canvas.FindChild("UIHardRoll1").GetComponent<Image>();
		roll5 = canvas.FindChild("UIHardRoll2").GetComponent<Image>();
		roll6 = canvas.FindChild("UIHardRoll3").GetComponent<Image>();
		roll7 = bestCanvas.FindChild("UIRoll1").GetComponent<Image>();
		roll8 = bestCanvas.FindChild("UIRoll2").GetComponent<Image>();
		roll9 = bestCanvas.FindChild("UIRoll3").GetComponent<Image>();
		roll10 = bestCanvas.FindChild("UIHardRoll1").GetComponent<Image>();
		roll11 = bestCanvas.FindChild("UIHardRoll2").GetComponent<Image>();
		roll12 = bestCanvas.FindChild("UIHardRoll3").GetComponent<Image>();
		
		
		roll1.CrossFadeAlpha(0.0f,0.0f,true);
		roll2.CrossFadeAlpha(0.0f,0.0f,true);
		roll3.CrossFadeAlpha(0.0f,0.0f,true);
		roll4.CrossFadeAlpha(0.0f,0.0f,true);
		roll5.CrossFadeAlpha(0.0f,0.0f,true);
		roll6.CrossFadeAlpha(0.0f,0.0f,true);
		roll7.CrossFadeAlpha(0.0f,0.0f,true);
		roll8.CrossFadeAlpha(0.0f,0.0f,true);
		roll9.CrossFadeAlpha(0.0f,0.0f,true);
		roll10.CrossFadeAlpha(0.0f,0.0f,true);
		roll11.CrossFadeAlpha(0.0f,0.0f,true);
		roll12.CrossFadeAlpha(0.0f,0.0f,true);
	}
	
	/// <summary>
	/// The difficulty chooses the hard or normal row, and the other row stays hidden. A score
	/// outside 0 to 3 leaves the rolls at the alpha 0 set by hideAllRolls.
	/// </summary>
	private void showHideRolls(){
		if(gp.getDifficulty()=="Hard"){
			roll1 = canvas.FindChild("UIHardRoll1").GetComponent<Image>();
			roll2 = canvas.FindChild("UIHardRoll2").GetComponent<Image>();
			roll3 = canvas.FindChild("UIHardRoll3").GetComponent<Image>();
		}else{
			roll1 = canvas.FindChild("UIRoll1").GetComponent<Image>();
			roll2 = canvas.FindChild("UIRoll2").GetComponent<Image>();
			roll3 = canvas.FindChild("UIRoll3").GetComponent<Image>();
		}
		switch(Score){
			case 0:
				roll1.CrossFadeAlpha(0.0f,0.0f,true);
				roll2.CrossFadeAlpha(0.0f,0.0f,true);
				roll3.CrossFadeAlpha(0.0f,0.0f,true);
				break;

			case 1:
				roll1.CrossFadeAlpha(1.0f,0.0f,true);
				roll2.CrossFadeAlpha(0.0f,0.0f,true);
				roll3.CrossFadeAlpha(0.0f,0.0f,true);
				break;

			case 2:
				roll2.CrossFadeAlpha(1.0f,0.0f,true);
				roll1.CrossFadeAlpha(1.0f,0.0f,true);
				roll3.CrossFadeAlpha(0.0f,0.0f,true);
				break;

			case 3:	
				roll3.CrossFadeAlpha(1.0f,0.0f,true);
				roll2.CrossFadeAlpha(1.0f,0.0f,true);
				roll1.CrossFadeAlpha(1.0f,0.0f,true);
				break;

			default:
				break;
		}
	}
	
	/// <summary>
	/// Unearned hard rolls are hidden at alpha 0, while unearned easy rolls stay dimmed at 0.1.
	/// </summary>
	private void showHideBestRolls(){
		//HARD
		roll1 = bestCanvas.FindChild("UIHardRoll1").GetComponent<Image>();
		roll2 = bestCanvas.FindChild("UIHardRoll2").GetComponent<Image>();
		roll3 = bestCanvas.FindChild("UIHardRoll3").GetComponent<Image>();
		switch(bestScore){
			case 0:
				roll1.CrossFadeAlpha(0.0f,0.0f,true);
				roll2.CrossFadeAlpha(0.0f,0.0f,true);
				roll3.CrossFadeAlpha(0.0f,0.0f,true);
				break;

			case 1:
				roll1.CrossFadeAlpha(1.0f,0.0f,true);
				roll2.CrossFadeAlpha(0.0f,0.0f,true);
				roll3.CrossFadeAlpha(0.0f,0.0f,true);
				break;

			case 2:
				roll2.CrossFadeAlpha(1.0f,0.0f,true);
				roll1.CrossFadeAlpha(1.0f,0.0f,true);
				roll3.CrossFadeAlpha(0.0f,0.0f,true);
				break;

			case 3:	
				roll3.CrossFadeAlpha(1.0f,0.0f,true);
				roll2.CrossFadeAlpha(1.0f,0.0f,true);
				roll1.CrossFadeAlpha(1.0f,0.0f,true);
				break;

			default:
				break;
		}
		
		//EASY
		roll1 = bestCanvas.FindChild("UIRoll1").GetComponent<Image>();
		roll2 = bestCanvas.FindChild("UIRoll2").GetComponent<Image>();
		roll3 = bestCanvas.FindChild("UIRoll3").GetComponent<Image>();
		switch(bestEasyScore){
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
	}
	/// <summary>
	/// Single-digit IDs get a leading 0. For example, chapter 1 level 7 gives "S01E07" and level 12
	/// gives "S01E12".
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
	
	
	/// <summary>
	/// The chapter is kept as it is. Level 9 of chapter 1 gives "S01E10", and it never rolls over
	/// into the next chapter.
	/// </summary>
	private string GetNextLevelString(){
		string levelString, chapterString;
		int newLevel = levelID+1;
		
		if(newLevel.ToString().Length == 1){
			levelString = "E0"+newLevel;
		}else{
			levelString = "E"+newLevel;
		}
		if(chapterID.ToString().Length == 1){
			chapterString = "S0"+chapterID;
		}else{
			chapterString = "S"+chapterID;
		}
		return chapterString+levelString;
	}
}
