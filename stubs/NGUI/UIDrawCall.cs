// Stand-in for NGUI's UIDrawCall (library not available): nothing is drawn here, so a draw call only
// carries its render queue; the clipping kinds are used by panels.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None = 0,
		TextureMask = 1,
		SoftClip = 3,
		ConstrainButDontClip = 4,
	}

	public int renderQueue = 3000;

	/// <summary>No inactive draw calls are kept, so there is nothing to release.</summary>
	public static void ReleaseInactive() { }
}
