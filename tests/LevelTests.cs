/*
 * Checks what a finished or failed level leaves behind. GameProgress keeps bests, times and
 * unlocks in PlayerPrefs and posts to Google Play Games, and these tests read the posts back from
 * PlayGamesPlatform.Instance. The LevelComplete and GameOver scenes are loaded after the keys they
 * read are set, and their texts, roll images, animations and navigation are then checked frame by
 * frame. The screenshot is taken before GameOver loads, since that scene shows it and deletes it
 * when the player leaves.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A level's results: what the level scripts record, the level complete and game over screens,
/// the screenshot and the level scene itself.
/// </summary>
public class LevelTests : Play
{
    private const string fixedLine = "You died on your way to the toilet. Way to live!";

    /// <summary>
    /// The platform keeps the posts to each board in order, so the last entry is the most recent
    /// score sent.
    /// </summary>
    private static long LastScore(string board)
    {
        return PlayGamesPlatform.Instance.scores[board].Last();
    }

    /// <summary>
    /// The first three images are the easy row and the last three the hard row, each in roll order.
    /// </summary>
    private static IEnumerable<Image> Rolls(string canvas)
    {
        return new[] { "UIRoll1", "UIRoll2", "UIRoll3", "UIHardRoll1", "UIHardRoll2", "UIHardRoll3" }.Select(roll => Find<Image>(canvas, roll));
    }

    [Fact]
    public void SaveLevelKeepsBestsTimeUnlocksAndPostsScores()
    {
        // Posts are recorded only while signed in, so the test signs in first.
        MyGooglePlayGames.Instance.Authenticate();
        GameProgress gp = new GameObject("GameProgress").AddComponent<GameProgress>();
        gp.setDifficulty("Hard");
        gp.setCurrentChapter(1);
        // Collecting a roll adds one to RollsCollected and posts the new total to the rolls board.
        gp.incrementRollScore();
        Assert.Equal(1, PlayerPrefs.GetInt("RollsCollected"));
        Assert.Equal(1, LastScore("LEADERBOARD_ROLLS_ID"));

        // SaveLevel takes level, chapter, score and time. The second run keeps the better score,
        // 3, and the faster time, 10. A hard run also fills in the easy score, and level 2
        // unlocks.
        gp.SaveLevel(1, 1, 3, 12.5f);
        gp.SaveLevel(1, 1, 2, 10f);
        Assert.Equal((3, 3, 10f, 1), (gp.GetScore(1, 1), gp.GetEasyScore(1, 1), gp.GetLevelTimeRecord(1, 1), gp.GetLockStatus(2, 1)));
        gp.setDifficulty("Easy");
        // An easy run records only the easy score.
        gp.SaveLevel(2, 1, 3, 20f);
        Assert.Equal((0, 3), (gp.GetScore(2, 1), gp.GetEasyScore(2, 1)));

        gp.setDifficulty("Hard");
        // Chapter 1 totals: level 1 gives 3 + 3 = 6, level 2 gives an easy 3, and each hard level
        // from 3 on adds 6. After level 5 the total is 27, which is not above 28. Level 6 makes it
        // 33, which unlocks chapter 2 and is posted as the total score.
        for (int level = 3; level <= 6; level++)
        {
            gp.SaveLevel(level, 1, 3, 20f);
            Assert.Equal(level == 6 ? 1 : 0, gp.GetChapterUnlockStatus(2));
        }
        Assert.Contains("ACHIEVEMENT_CHAPTER_2_ID", PlayGamesPlatform.Instance.achievements);
        Assert.Equal(33, LastScore("LEADERBOARD_TOTAL_SCORE_ID"));
        // A relaunch keeps the saved scores.
        Host.Launch();
        Assert.Equal(3, gp.GetScore(6, 1));
    }

    [Fact]
    public void ChapterUnlocksAboveTwentyEightOnlyNeverPastFourAndItsAlertShowsOnce()
    {
        GameProgress gp = new GameObject("GameProgress").AddComponent<GameProgress>();
        // A single first-level key holds the whole chapter score for the check.
        void Check(int chapter, int score, int unlocked)
        {
            gp.setCurrentChapter(chapter);
            PlayerPrefs.SetInt("Score S0" + chapter + "E01", score);
            gp.ChapterCheckAndUnlock();
            Assert.Equal(unlocked, gp.GetChapterUnlockStatus(chapter + 1));
        }
        // 28 is not enough and 29 is; chapter 4 never unlocks a fifth chapter.
        Check(2, 28, 0);
        Check(2, 29, 1);
        Check(4, 29, 0);

        // The unlock set the NewChapter flag, so the first LevelComplete shows the alert and
        // clears the flag, and the second shows none.
        Load("LevelComplete");
        Assert.NotNull(GameObject.Find("NewChapter"));
        Assert.Equal(0, PlayerPrefs.GetInt("NewChapter"));
        Load("LevelComplete");
        Assert.Null(GameObject.Find("NewChapter"));
    }

    [Fact]
    public void LevelCompleteShowsTheRunAndBestsPlaysRollsInTurnAndLeads()
    {
        Load("S01E02");
        GameProgress gp = Find<GameProgress>("GameProgress");
        gp.setDifficulty("Hard");
        gp.setCurrentChapter(1);
        gp.setCurrentLevel(2);
        PlayerPrefs.SetInt("Score S01E02", 1);
        PlayerPrefs.SetInt("EasyScore S01E02", 3);
        PlayerPrefs.SetFloat("Time S01E02", 10.5f);
        // The run, hard 2 in 12.347 s, is worse than the stored bests, so the best row keeps easy
        // 3, hard 1 and 10.5 s.
        gp.setCurrentScore(2);
        gp.setCurentCompleteTime(12.347f);
        Load("LevelComplete");
        Assert.Equal("Chapter 1 Level 2", Find<Text>("TitleText").text);
        // The run time shows two decimals, with 12.347 rounding to 12.35, while the best keeps its
        // own form, 10.5.
        Assert.Equal("Time: 12.35s   Best: 10.5s", Find<Text>("TimeText").text);
        // The run's hard 2 shows the first two hard rolls, and the easy row stays empty.
        Assert.Equal(new[] { 0f, 0f, 0f, 1f, 1f, 0f }, Rolls("Canvas").Select(roll => roll.alpha));
        Assert.Equal(new[] { 1f, 1f, 1f, 1f, 0f, 0f }, Rolls("BestCanvas").Select(roll => roll.alpha));
        Assert.Null(GameObject.Find("NewChapter"));

        // The animations of all six images are read, whether an image is shown or not.
        bool[] Playing() => Rolls("Canvas").Select(roll => roll.GetComponent<Animation>().isPlaying).ToArray();
        // The first roll of each row starts on the first frame, the second half a second later,
        // and the third after another half second.
        Host.Frame();
        Assert.Equal(new[] { true, false, false, true, false, false }, Playing());
        Wait(0.5f);
        Assert.Equal(new[] { true, true, false, true, true, false }, Playing());
        Wait(0.5f);
        Assert.All(Playing(), Assert.True);

        // Going on raises the current level to 3 before loading it, so a replay then loads S01E03
        // too.
        Find<CompleteLevel>("CompleteLevel").OpenNextLevel();
        Host.Frame();
        Assert.Equal(("S01E03", 3), (Host.SceneName, gp.getCurrentLevel()));
        Load("LevelComplete");
        Click(Find<CompleteLevel>("CompleteLevel").replayCurrentLevel, "S01E03");
        Load("LevelComplete");
        Click(Find<CompleteLevel>("CompleteLevel").backToMainMenu, "LevelSelect");
    }

    [Fact]
    public void LevelCompleteUnlocksAchievementsAtTheirThresholds()
    {
        MyGooglePlayGames.Instance.Authenticate();
        string[] ids = { "ACHIEVEMENT_ID_PERFECT_HARD", "ACHIEVEMENT_ID_PERFECT_EASY", "ACHIEVEMENT_ID_CHAPTER1_EASY", "ACHIEVEMENT_ID_CHAPTER1_HARD", "ACHIEVEMENT_ID_COMPLETE_GAME" };
        // Achievements stay unlocked between checks, so each expected list includes the earlier
        // ones.
        void Check(string difficulty, int score, int chapterScore, int otherChapters, params string[] unlocked)
        {
            PlayerPrefs.SetString("Difficulty", difficulty);
            PlayerPrefs.SetInt("CurrentScore", score);
            PlayerPrefs.SetInt("CurrentChapter", 1);
            PlayerPrefs.SetInt("Score S01E01", chapterScore);
            PlayerPrefs.SetInt("Score S04E01", otherChapters);
            Load("LevelComplete");
            Assert.Equal(unlocked, ids.Where(PlayGamesPlatform.Instance.achievements.Contains));
        }
        // A Hard run of 2 with a chapter score of 35 unlocks nothing. An Easy 3 with 36 unlocks
        // the perfect and chapter 1 easy achievements. A Hard 3 adds perfect hard. Raising the
        // chapter from 71 to 72, with 144 in chapter 4, adds chapter 1 hard and complete game.
        Check("Hard", 2, 35, 0);
        Check("Easy", 3, 36, 0, ids[1], ids[2]);
        Check("Hard", 3, 71, 144, ids[0], ids[1], ids[2]);
        Check("Hard", 3, 72, 144, ids);
    }

    [Fact]
    public void GameOverShowsItsLineAndScreenshotSharesItAndGoesBack()
    {
        // GameOver shows the screenshot, so the test takes it before the scene loads.
        Screenshot.Instance.takeNow();
        PlayerPrefs.SetString("DeathType", "Fall");
        Load("GameOver");
        // A fall gives the fixed line.
        Assert.Equal(fixedLine, Find<Text>("Canvas", "Text").text);
        // The screenshot shows at 1280 × 720 and is saved to a file.
        Assert.Equal((1280f, 720f), (Find<Image>("ScreenImage").sprite.rect.width, Find<Image>("ScreenImage").sprite.rect.height));
        Assert.True(Screenshot.Instance.hasSaved());

        Find<GameOver>("GameOver").Share();
        Assert.Matches("startActivity.*ACTION_SEND.*EXTRA_STREAM, android.net.Uri { parse\\(" + Regex.Escape(Screenshot.Instance.getPath(true)) + "\\) }.*image/jpeg", Output.Replace("\n", " "));
        // Leaving deletes the screenshot file.
        Find<GameOver>("GameOver").backToMainMenu();
        Host.Frame();
        Assert.False(File.Exists(Screenshot.Instance.getPath()));
        Assert.Equal("LevelSelect", Host.SceneName);
    }

    [Fact]
    public void GameOverPicksARandomLineOnlyForAWetDeath()
    {
        Screenshot.Instance.takeNow();
        PlayerPrefs.SetString("DeathType", "Wet");
        HashSet<string> lines = new HashSet<string>();
        // 60 wet deaths should hit several of the random lines and never the fall line or an empty
        // one; the range leaves room for chance.
        for (int death = 0; death < 60; death++)
        {
            Load("GameOver");
            lines.Add(Find<Text>("Canvas", "Text").text);
        }
        Assert.InRange(lines.Count, 6, 11);
        Assert.DoesNotContain(fixedLine, lines);
        Assert.DoesNotContain("", lines);
    }

    [Fact]
    public void AnAdShowsOnTheThirdChanceAndEveryFourthAfter()
    {
        Screenshot.Instance.takeNow();
        PlayerPrefs.SetInt("CurrentChapter", 1);
        PlayerPrefs.SetInt("CurrentLevel", 1);
        List<int> ads = new List<int>();
        // Odd chances finish a level and go on, and even ones die and replay. Ads are counted
        // across both kinds, at chance 3 and then every fourth chance after it, 7 and 11.
        for (int chance = 1; chance <= 11; chance++)
        {
            // Counting the printed ads before and after shows whether this chance added one.
            int before = Regex.Matches(Output, "an ad is shown").Count;
            if (chance % 2 == 0)
            {
                Load("GameOver");
                Find<GameOver>("GameOver").replayCurrentLevel();
                // A replay also deletes the screenshot.
                Assert.False(File.Exists(Screenshot.Instance.getPath()));
            }
            else
            {
                Load("LevelComplete");
                Find<CompleteLevel>("CompleteLevel").OpenNextLevel();
            }
            if (Regex.Matches(Output, "an ad is shown").Count > before)
            {
                ads.Add(chance);
            }
        }
        Assert.Equal(new[] { 3, 7, 11 }, ads);
    }

    [Fact]
    public void LevelScenesArePaddedToTwoDigitsAndTheNextLevelStaysInTheChapter()
    {
        PlayerPrefs.SetInt("CurrentChapter", 1);
        Load("LevelSelect");
        Wait(0.2f);
        // Level numbers are padded to two digits: level 12 is S01E12 and level 9 is S01E09.
        Click(Find<LevelButton>("Level12").OpenLevel, "S01E12");

        Screenshot.Instance.takeNow();
        PlayerPrefs.SetInt("CurrentLevel", 9);
        Load("GameOver");
        Click(Find<GameOver>("GameOver").replayCurrentLevel, "S01E09");
        Load("LevelComplete");
        Click(Find<CompleteLevel>("CompleteLevel").OpenNextLevel, "S01E10");

        // From level 12 the next scene is S01E13, not the next chapter; it can't be loaded, so
        // LevelComplete stays.
        PlayerPrefs.SetInt("CurrentLevel", 12);
        Load("LevelComplete");
        Click(Find<CompleteLevel>("CompleteLevel").OpenNextLevel, "LevelComplete");
        Assert.Contains("Scene 'S01E13' couldn't be loaded", Output);
    }

    [Fact]
    public void ScreenshotIsSavedReadBackAsAnImageAndDeleted()
    {
        Screenshot shot = Screenshot.Instance;
        shot.takeNow();
        shot.saveAsFile();
        // getPath(true) gives the same path as a file URI.
        Assert.Equal("file://" + shot.getPath(), shot.getPath(true));
        Assert.StartsWith(Application.persistentDataPath, shot.getPath());
        Assert.True(shot.hasSaved());
        // hasSaved reads the file back as an image, so text written into the file makes it return
        // false.
        File.WriteAllText(shot.getPath(), "not an image");
        Assert.False(shot.hasSaved());
        shot.deleteFile();
        Assert.False(File.Exists(shot.getPath()));
    }

    [Fact]
    public void WaveScrollsItsTextureWithTime()
    {
        Load("S01E01");
        // After one second the texture's x offset is about 0.1, and its y offset stays 0.
        Wait(1f);
        Vector2 offset = Find<SpriteRenderer>("Wave").material.offsets["_MainTex"];
        Assert.InRange(offset.x, 0.099f, 0.101f);
        Assert.Equal(0f, offset.y);
    }
}
