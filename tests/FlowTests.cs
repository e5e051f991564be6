/*
 * Walks the menu scenes with Play's helpers and checks each one by the PlayerPrefs keys it writes,
 * the fields of its UI elements, the scene loaded next and the text written to the console. Tests
 * set the keys a scene reads before loading it, then assert on what the scene built from them.
 * Navigation goes through Click, which runs one frame so that the scene load takes effect.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Start-up and the menus: Intro, chapter select, level select and the ways back.
/// </summary>
public class FlowTests : Play
{
    [Fact]
    public void FirstLaunchStoresDefaultsAndPlaysMusicLaterLaunchRechecksChapterThree()
    {
        Load("Intro");
        // On a first launch the Intro turns sound and music on, unlocks chapter 1 and the first
        // level of chapters 1 to 5, and picks Hard.
        string[] ones = { "Sound", "Music", "ChapterUnlocked 1", "Unlocked S01E01", "Unlocked S02E01", "Unlocked S03E01", "Unlocked S04E01", "Unlocked S05E01" };
        Assert.All(ones, key => Assert.Equal(1, PlayerPrefs.GetInt(key)));
        Assert.Equal("Hard", PlayerPrefs.GetString("Difficulty"));
        Assert.True(Find<AudioSource>("Music").isPlaying);

        // A saved run and full hard and easy scores for five chapter 3 levels, 5 × (3 + 3) = 30,
        // followed by a relaunch that keeps PlayerPrefs, give the next Intro stored progress to
        // recheck.
        Find<GameProgress>("GameProgress").SaveLevel(1, 1, 3, 10f);
        for (int level = 1; level <= 5; level++)
        {
            PlayerPrefs.SetInt("Score S03E0" + level, 3);
            PlayerPrefs.SetInt("EasyScore S03E0" + level, 3);
        }
        PlayerPrefs.SetInt("Unlocked S02E01", 0);
        PlayerPrefs.Save();
        Host.Launch();
        Load("Intro");
        // 30 is above the 28 a chapter needs, so rechecking chapter 3 unlocks chapter 4, and the
        // cleared first level of chapter 2 is unlocked again.
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentChapter"));
        Assert.Equal(1, PlayerPrefs.GetInt("ChapterUnlocked 4"));
        Assert.Equal(1, PlayerPrefs.GetInt("Unlocked S02E01"));
    }

    [Fact]
    public void AnyKeyOnIntroOpensChapterSelect()
    {
        Load("Intro");
        Press(false);
        Assert.Equal("ChapterSelect", Host.SceneName);
    }

    [Fact]
    public void ChapterSelectShowsScoresLocksAndNewLabelsThenOpensAChapter()
    {
        PlayerPrefs.SetInt("Sound", 1);
        PlayerPrefs.SetInt("ChapterUnlocked 1", 1);
        PlayerPrefs.SetInt("ChapterUnlocked 2", 1);
        for (int level = 1; level <= 8; level++)
        {
            PlayerPrefs.SetInt("Score S01E0" + level, 3);
            PlayerPrefs.SetInt("EasyScore S01E0" + level, 3);
        }
        PlayerPrefs.SetInt("EasyScore S01E09", 2);
        Load("ChapterSelect");
        // Hard and easy counts add up to 8 × (3 + 3) + 2 = 50 of the 72 a chapter holds, and 50 /
        // 72 = 69.4% shows as 69%.
        Assert.Equal("69%", Find<Text>("Chapter1", "Score").text);
        Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(n => Find<Button>("Chapter" + n).interactable));
        // The New label shows only on chapter 2, which is unlocked but has no scores; chapter 1
        // has scores and chapter 3 is locked.
        Assert.Equal(new[] { 0f, 1f, 0f }, new[] { 1, 2, 3 }.Select(n => Find<Text>("Chapter" + n, "New").alpha));

        // A click right after the scene loads leaves the scene in place; after a short wait the
        // same click opens LevelSelect and plays the roll sound, because Sound is 1.
        Click(Find<ChapterButton>("Chapter2").OpenChapter, "ChapterSelect");
        Wait(0.2f);
        Click(Find<ChapterButton>("Chapter2").OpenChapter, "LevelSelect");
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentChapter"));
        Assert.Contains("Sound: RollSound plays", Output);
    }

    [Fact]
    public void LevelSelectShowsTitleRollsAndLocksSwingsTheCameraThenOpensALevel()
    {
        PlayerPrefs.SetInt("CurrentChapter", 2);
        PlayerPrefs.SetInt("Score S02E01", 2);
        PlayerPrefs.SetInt("EasyScore S02E01", 3);
        PlayerPrefs.SetInt("Unlocked S02E01", 1);
        PlayerPrefs.SetInt("Unlocked S02E05", 1);
        Load("LevelSelect");
        // Hard 2 and easy 3 give 5 of 72, which is 6.9%, shown as 6%, so the percentage is cut,
        // not rounded.
        Assert.Equal("Chapter 2 - 6%", Find<Text>("TextSelectLevel").text);
        Assert.Equal("1", Find<Text>("Level1", "Text").text);
        string[] rolls = { "Roll1", "Roll2", "Roll3", "EasyRoll1", "EasyRoll2", "EasyRoll3" };
        // A hard score of 2 leaves the third hard roll faded to 0.1, and an easy 3 shows every
        // easy roll.
        Assert.Equal(new[] { 1f, 1f, 0.1f, 1f, 1f, 1f }, rolls.Select(roll => Find<Image>("Level1", roll).alpha));
        // Levels 1 and 5 are set unlocked and can be pressed; level 2, which has no key, can't.
        Assert.Equal(new[] { true, false, true }, new[] { 1, 2, 5 }.Select(n => Find<Button>("Level" + n).interactable));

        float highest = 0f, lowest = 100f;
        // The field of view is sampled on each frame: its peak over all 4800 frames should be 65,
        // and its low over the second half 58.
        for (int frame = 0; frame < 4800; frame++)
        {
            Host.Frame();
            highest = Math.Max(highest, Camera.main.fieldOfView);
            lowest = frame > 2400 ? Math.Min(lowest, Camera.main.fieldOfView) : lowest;
        }
        Assert.InRange(highest, 64.9f, 65.1f);
        Assert.InRange(lowest, 57.9f, 58.1f);

        Click(Find<LevelButton>("Level5").OpenLevel, "S02E05");
        Assert.Equal(5, PlayerPrefs.GetInt("CurrentLevel"));
    }

    [Fact]
    public void KeysAndBackButtonsNavigate()
    {
        void Expect(string from, Action act, string to)
        {
            Load(from);
            Click(act, to);
        }
        // Press(false) stands for any key and Press(true) for back; each case loads its starting
        // scene fresh.
        Expect("Credits", () => Host.Press(false), "Start");
        Expect("ChapterComplete", () => Host.Press(false), "ChapterSelect");
        Expect("ChapterSelect", () => Host.Press(true), "Start");
        Expect("LevelSelect", () => Host.Press(true), "ChapterSelect");
        Expect("S01E01", () => Host.Press(true), "LevelSelect");
        Expect("Start", () => Find<BackToStart>("Menu").backToChapterSelect(), "ChapterSelect");
        BackToStart menu = null;
        Expect("Start", () => (menu = Find<BackToStart>("Menu")).backToStart(), "Start");
        // Unity's bool conversion is false for a destroyed object, so going back to Start removes
        // the menu the call came from.
        Assert.False(menu.gameObject);
    }
}
