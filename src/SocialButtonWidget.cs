/*
 * Sets a social button's label from one of two locale keys chosen by connection state, and toggles
 * its reward marker.
 */
using UnityEngine;
using Garsatia.Core.Config;

public class SocialButtonWidget : MonoBehaviour
{
    [SerializeField]
    public UIButton Button;
    
    [SerializeField]
    UILabel ButtonLabel;
    
    [SerializeField]
    GameObject Reward;

    public void init(bool connected, bool rewardAlreadyReceived, string connectedLocale, string connectLocale, RunPlatform platform)
    {
        ButtonLabel.text = Locale.Instance.GetString(connected ? connectedLocale : connectLocale);

        // On iOS and Wp the reward marker is always hidden; elsewhere it shows until the reward
        // has been received.
        if (platform == RunPlatform.iOS || platform == RunPlatform.Wp)
        {
            NGUITools.SetActive(Reward.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(Reward.gameObject, rewardAlreadyReceived == false);
        }
    }	
}
