using UnityEngine;

/// <summary>
/// Shows the rewarded video and grants the reward named by the RewardVideoReward pref.
/// </summary>
public class VideoAdHandler : MonoBehaviour
{
    public static VideoAdHandler instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowAdvertisement()
    {
        AdNetwork.ShowRewardedVideo(GrantReward);
    }

    void GrantReward()
    {
        // 2 is coins and 1 unlocks the car shown in the showroom.
        switch (PlayerPrefs.GetInt("RewardVideoReward"))
        {
            case 2:
                TCS_MenuHandlerMainMenu.Instance.EarnVirtualItem(true);
                break;

            case 1:
                TCS_MenuHandlerMainMenu.Instance.UnlockVehicleNow();
                break;
        }
    }
}
