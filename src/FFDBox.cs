using UnityEngine;

/// <summary>
/// The free-form deformation box on an armour's "FFD" child: the scale and the eight corners that
/// Armored hands it, which bend the armour's mesh with the dragon it is worn by.
/// </summary>
public class FFDBox : MonoBehaviour
{
	public Vector4 Scale { get; private set; }

	public Vector3[] Corners { get; private set; }

	public void Init(Vector4 scale, Vector3 ffd1, Vector3 ffd2, Vector3 ffd3, Vector3 ffd4, Vector3 ffd5, Vector3 ffd6, Vector3 ffd7, Vector3 ffd8)
	{
		Scale = scale;
		Corners = new[] { ffd1, ffd2, ffd3, ffd4, ffd5, ffd6, ffd7, ffd8 };
	}
}
