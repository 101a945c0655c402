/*
 * Static leaderboard help dialog. OnCreate fills the title, the experience, tokens and visitors
 * captions and their help texts from locale keys, and maps the close button to Close.
 */
using Assets.Scripts.GameData.ViewModels.Base;
using Garsatia;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

using Assets.Scripts.GameData;
using Assets.Scripts.GameData.Definitions;
using Assets.Scripts.GameData.ViewModels;

[PlatformSpecificView(RunPlatform.All, typeof(DialogPlayersTopHelpMediator), "DialogPlayersTopHelp")]
public class DialogPlayersTopHelpMediator : ViewBase
{
    [SerializeField] private UILabel mCaptionLabel;
    [SerializeField] private UILabel mExpCaptionLabel;
    [SerializeField] private UILabel mDragonsCaptionLabel;
    [SerializeField] private UILabel mVisitorsCaptionLabel;

    [SerializeField] private UILabel mExpLabel;
    [SerializeField] private UILabel mDragonsLabel;
    [SerializeField] private UILabel mVisitorsLabel;

    [SerializeField] private UIButton mCloseButton; 
    [SerializeField] private UILabel mCloseButtonLabel;
    

    public override ViewType ViewType { get { return ViewType.Dialog; } }

    public override void OnCreate()
    {
        mCaptionLabel.text = Locale.Instance.GetString("leaderboards_title");
        mExpCaptionLabel.text = Locale.Instance.GetString("experience");
        // The dragons caption uses the "tokens" key, and the visitors caption uses "Visitors" with
        // a capital letter; both keys are used as written.
        mDragonsCaptionLabel.text = Locale.Instance.GetString("tokens");
        mVisitorsCaptionLabel.text = Locale.Instance.GetString("Visitors");

        mExpLabel.text = Locale.Instance.GetString("leaderboards_help_exp");
        mDragonsLabel.text = Locale.Instance.GetString("leaderboards_help_dragons");
        mVisitorsLabel.text = Locale.Instance.GetString("leaderboards_help_visitors");

        mCloseButtonLabel.text = Locale.Instance.GetString("close");
        // Close is the only action this dialog handles; it has no view model and no Init.
        Events.Map(mCloseButton.onClick, Close);
    }
}
