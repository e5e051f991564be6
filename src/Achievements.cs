using UnityEngine;

public class Achievements : MonoBehaviour
{
    public string achievementCode;
    private void Start()
    {
        // Fires each time this object starts, so placing it in a scene unlocks on entry.
        #if (UNITY_ANDROID && GOOGLE_PLAY_GAMES)
        MyGooglePlayGames.Instance.UnlockAchievement(achievementCode);
        #endif
    }
}
