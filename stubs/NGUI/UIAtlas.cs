// Stand-in for NGUI's UIAtlas (library not available): a named set of sprites; only the sprite
// sizes that were registered are known.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	readonly Dictionary<string, Vector2> mSpriteSizes = new Dictionary<string, Vector2>();

	public Material spriteMaterial;

	public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }

	public void SetSpriteSize(string spriteName, int width, int height) { mSpriteSizes[spriteName] = new Vector2(width, height); }

	public bool TryGetSpriteSize(string spriteName, out Vector2 size)
	{
		if (spriteName == null)
		{
			size = Vector2.zero;
			return false;
		}
		return mSpriteSizes.TryGetValue(spriteName, out size);
	}

	public List<string> GetListOfSprites() { return new List<string>(mSpriteSizes.Keys); }
}
