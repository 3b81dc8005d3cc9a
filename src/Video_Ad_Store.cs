/*
 * Lets the store trade a loaded rewarded video for coins. Update dims and disables the button
 * group while no video is loaded. A click shows the video. GiveRewardFromVideo adds coins to the
 * Store on the main camera and saves the balance.
 */
using UnityEngine;

public class Video_Ad_Store : MonoBehaviour
{
    public GameObject panel_reward_ok;
    public CanvasGroup CG;
    // Use this for initialization
    void Start()
    {
        panel_reward_ok.SetActive(false);
    }

    public void Show_Ad_For_Money()
    {
        if (Ad_Rewarded.instance.rewardBasedVideo_Overall != null && Ad_Rewarded.instance.rewardBasedVideo_Overall.IsLoaded())
        {
            Ad_Rewarded.instance.Show_AdMobRewardedVideo_Overall("Extra_Coins");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Ad_Rewarded.instance.rewardBasedVideo_Overall != null && Ad_Rewarded.instance.rewardBasedVideo_Overall.IsLoaded())
        {
            CG.alpha = 1;
            CG.interactable = true;
        }
        else
        {
            CG.alpha = .6f;
            CG.interactable = false;
        }
    }

    // When Video Reward Is Earned
    public void GiveRewardFromVideo()
    {
        // Each reward adds 25 coins; Store.Update shows the new balance on its next frame.
        Camera.main.GetComponent<Store>().Money += 25;
        PlayerPrefs.SetInt("Current_Money", Camera.main.GetComponent<Store>().Money);
        PlayerPrefs.Save();

        // Show Message
        panel_reward_ok.SetActive(true);
    }

    // When Ok Button Click
    public void On_Reward_OK()
    {
        panel_reward_ok.SetActive(false);
    }
}
