/*
 * Shows the fight-won screen, with its close and share buttons mapped in Awake. Share looks up the
 * stream definition for a won fight, publishes it to the Facebook feed with an empty extra string,
 * and then closes the screen just as the close button does.
 */
using Garsatia.SocialManagement;
using UnityEngine;

[Garsatia.Gui.PlatformSpecificViewAttribute(Garsatia.Core.Config.RunPlatform.All, typeof(DLFScreenWinnerMediator), "DLFScreenWinner")]
public class DLFScreenWinnerMediator : ViewBase {

	#region Fields

	[SerializeField] private UIButton mButtonClose;
	[SerializeField] private UIButton mButtonShare;

	#endregion

	private void Awake() {
		Events.Map(mButtonClose.onClick, OnButtonCloseClick);
		Events.Map(mButtonShare.onClick, OnButtonSharetClick);
	}

	private void OnButtonCloseClick() {
		this.Close();
	}

	private void OnButtonSharetClick() {
		var streamPoast = DataCenter.Definitions.GetStreamDefinition(StreamReason.WIN_FIGHT);
		_container.Use<ISocialReportManager>().PublishToFacebookFeed(streamPoast, StreamReason.WIN_FIGHT, string.Empty);

		this.Close();
	}

	public override ViewType ViewType {
		get { return ViewType.Screen; }
	}
}
