/*
 * Shows one day of the daily-reward strip: the coin amount, a state label and a dimmed or
 * full-strength look. The manager sets the day and value and picks the state.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardButton : MonoBehaviour
{
	public int DayValue;
	public int RewardValue;
	public Text TReward;
	public DailyRewardManager DRM;
	public Text TCollected;
	public Text T_Day;
	public bool is5thDay;

	public CanvasGroup CG;

    void OnEnable()
	{
		// Refreshes on each enable, so values the manager set while the object was inactive show
		// up.
		TReward.text = RewardValue.ToString() + "\n Coins";
	}

	public void CollectedReward()
	{
		CG.alpha = 1f;
		TCollected.text = "COLLECTED";
	}
		
	public void CurrentReward()
	{
		CG.alpha = 1f;
		TCollected.text = "UNLOCKED";		
	}

	public void NextReward()
	{
		CG.alpha = 0.6f;
		TCollected.text = "Locked";		
	}

}
