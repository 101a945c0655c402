/*
 * Release progress: no release needed, ask to release, or ready, valued 0 to 2.
 */
namespace Tools
{
	public enum ReleaseState
	{
		NoNeedRelease = 0,
		AskRelease = 1,
		ReadyToRelease = 2,
	}
}
