using UnityEngine;
using UnityEngine.UI;

public class UGUISpriteSetter : MonoBehaviour {
	[SerializeField]private string spritename;
	/// <summary>
	/// Setting it looks the sprite up in the atlas and assigns it to target straight away.
	/// </summary>
	public string Spritename {
		get { return spritename; }
		set
		{
			spritename = value;
			target.sprite2D = atlas.GetSpriteByName (value);
		}
	}

	public UGUIAtlas atlas;
	public UI2DSprite target;

	void Awake() {
		Spritename = spritename;
	}
}
