/*
 * Requests a reward as the base class does, then calls the page's ClearAdReward JavaScript
 * function.
 */
using UnityEngine;

public class AdRewardWeb : AdRewardEditorWeb
{
    public override void GetReward()
    {
        base.GetReward();

        Application.ExternalCall("ClearAdReward");
    }
}
