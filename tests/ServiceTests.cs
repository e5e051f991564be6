/*
 * Checks the objects that outlive a scene load: the kept AudioManager, the Google Play Games
 * wrapper and the platform behind it, the options menu that drives both, and the Achievements
 * component. Sign-in and posted scores last through the run, so tests sign in or out themselves
 * and read the highest score already posted before posting their own. Sound effects and music
 * depend on the Sound and Music keys, which each test sets, because PlayerPrefs starts empty.
 */
using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>
/// The parts that outlast a scene: audio, Google Play Games, the options menu and the
/// Achievements component.
/// </summary>
public class ServiceTests : Play
{
    [Fact]
    public void AchievementsComponentUnlocksWhenItsSceneStarts()
    {
        // The unlock is recorded only while signed in.
        MyGooglePlayGames.Instance.Authenticate();
        Load("ChapterComplete");
        Assert.Contains("ACHIEVEMENT_ID_CHAPTER_COMPLETE", PlayGamesPlatform.Instance.achievements);
    }

    [Fact]
    public void OneAudioManagerPlaysEffectsOnlyWithSfxOnAndFadesTheMusicOut()
    {
        Load("Start");
        AudioManager audio = AudioManager.Instance;
        Load("Credits");
        // Loading another scene keeps the same AudioManager and leaves only one such object.
        Assert.Same(audio, Find<AudioManager>("AudioManager"));
        Assert.Single(Host.Objects, o => o.name == "AudioManager");

        // The effects and their sounds are listed in the same order; unlock plays LockSound.
        Action[] effects = { audio.roll, audio.jump, audio.yay, audio.splash, audio.aww, audio.unlock, audio.bottle, audio.ouch };
        string[] sounds = { "RollSound", "JumpSound", "YaySound", "SplashSound", "AwwSound", "LockSound", "BottleSound", "OuchSound" };
        Array.ForEach(effects, effect => effect());
        // With Sound unset, no effect plays.
        Assert.DoesNotContain("Sound: ", Output);
        PlayerPrefs.SetInt("Sound", 1);
        Array.ForEach(effects, effect => effect());
        Assert.All(sounds, sound => Assert.Contains("Sound: " + sound + " plays", Output));

        PlayerPrefs.SetInt("Music", 1);
        audio.PlayMusic();
        // Stopping fades the music out: it still plays after 0.38 s and has stopped, at volume 0,
        // by 0.42 s.
        audio.StopMusic();
        Wait(0.38f);
        Assert.True(audio.musicIsPlaying());
        Wait(0.04f);
        Assert.False(audio.musicIsPlaying());
        Assert.Equal(0f, Find<AudioSource>("Music").volume);
    }

    [Fact]
    public void GooglePlayReportsOnlyWhenSignedInEachAchievementOnceAndOnlyHigherScores()
    {
        PlayGamesPlatform games = PlayGamesPlatform.Instance;
        MyGooglePlayGames gpg = MyGooglePlayGames.Instance;
        // Scores last through the run, so the test starts from the highest score posted on any
        // board, and highest + 1 then beats whatever is kept.
        long highest = games.scores.Values.SelectMany(s => s).DefaultIfEmpty(0).Max();
        // While signed out, neither the achievement nor the score is recorded.
        games.SignOut();
        gpg.UnlockAchievement("ACHIEVEMENT_ONCE");
        gpg.PostToLeaderboard((int)highest + 10, "LEADERBOARD_TEST");
        Assert.DoesNotContain("ACHIEVEMENT_ONCE", games.achievements);
        Assert.False(games.scores.ContainsKey("LEADERBOARD_TEST"));

        gpg.Authenticate();
        // A second unlock of the same achievement is dropped.
        gpg.UnlockAchievement("ACHIEVEMENT_ONCE");
        gpg.UnlockAchievement("ACHIEVEMENT_ONCE");
        Assert.Single(games.achievements, "ACHIEVEMENT_ONCE");
        // Only a higher score is posted; the repeat and the lower score are dropped.
        gpg.PostToLeaderboard((int)highest + 1, "LEADERBOARD_TEST");
        gpg.PostToLeaderboard((int)highest + 1, "LEADERBOARD_TEST");
        gpg.PostToLeaderboard((int)highest, "LEADERBOARD_TEST");
        Assert.Equal(new[] { highest + 1 }, games.scores["LEADERBOARD_TEST"]);
    }

    [Fact]
    public void OptionsToggleSoundAndMusicSignInAndOpenTheServiceScreens()
    {
        PlayGamesPlatform.Instance.SignOut();
        PlayerPrefs.SetInt("Sound", 1);
        PlayerPrefs.SetInt("Music", 1);
        Load("Options");
        OptionsMenu menu = Find<OptionsMenu>("OptionsMenu");
        // While signed out, only the sign-in button is enabled.
        Assert.Equal(("SFX on", "Music on", "Sign in to Google Play"), (menu.soundButtonText.text, menu.musicButtonText.text, menu.gpgSignInButtonText.text));
        Assert.Equal((true, false, false), (menu.gpgButton.enabled, menu.leaderboardButton.enabled, menu.achievementButton.enabled));

        // Turning sound off stores 0. Turning music off fades it out, so it has stopped after half
        // a second, and turning it on again starts it at once.
        menu.toggleSound();
        Assert.Equal(("SFX off", 0), (menu.soundButtonText.text, PlayerPrefs.GetInt("Sound")));
        menu.toggleMusic();
        Wait(0.5f);
        Assert.Equal(("Music off", false), (menu.musicButtonText.text, AudioManager.Instance.musicIsPlaying()));
        menu.toggleMusic();
        Assert.Equal(("Music on", true), (menu.musicButtonText.text, AudioManager.Instance.musicIsPlaying()));

        // The platform cancels the next sign-in, so the first try leaves the menu signed out. The
        // second try signs in, swaps which buttons are enabled and stores UsingGPG.
        PlayGamesPlatform.Instance.cancelNextSignIn = true;
        menu.GPGSignIn();
        Host.Frame();
        Assert.Equal((true, "Sign in to Google Play"), (menu.gpgButton.enabled, menu.gpgSignInButtonText.text));
        menu.GPGSignIn();
        Host.Frame();
        Assert.Equal("Signed in to Google Play", menu.gpgSignInButtonText.text);
        Assert.Equal((false, true, true), (menu.gpgButton.enabled, menu.leaderboardButton.enabled, menu.achievementButton.enabled));
        Assert.Equal("yes", PlayerPrefs.GetString("UsingGPG"));
        // Each call prints the screen it opens.
        menu.showLeaderboard();
        menu.showAchievements();
        Assert.Contains("Google Play Games leaderboards: LEADERBOARD_", Output);
        Assert.Contains("Google Play Games achievements: ACHIEVEMENT_", Output);

        // Credits and Done leave the options for the Credits and Start scenes.
        Click(menu.showCredits, "Credits");
        Load("Options");
        Click(Find<OptionsMenu>("OptionsMenu").optionsDone, "Start");
    }
}
