using UnityEngine;

public class Achievements : MonoBehaviour
{
    public string achievementCode;
    private void Start()
    {
        // Fires each time this object starts, so placing it in a scene unlocks on entry.
        MyGooglePlayGames.Instance.UnlockAchievement(achievementCode);
    }
}
