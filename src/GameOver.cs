/*
 * Shows the game-over screen. It picks a message from the stored death type, puts the Screenshot
 * singleton's captured texture into an image, and saves that capture as a file. The file is
 * deleted when the player leaves, either by replaying or by going back to the menu. The screenshot
 * panel is destroyed once its anchorMax.x is at or below 0.3. Replay builds the level scene name
 * from the current chapter and level, and shows an ad first when one is due and ready.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {
	private int levelID;
	private int chapterID;
	private int Score;
	public GameProgress gp;
	public Transform canvas;
	private Text gameOverText;


	[SerializeField]
	public GameObject screenshotPanel;
	private RectTransform screenshotPanelRT;
	public Image screenImage;

	private string path;
	private bool screenshotLoaded;
	private Texture2D image;
	
	// Use this for initialization
	void Start () {
		// This replaces any GameProgress assigned in the inspector with the object found by name.
		gp = GameObject.Find("GameProgress").GetComponent<GameProgress>();
		
		setGameOverText();
		
		levelID = gp.getCurrentLevel();
		chapterID = gp.getCurrentChapter();
		
		image = Screenshot.Instance.getTexture2D();
		// The sprite covers the whole texture, with its pivot at the centre.
		Sprite renderImage = Sprite.Create( image, new Rect(0,0,image.width, image.height), new Vector2(0.5f,0.5f) );
		screenImage.GetComponent<Image>().sprite = renderImage;
		
		Screenshot.Instance.saveAsFile();
	}
	
	void FixedUpdate(){
		// Once the panel has been destroyed, Unity's null check makes every later tick return
		// here.
		if(!screenshotPanel)return;
		
		screenshotPanelRT = screenshotPanel.GetComponent<RectTransform>();
		
		// This waits until the panel's right anchor has moved to 0.3 or less.
		if(screenshotPanelRT.anchorMax.x <= .3f){
			Destroy(screenshotPanel);
			Debug.Log("screenshot panel destroyed");
			return;
		}
	}

	public void replayCurrentLevel(){
		if(gp.TimeForAnAd()){
			if (Advertisement.IsReady()){
				Advertisement.Show();
			}
		}
		// The saved screenshot is deleted before the scene changes on both exit paths.
		Screenshot.Instance.deleteFile();
		SceneManager.LoadScene(levelIDToString());
	}
	
	public void backToMainMenu(){
		Screenshot.Instance.deleteFile();
		SceneManager.LoadScene("LevelSelect");
	}
	
	private void setGameOverText(){
		gameOverText = canvas.FindChild("Text").GetComponent<Text>();
		
		// Only the exact value "Wet" gives a random message. Any other stored value shows the
		// fixed death line.
		if(PlayerPrefs.GetString("DeathType") == "Wet"){
			gameOverText.text = RandomGameOverString();
		}else{
			gameOverText.text = "You died on your way to the toilet. Way to live!";
		}
		
	}

	private string RandomGameOverString(){
		Dictionary<int, string> gameOverStrings = new Dictionary<int, string>();
		gameOverStrings.Add(1, "Oh no, you've gone and wet yourself!");
		gameOverStrings.Add(2, "Oops, you've unrinated under your clothing!");
		gameOverStrings.Add(3, "You peed your pants!");
		gameOverStrings.Add(4, "Pardon me sir, but there's a wet patch on your trousers!");
		gameOverStrings.Add(5, "You've performed an involuntary bodily function!");
		gameOverStrings.Add(6, "This is awkward, you've wet yourself!");
		gameOverStrings.Add(7, "Ew, wet patch!");
		gameOverStrings.Add(8, "You digusting boy, go change your clothes!");
		gameOverStrings.Add(9, "Jeans feeling a little heavy?");
		gameOverStrings.Add(10, "No point rushing around now - you've wet yourself!");
		gameOverStrings.Add(11, "Good job this is a cartoon, or this'd be really awkward!");

		// The integer Range excludes its maximum, so with 11 entries this picks a key from 1 to
		// 11, and each key exists.
		int gameOverID = UnityEngine.Random.Range(1,gameOverStrings.Count + 1);
		return gameOverStrings[gameOverID];
	}
	
	/// <summary>
	/// Single-digit IDs get a leading 0. For example, chapter 2 level 5 gives "S02E05".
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
	
	public void Share(){
		Screenshot.Instance.share();
	}
}
