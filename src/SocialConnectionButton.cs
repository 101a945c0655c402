using Garsatia.Core.Config;
using UnityEngine;

/// <summary>
/// The connect button of the leaderboard and achievement dialogs: it names the platform's game
/// service (Google Play Games on Android, GameCircle on Amazon) and shows whether the player is
/// signed in to it.
/// </summary>
public class SocialConnectionButton : MonoBehaviour
{
	[SerializeField]
	private UILabel label;

	[SerializeField]
	private GameObject connectedMark;

	[SerializeField]
	private GameObject disconnectedMark;

	public bool Connected { get; private set; }

	public void init(RunPlatform platform, bool authenticated)
	{
		Connected = authenticated;
		if (label != null)
		{
			string service = platform == RunPlatform.Amazon ? "game_circle" : "google_play_games";
			label.text = Locale.Instance.GetString(authenticated ? service + "_connected" : service + "_connect");
		}
		if (connectedMark != null)
		{
			NGUITools.SetActive(connectedMark, authenticated);
		}
		if (disconnectedMark != null)
		{
			NGUITools.SetActive(disconnectedMark, !authenticated);
		}
	}
}
