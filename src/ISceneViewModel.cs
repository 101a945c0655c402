/*
 * Disposable scene view model with Load, a finished flag, and a forced stop of loading.
 */
using System;

public interface ISceneViewModel : IDisposable {
	void Load();
	bool IsWorkFinished { get; }
	void ForceStopLoading();
}
