using UnityEngine;

// This script is usefull to check if the getReward is ready or not to be displayed.
// Basically used on a canvas group it will check every 0.2s if the rewarded video is ready.
// If it's not the Canvas group fade to 0.6 and can't be interactable

public class Check_RewardedVideo : MonoBehaviour {

	private CanvasGroup CG;

	void Start(){
		if(!CG && GetComponent<CanvasGroup>()){
			CG = GetComponent<CanvasGroup>();
		}
		StartChecking ();
	}

	void StartChecking(){
		if (Ad_Rewarded.instance.rewardBasedVideo_Overall != null && Ad_Rewarded.instance.rewardBasedVideo_Overall.IsLoaded()) {
			CG.interactable = true;  
			CG.alpha = 1f;
		} else {
			CG.interactable = false;
			CG.alpha = 0.6f;
		}
		Invoke ("StartChecking", 0.2f);

	}
}
