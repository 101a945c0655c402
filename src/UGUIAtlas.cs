/*
 * Finds sprites by name in a serialized list, caching only found sprites so repeat hits skip the
 * linear search.
 */
using UnityEngine;
using System.Collections.Generic;

public class UGUIAtlas : MonoBehaviour {
	public List<Sprite> spritesSource;

	private Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

	public Sprite GetSpriteByName(string spriteName)
	{
		Sprite ret;
		if(!_sprites.TryGetValue(spriteName, out ret))
		{
			Sprite s = spritesSource.Find((p) => p.name == spriteName);
			if(s) _sprites.Add(spriteName, s);
			ret = s;
		}
		return ret;
	}
}
