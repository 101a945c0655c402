/*
 * Fetches the common_<shortcut> asset for the current language and completes once storage calls
 * back, leaving parsing to FinishProcessLocaleTaskBundleReady.
 */
using UnityEngine;

public class LoadSelectedLocaleStringsTask : ContainerAsyncTask
{
	public LoadSelectedLocaleStringsTask()
	{
	}

	public override void Start()
	{
		base.Start();

		var langShortcut = Locale.Instance.GetCurrentLanguageShortcut(Container);
		var locaId = "common_" + langShortcut;

		ResourceStorage.Instance.GetUnsafe<TextAsset>(locaId, content => CallComplete());
	}
}
