/*
 * A MonoBehaviour that sends a prepared URL as a web request through RawLoader. It also draws a
 * reset-achievements button when the config enables it. SetContainer must be called before
 * SendUserEvent or OnGUI, because both of them read the container.
 */
using System;
using Garsatia.Core.Config;
using Garsatia.SocialManagement;
using Network.WebRequestBridge;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class LogSender : MonoBehaviour
{
	IServiceContainer _container;

	public LogSender()
	{
	}

	public void SendUserEvent(string url, Action<bool> done = null)
	{
		// Admin builds send nothing, and done is not called in that case.
		if (_container.Use<IConfig>().IsAdmin)
			return;
		var loader = new RawLoader();

		loader.Load(_container.Use<IRequestFactory>().CreateWebRequest(url), "vertica");
		// done is optional. It receives true when the loader completes and false when it reports
		// an error.
		loader.OnComplete += (q) => {
			if( done != null)
				done(true);
		};
		loader.OnError += (q) => {
			if( done!= null)
				done(false);
		};
	}

	void ShowResetAchievmentsButton()
	{
		Rect resetAchievmentsButtonRect = new Rect(10 * GuiManager.I.YRate, 250 * GuiManager.I.YRate, 170 * GuiManager.I.YRate, 50 * GuiManager.I.YRate);
		if (GUI.Button(resetAchievmentsButtonRect, "Reset achievements"))
		{
			_container.Use<ISocialReportManager>().ResetAchievments();
		}
	}

	public void OnGUI()
	{
		if (_container.Use<IConfig>().ShowResetAchievementsButton)
		{
			ShowResetAchievmentsButton();
		}
	}

	public void SetContainer(IServiceContainer container)
	{
		_container = container;
	}
}
