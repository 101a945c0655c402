using UnityEngine;

/// <summary>
/// The in-game debug console. Without its on-screen panel, entries go to the engine log.
/// </summary>
public static class DebugConsole
{
	public static void LogError(object message)
	{
		Debug.LogError(message);
	}
}
