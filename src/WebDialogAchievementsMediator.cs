/*
 * Web variant of the achievements dialog that adds an optional scroll bar and hides the social
 * connect button.
 */
using Assets.Scripts.Gui.Dialog;
using Garsatia;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;


[PlatformSpecificView(RunPlatform.Web, typeof(DialogAchievementsMediatorBase), "WebDialogAchievements")]
public class WebDialogAchievementsMediator : DialogAchievementsMediatorBase
{
    [SerializeField]
    private ScrollBarWithBtnMediator mScrollBar;

    public override void OnCreate()
    {
        base.OnCreate();

        // The serialized scroll bar may be unset. When it is set, it receives _carouselHandler as
        // it stands after base.OnCreate has run.
        if (mScrollBar != null)
        {
            mScrollBar.Init(_carouselHandler);
        }
    }

    protected override void PrepareSocialButton()
    {
        mConnectButtonEnabler.gameObject.SetActive(false);
    }
}
