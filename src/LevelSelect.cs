/*
 * Shows the current chapter's score as a percentage of 72, and slowly swings the main camera's
 * field of view between 58 and 65.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour{
	private Text TextSelectLevel;
	private float score; //GameProgress
	private int intScorePercent; //GameProgress
	private int chapterID; //GameProgress
	private GameProgress gp; //Manager
	
	private float fov =  58f;
	private bool increasing = true;
	
	private float speed = 0.003f;
	
	void Start () {
		gp = GameObject.Find("GameProgress").GetComponent<GameProgress>();
		chapterID = gp.getCurrentChapter();
		score = gp.getChapterScore(chapterID);
		
		// The int cast truncates. For example, 36 gives 50%, and 71 gives 98%.
		intScorePercent = (int)((score/72f)*100f);
		
		string chapterScore = "Chapter "+chapterID+" - "+intScorePercent+"%";
		
		
		TextSelectLevel = GameObject.Find("TextSelectLevel").GetComponent<Text>();
		TextSelectLevel.text = chapterScore;
	}
	
	
	/// <summary>
	/// Each sweep from 58 to 65 takes about 2334 fixed steps at 0.003 per step.
	/// </summary>
	void FixedUpdate(){
		if(increasing){
			fov += speed;
			Camera.main.fieldOfView = fov;
			if(fov >= 65f)increasing=false;
		}else{
			fov -= speed;
			Camera.main.fieldOfView = fov;
			if(fov <= 58f)increasing=true;
		}
		
	}
}
