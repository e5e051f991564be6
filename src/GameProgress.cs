using UnityEngine;

public class GameProgress : MonoBehaviour
{
    private string levelDifficultyString;
    private int adFrequency = 3;

    public void RunStartup()
    {
        Debug.Log("Is first time: " + IsFirstTime().ToString());
        // FirstRun sets the sound, music and difficulty defaults; later runs only re-unlock first
        // levels and recheck chapters.
        if (IsFirstTime())
        {
            FirstRun();
        }
        else
        {
            EveryOtherRun();
        }
    }

    private void EveryOtherRun()
    {
        PlayerPrefs.SetInt("Unlocked S01E01", 1);
        PlayerPrefs.SetInt("Unlocked S02E01", 1);
        PlayerPrefs.SetInt("Unlocked S03E01", 1);
        PlayerPrefs.SetInt("Unlocked S04E01", 1);
        PlayerPrefs.SetInt("Unlocked S05E01", 1);
        // ChapterCheckAndUnlock reads the current chapter, so it must be set before the check.
        setCurrentChapter(3);
        ChapterCheckAndUnlock();
    }

    private bool IsFirstTime()
    {
        // Treated as a first run only while both level-one score keys and the sound setting are
        // absent and read back their default of 10.
        if (PlayerPrefs.GetInt("Score S01E01", 10) == 10 && PlayerPrefs.GetInt("EasyScore S01E01", 10) == 10 && PlayerPrefs.GetInt("Sound", 10) == 10)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void FirstRun()
    {
        PlayerPrefs.SetInt("Unlocked S01E01", 1);
        PlayerPrefs.SetInt("Unlocked S02E01", 1);
        PlayerPrefs.SetInt("Unlocked S03E01", 1);
        PlayerPrefs.SetInt("Unlocked S04E01", 1);
        PlayerPrefs.SetInt("Unlocked S05E01", 1);
        PlayerPrefs.SetInt("ChapterUnlocked 1", 1);
        PlayerPrefs.SetInt("Sound", 1);
        PlayerPrefs.SetInt("Music", 1);
        PlayerPrefs.SetString("Difficulty", "Hard");
    }

    private string GetLevelString(int chapterID, int levelID)
    {
        string levelString;
        string chapterString;

        // Pads both numbers to two digits: (2, 5) gives "S02E05", (1, 12) gives "S01E12".
        if (levelID.ToString().Length == 1)
        {
            levelString = "E0" + levelID.ToString();
        }
        else
        {
            levelString = "E" + levelID.ToString();
        }

        if (chapterID.ToString().Length == 1)
        {
            chapterString = "S0" + chapterID.ToString();
        }
        else
        {
            chapterString = "S" + chapterID.ToString();
        }

        return chapterString + levelString;
    }

    private string GetNextLevelString(int chapterID, int levelID)
    {
        // Does not roll into the next chapter: (1, 12) gives "S01E13".
        return GetLevelString(chapterID, levelID + 1);
    }

    private void InitialiseLevel(int levelID, int chapterID)
    {
        string scorePrefString = GetLevelString(chapterID, levelID);

        PlayerPrefs.SetInt("Score " + scorePrefString, 0);

        int unlockedVal;

        // Only the first level of a chapter starts unlocked.
        if (levelID == 1)
        {
            unlockedVal = 1;
        }
        else
        {
            unlockedVal = 0;
        }

        PlayerPrefs.SetInt("Unlocked " + scorePrefString, unlockedVal);
        PlayerPrefs.Save();
    }

    public void ChapterCheckAndUnlock()
    {
        // Unlocks the next chapter once the current one scores above 28, never past chapter 4.
        // NewChapter is left set for the menus to read.
        if (getChapterScore(getCurrentChapter()) > 28f && GetChapterUnlockStatus(getCurrentChapter() + 1) != 1 && getCurrentChapter() < 4f)
        {
            PlayerPrefs.SetInt("ChapterUnlocked " + (getCurrentChapter() + 1).ToString(), 1);
            PlayerPrefs.SetInt("NewChapter", 1);
            #if (UNITY_ANDROID && GOOGLE_PLAY_GAMES)
            switch (getCurrentChapter() + 1)
            {
                case 2:
                        MyGooglePlayGames.Instance.UnlockAchievement("ACHIEVEMENT_CHAPTER_2_ID");
                    break;
                case 3:
                        MyGooglePlayGames.Instance.UnlockAchievement("ACHIEVEMENT_CHAPTER_3_ID");
                    break;
            }
            #endif
        }
    }


    public void SaveLevel(int levelID, int chapterID, int score, float time)
    {
        string currentLevel = GetLevelString(chapterID, levelID);
        string nextLevel = GetNextLevelString(chapterID, levelID);

        // A Hard result also counts toward the Easy best; an Easy result never touches the Hard
        // score.
        if (getDifficulty() == "Hard")
        {
            if (score > PlayerPrefs.GetInt("Score " + currentLevel))
            {
                PlayerPrefs.SetInt("Score " + currentLevel, score);
            }

            if (score > PlayerPrefs.GetInt("EasyScore " + currentLevel))
            {
                PlayerPrefs.SetInt("EasyScore " + currentLevel, score);
            }
        }
        else
        {
            if (score > PlayerPrefs.GetInt("EasyScore " + currentLevel))
            {
                PlayerPrefs.SetInt("EasyScore " + currentLevel, score);
            }
        }

        // A missing time reads as 10000, so the first completion is always recorded.
        if (time < PlayerPrefs.GetFloat("Time " + currentLevel, 10000))
        {
            PlayerPrefs.SetFloat("Time " + currentLevel, time);
        }

        // The next level unlocks on any completion, whatever the score.
        PlayerPrefs.SetInt("Unlocked " + nextLevel, 1);
        ChapterCheckAndUnlock();
        PlayerPrefs.Save();
        #if (UNITY_ANDROID && GOOGLE_PLAY_GAMES)
        MyGooglePlayGames.Instance.PostToLeaderboard(getWholeGameScore(), "LEADERBOARD_TOTAL_SCORE_ID");
        #endif
    }

    public int GetLockStatus(int levelID, int chapterID)
    {
        return PlayerPrefs.GetInt("Unlocked " + GetLevelString(chapterID, levelID));
    }

    public int GetChapterUnlockStatus(int chapterID)
    {
        return PlayerPrefs.GetInt("ChapterUnlocked " + chapterID.ToString());
    }

    public int GetScore(int levelID, int chapterID)
    {
        return PlayerPrefs.GetInt("Score " + GetLevelString(chapterID, levelID));
    }

    public int GetEasyScore(int levelID, int chapterID)
    {
        return PlayerPrefs.GetInt("EasyScore " + GetLevelString(chapterID, levelID));
    }

    public float GetLevelTimeRecord(int levelID, int chapterID)
    {
        // Rounded to two decimals: 12.347 becomes 12.35. A missing record reads as 0.
        return Mathf.Round(PlayerPrefs.GetFloat("Time " + GetLevelString(chapterID, levelID)) * 100f) / 100f;
    }

    public void setCurrentLevel(int levelID)
    {
        PlayerPrefs.SetInt("CurrentLevel", levelID);
    }

    public int getCurrentLevel()
    {
        return PlayerPrefs.GetInt("CurrentLevel");
    }

    public void setCurrentChapter(int chapterID)
    {
        PlayerPrefs.SetInt("CurrentChapter", chapterID);
    }

    public int getCurrentChapter()
    {
        return PlayerPrefs.GetInt("CurrentChapter");
    }

    public void setCurrentScore(int Score)
    {
        PlayerPrefs.SetInt("CurrentScore", Score);
    }

    public int getCurrentScore()
    {
        return PlayerPrefs.GetInt("CurrentScore");
    }

    public void setCurentCompleteTime(float time)
    {
        PlayerPrefs.SetFloat("CurrentCompleteTime", time);
    }

    public float getCurrentCompleteTime()
    {
        return Mathf.Round(PlayerPrefs.GetFloat("CurrentCompleteTime") * 100f) / 100f;
    }

    public string getDifficulty()
    {
        return PlayerPrefs.GetString("Difficulty");
    }

    public void setDifficulty(string difficulty)
    {
        PlayerPrefs.SetString("Difficulty", difficulty);
    }

    public int getChapterScore(int chapterID)
    {
        int score = 0;

        // Sums both Hard and Easy scores over the 12 levels of a chapter.
        for (int i = 1; i <= 12; i++)
        {
            score += GetScore(i, chapterID);
            score += GetEasyScore(i, chapterID);
        }

        return score;
    }

    public int getWholeGameScore()
    {
        int score = 0;

        // Whole-game total covers chapters 1 to 4 only.
        for (int i = 1; i <= 4; i++)
        {
            score += getChapterScore(i);
        }

        return score;
    }


    /// <summary>
    /// Counter cycles 1, 2, 3, 0; returns true when it reaches 3, i.e. on calls 3, 7, 11 and so on.
    /// </summary>
    public bool TimeForAnAd()
    {
        int adCount = PlayerPrefs.GetInt("adCount", 0);
        if (adCount >= adFrequency)
        {
            PlayerPrefs.SetInt("adCount", 0);
        }
        else
        {
            PlayerPrefs.SetInt("adCount", adCount + 1);
        }

        return PlayerPrefs.GetInt("adCount", 1) == adFrequency;
    }

    public void incrementRollScore() {
        // A missing count reads as 0, so the first call stores and posts 1.
        int current = PlayerPrefs.GetInt("RollsCollected", 0);
        PlayerPrefs.SetInt("RollsCollected", current + 1);
        #if (UNITY_ANDROID && GOOGLE_PLAY_GAMES)
        MyGooglePlayGames.Instance.PostToLeaderboard(current + 1, "LEADERBOARD_ROLLS_ID");
        #endif
    } 

    public bool getUsingGPG()
    {
        // Missing key means not using; any value other than "no" counts as using.
        if (PlayerPrefs.GetString("UsingGPG", "no") == "no")
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void setUsingGPG(bool usingGPG = true)
    {
        if (usingGPG)
        {
            PlayerPrefs.SetString("UsingGPG", "yes");
        }
        else
        {
            PlayerPrefs.SetString("UsingGPG", "no");
        }    
    }
}
