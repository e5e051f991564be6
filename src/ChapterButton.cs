/*
 * Sets up one chapter button on the select screen from saved progress and opens that chapter's
 * level list when pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ChapterButton : MonoBehaviour
{

    public int chapterID;
    public Transform button;
    public Transform newChapter;

    private GameProgress gp;
    private Text scoreText;
    private bool unlocked;
    private float score;
    private int intScorePercent;
    private AudioManager audioM;
    
    public void OpenChapter()
    {
        // Presses within 0.1 seconds of the scene loading are ignored, and the current chapter is
        // stored before the level list loads so that scene can read it.
        if(Time.timeSinceLevelLoad > 0.1f){
            gp.setCurrentChapter(chapterID);        
            SceneManager.LoadScene("LevelSelect");
            audioM.roll();
        }
    }

    void Start()
    {
        audioM = GameObject.Find("AudioManager").GetComponent<AudioManager>();
        gp = GameObject.Find("GameProgress").GetComponent<GameProgress>();
        scoreText = transform.FindChild("Score").GetComponent<Text>();                
        score = gp.getChapterScore(chapterID);
        // The integer cast truncates: a score of 35 gives 48.6, shown as 48%.
        intScorePercent = (int)((score / 72f) * 100);
        scoreText.text = intScorePercent.ToString() + "%";

        unlocked = (gp.GetChapterUnlockStatus(chapterID) == 1);
        button.GetComponent<Button>().interactable = unlocked;
        // The new-chapter label is hidden at once, with zero fade time, when the chapter is locked
        // or already has any score.
        if(!unlocked || score > 0f){
            newChapter.GetComponent<Text>().CrossFadeAlpha(0f, 0f, true);
        }
    }
}
