using UnityEngine;

/// <summary>
/// Reports the progress of one achievement, as a percentage of its steps, from a saved count.
/// </summary>
public class AchievementButton : MonoBehaviour
{
    public string achievementID;
    public string countKey;

    public void AchievementProgressLogic()
    {
        float maxProgress = NPBinding.GameServices.GetNoOfStepsForCompletingAchievement(achievementID);
        double progress = (EncryptedPlayerPrefs.GetInt(countKey) / maxProgress) * 100;
        NPBinding.GameServices.ReportProgressWithGlobalID(achievementID, progress, (_success, _error) =>
        {
            if (_success)
                Debug.Log("Achievement progress reported.");
            else
                Debug.Log("Fail to report progress");
        });
    }
}
