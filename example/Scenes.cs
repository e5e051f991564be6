/*
 * Maps scene names to build actions for Host.Load. Builder returns null for an unknown name;
 * otherwise it returns an action that runs the scene's own builder between a GameProgress object
 * and an AudioManager object that has one AudioSource child per sound. The static constructor adds
 * the 60 level scenes, all built by Level. Each builder sets script fields to the objects it
 * creates, as a saved scene would, and the order of creation sets the order of Awake and Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's scene files: builds each scene's objects as the scene would hold them, with no art.
/// Every scene holds a GameProgress and an AudioManager; the AudioManager is built last, so that
/// Intro's Start stores the first-run defaults before AudioManager's Start reads them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each name becomes an AudioSource child of AudioManager, reachable through FindChild.
    /// </summary>
    private static readonly string[] sounds = { "Music", "RollSound", "JumpSound", "YaySound", "SplashSound", "AwwSound", "LockSound", "BottleSound", "OuchSound" };

    /// <summary>
    /// Keys are the names given to SceneManager.LoadScene; the "Start" scene's only object is named
    /// "Menu".
    /// </summary>
    private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>
    {
        ["Intro"] = () => new GameObject("Intro", typeof(Intro)),
        ["Start"] = () => new GameObject("Menu", typeof(BackToStart)),
        ["ChapterSelect"] = ChapterSelect,
        ["LevelSelect"] = LevelSelect,
        ["LevelComplete"] = LevelComplete,
        ["GameOver"] = GameOver,
        ["Options"] = Options,
        ["Credits"] = () => new GameObject("Credits", typeof(Credits)),
        ["ChapterComplete"] = ChapterComplete,
    };

    static Scenes()
    {
        // Chapter and level are padded to two digits: chapter 2, level 7 gives "S02E07".
        for (int chapter = 1; chapter <= 5; chapter++)
        {
            for (int level = 1; level <= 12; level++)
            {
                scenes["S" + chapter.ToString("00") + "E" + level.ToString("00")] = Level;
            }
        }
    }

    public static Action Builder(string name)
    {
        if (!scenes.TryGetValue(name, out Action scene))
        {
            return null;
        }
        // Returned as an action so the scene is built only when Host.Load runs it, after the old
        // scene's objects are gone.
        return () =>
        {
            // Created before scene() runs, so its Awake runs first and Options can find it by
            // name.
            new GameObject("GameProgress", typeof(GameProgress));
            scene();
            GameObject audio = new GameObject("AudioManager");
            foreach (string sound in sounds)
            {
                Child(audio, sound, typeof(AudioSource));
            }
            // Music starts at 0.6, and every other source keeps AudioSource's default of 1.
            audio.transform.FindChild("Music").GetComponent<AudioSource>().volume = 0.6f;
            // Added after its children exist, so its Awake can already find them.
            audio.AddComponent<AudioManager>();
        };
    }

    private static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject child = new GameObject(name, components);
        // Setting parent also adds the child to the parent's children list, which FindChild and
        // Remove walk.
        child.transform.parent = parent.transform;
        return child;
    }

    private static void ChapterSelect()
    {
        new GameObject("Back", typeof(GoBackToStart));
        for (int n = 1; n <= 5; n++)
        {
            // The object names run Chapter1 to Chapter5, and chapterID matches each name's number.
            GameObject chapter = new GameObject("Chapter" + n, typeof(Button));
            Child(chapter, "Score", typeof(Text));
            ChapterButton button = chapter.AddComponent<ChapterButton>();
            button.chapterID = n;
            button.button = chapter.transform;
            button.newChapter = Child(chapter, "New", typeof(Text)).transform;
        }
    }

    private static void LevelSelect()
    {
        // 58 rather than Camera's default of 60.
        new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>().fieldOfView = 58f;
        new GameObject("TextSelectLevel", typeof(Text));
        new GameObject("LevelSelect", typeof(LevelSelect), typeof(BackToChapterSelect));
        for (int n = 1; n <= 12; n++)
        {
            GameObject level = new GameObject("Level" + n, typeof(Button));
            Child(level, "Text", typeof(Text));
            foreach (string roll in new[] { "Roll1", "Roll2", "Roll3", "EasyRoll1", "EasyRoll2", "EasyRoll3" })
            {
                Child(level, roll, typeof(Image));
            }
            LevelButton button = level.AddComponent<LevelButton>();
            button.levelID = n;
            button.button = level.transform;
        }
    }

    private static void Level()
    {
        new GameObject("Back", typeof(BackToLevelSelect));
        new GameObject("Wave", typeof(SpriteRenderer), typeof(Wave));
    }

    private static Transform RollCanvas(string name)
    {
        GameObject canvas = new GameObject(name);
        foreach (string roll in new[] { "UIRoll1", "UIRoll2", "UIRoll3", "UIHardRoll1", "UIHardRoll2", "UIHardRoll3" })
        {
            // Scale zero keeps each roll image hidden until something scales it; listing
            // RectTransform makes that the object's transform.
            Child(canvas, roll, typeof(RectTransform), typeof(Image), typeof(Animation)).transform.localScale = new Vector3(0f, 0f, 0f);
        }
        return canvas.transform;
    }

    private static void LevelComplete()
    {
        CompleteLevel complete = new GameObject("CompleteLevel").AddComponent<CompleteLevel>();
        complete.canvas = RollCanvas("Canvas");
        complete.bestCanvas = RollCanvas("BestCanvas");
        complete.timeText = new GameObject("TimeText", typeof(Text)).GetComponent<Text>();
        complete.titleText = new GameObject("TitleText", typeof(Text)).GetComponent<Text>();
        complete.newChapter = new GameObject("NewChapter", typeof(Text)).transform;
    }

    private static void GameOver()
    {
        GameOver gameOver = new GameObject("GameOver").AddComponent<GameOver>();
        gameOver.canvas = new GameObject("Canvas").transform;
        Child(gameOver.canvas.gameObject, "Text", typeof(Text));
        gameOver.screenshotPanel = new GameObject("ScreenshotPanel", typeof(RectTransform));
        gameOver.screenImage = new GameObject("ScreenImage", typeof(Image)).GetComponent<Image>();
    }

    private static void Options()
    {
        OptionsMenu menu = new GameObject("OptionsMenu").AddComponent<OptionsMenu>();
        // This works only because Builder creates GameProgress before it runs the scene action.
        menu.gameProgress = GameObject.Find("GameProgress").GetComponent<GameProgress>();
        menu.soundButtonText = OptionsButton("SoundButton");
        menu.musicButtonText = OptionsButton("MusicButton");
        menu.gpgSignInButtonText = OptionsButton("GPGButton");
        // OptionsButton puts the Button on the Text's parent, so the Button is reached through the
        // parent.
        menu.gpgButton = menu.gpgSignInButtonText.transform.parent.GetComponent<Button>();
        menu.leaderboardButton = OptionsButton("LeaderboardButton").transform.parent.GetComponent<Button>();
        menu.achievementButton = OptionsButton("AchievementsButton").transform.parent.GetComponent<Button>();
    }

    // A button with its child "Text"; answers the child's Text.
    private static Text OptionsButton(string name)
    {
        return Child(new GameObject(name, typeof(Button)), "Text", typeof(Text)).GetComponent<Text>();
    }

    private static void ChapterComplete()
    {
        new GameObject("ChapterComplete", typeof(ChapterComplete));
        // Awake runs inside AddComponent, so it sees achievementCode still unset; the code is
        // assigned just after.
        new GameObject("Achievement").AddComponent<Achievements>().achievementCode = "ACHIEVEMENT_ID_CHAPTER_COMPLETE";
    }
}
