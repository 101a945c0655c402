/*
 * Disposes the behaviour when the app reloads; overrides of DisposeBehaviour must call the base to
 * unsubscribe from OnReloadApp.
 */
using System;
using UnityEngine;

public class DLFBehaviour : ServiceBaseMonoBehaviour
{
	protected virtual void Awake()
	{
		Locator.Updater.OnReloadApp += OnReloadApp;
	}

	private void OnReloadApp(object o, EventArgs e)
	{
		if (!IsDisposed)
		{
			Dispose();
		}
	}

	protected override void OnDispose()
	{
		DisposeBehaviour();
		base.OnDispose();
	}

	protected virtual void DisposeBehaviour()
	{
		if (Locator.Updater != null)
		{
			Locator.Updater.OnReloadApp -= OnReloadApp;
		}
	}
}
